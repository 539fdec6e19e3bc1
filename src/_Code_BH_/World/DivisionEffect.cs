using UnityEngine;

//破壳动效: a pooled break effect; initRig shows it at a place, ReinitRig hides it.
public class DivisionEffect : MonoBehaviour
{
    public void initRig(Vector3 pos)
    {
        transform.position = pos;
        gameObject.SetActive(true);
    }

    public void ReinitRig()
    {
        gameObject.SetActive(false);
    }
}
