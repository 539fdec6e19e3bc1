using UnityEngine;

//圆板部件: the crusher disc. Its teeth turn around it; half products (NorProductsBall) that reach
//them are marked and split once they fall to _DPlateingDivisionPoint (see ProductsBall.FixedUpdate).
public class DPlateing : MonoBehaviour
{
    //seconds for one turn (smaller is faster: the speed-up sets 0.1)
    public float Speed = 2f;

    //radius of the circle the teeth sit on
    public float Radio = 1.25f;

    public int teethNum = 6;

    public float teethSize = 1f;

    //height under which a marked half product splits
    public float _DPlateingDivisionPoint = 0f;

    //layer of the half products' colliders
    public int mTriggerLayer = 9;

    Transform _teethRoot;

    float _angleSpeed;

    float _angle;

    Color _teethColor = Color.white;

    void Awake()
    {
        _teethRoot = transform.Find("Teeth");
        CallSpeedChangeOnly();
        OnSetingDPlateing();
    }

    void Update()
    {
        _angle = (_angle + _angleSpeed * Time.deltaTime) % 360f;
        _teethRoot.localRotation = Quaternion.Euler(0f, 0f, _angle);
    }

    //each active tooth, at its turned place, marks what it touches
    void FixedUpdate()
    {
        for (int t = 0; t < teethNum; t++)
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(_teethRoot.GetChild(t).position, teethSize * 0.5f, 1 << mTriggerLayer);
            for (int i = 0; i < colliders.Length; i++)
            {
                colliders[i].transform.parent.GetComponent<NorProductsBall>().SetisHasTrigger(true);
            }
        }
    }

    //lays out teethNum teeth on the circle of Radio
    public void OnSetingDPlateing()
    {
        for (int i = 0; i < teethNum || i < _teethRoot.childCount; i++)
        {
            Transform tooth;
            if (i < _teethRoot.childCount)
            {
                tooth = _teethRoot.GetChild(i);
            }
            else
            {
                tooth = new GameObject("Tooth").transform;
                tooth.SetParent(_teethRoot);
                tooth.gameObject.AddComponent<SpriteRenderer>().color = _teethColor;
            }

            tooth.gameObject.SetActive(i < teethNum);
            float angle = 360f * i / teethNum;
            double rad = angle * System.Math.PI / 180.0;
            tooth.localPosition = new Vector3(-(float) System.Math.Sin(rad), (float) System.Math.Cos(rad), 0f) * Radio;
            tooth.localRotation = Quaternion.Euler(0f, 0f, angle);
        }

        CallSetTriangSizeOnly();
    }

    public void CallSpeedChangeOnly()
    {
        _angleSpeed = Speed > 0f ? 360f / Speed : 0f;
    }

    public void CallSetTriangSizeOnly()
    {
        for (int i = 0; i < _teethRoot.childCount; i++)
        {
            _teethRoot.GetChild(i).localScale = Vector3.one * teethSize;
        }
    }

    public void SetTeethAlpha(float _apl)
    {
        SetTeethColor(new Color(1f, 1f, 1f, _apl));
    }

    public void SetTeethYellow()
    {
        SetTeethColor(new Color(1f, 0.867f, 0f, 1f));
    }

    public void SetTeethNormal()
    {
        SetTeethColor(Color.white);
    }

    void SetTeethColor(Color color)
    {
        _teethColor = color;
        for (int i = 0; i < _teethRoot.childCount; i++)
        {
            _teethRoot.GetChild(i).GetComponent<SpriteRenderer>().color = color;
        }
    }
}
