/*
 * Awake finds both points and their "Warning" children and hides the signs.
 * ShowWarningEffect(index) shows a sign and starts its countdown, and Update hides it at zero.
 * index must be 0 or 1, since both arrays hold two entries.
 */
using UnityEngine;

//警告弹球堵塞部件: two points where MapRoot counts piled products; ShowWarningEffect(i) shows the
//warning sign of point i for a while.
public class WarningLines : MonoBehaviour
{
    public float mShowTime = 1.5f;

    Transform _point0;
    Transform _point1;

    GameObject[] _warnings = new GameObject[2];

    float[] _timers = new float[2];

    public Vector3 MWarningPoint0
    {
        get { return _point0.position; }
    }

    public Vector3 MWarningPoint1
    {
        get { return _point1.position; }
    }

    void Awake()
    {
        _point0 = transform.Find("WarningPoint0");
        _point1 = transform.Find("WarningPoint1");
        _warnings[0] = _point0.Find("Warning").gameObject;
        _warnings[1] = _point1.Find("Warning").gameObject;
        _warnings[0].SetActive(false);
        _warnings[1].SetActive(false);
    }

    public void ShowWarningEffect(int index)
    {
        _warnings[index].SetActive(true);
        // Calling again while the sign is shown restarts the full mShowTime; it does not add to
        // it.
        _timers[index] = mShowTime;
    }

    void Update()
    {
        for (int i = 0; i < _timers.Length; i++)
        {
            if (_timers[i] > 0f)
            {
                _timers[i] -= Time.deltaTime;
                if (_timers[i] <= 0f)
                {
                    _warnings[i].SetActive(false);
                }
            }
        }
    }
}
