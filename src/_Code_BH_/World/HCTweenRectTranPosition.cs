using UnityEngine;

//Slides a side panel of the main panel: PlayForward moves its anchoredPosition from "from" (out at
//the right) to "to" (in view), PlayReverse back, each over duration seconds.
public class HCTweenRectTranPosition : MonoBehaviour
{
    public Vector2 from = new Vector2(1110f, 0f);

    public Vector2 to = Vector2.zero;

    public float duration = 0.3f;

    RectTransform _rect;

    Vector2 _start;

    Vector2 _target;

    float _timer = -1f;

    void Awake()
    {
        _rect = GetComponent<RectTransform>();
        _rect.anchoredPosition = from;
    }

    public void PlayForward()
    {
        Play(to);
    }

    public void PlayReverse()
    {
        Play(from);
    }

    void Play(Vector2 target)
    {
        _start = _rect.anchoredPosition;
        _target = target;
        _timer = 0f;
    }

    void Update()
    {
        if (_timer < 0f)
        {
            return;
        }

        _timer += Time.deltaTime;
        float t = _timer / duration;
        if (t >= 1f)
        {
            t = 1f;
            _timer = -1f;
        }

        _rect.anchoredPosition = _start + (_target - _start) * t;
    }
}
