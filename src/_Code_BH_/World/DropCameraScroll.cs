using UnityEngine;

//滚动镜头: the main panel's "DropImage". Its content "DropContent" scrolls through the tall factory:
//a content position p (13665 at the bottom, 0 at the top) puts the camera at the height between
//MovingCamera's bounds (0.8 .. 62). The player's dragging is MovingCamera's, on the same object.
public class DropCameraScroll : MonoBehaviour
{
    public float mMaxContentPos = 13665f;

    public float mOuterTop = 62f;

    public float mOuterDown = 0.8f;

    //seconds LerpPos takes
    public float mLerpTime = 0.8f;

    MovingCamera _movingCamera;

    RectTransform _content;

    bool _isLerp;

    float _fromY;

    float _targetY;

    float _timer;

    void Awake()
    {
        _movingCamera = GetComponent<MovingCamera>();
        _content = transform.Find("DropContent").GetComponent<RectTransform>();
    }

    public void SetPos(float pos)
    {
        _isLerp = false;
        _content.anchoredPosition = new Vector2(0f, pos);
        Transform cam = Camera.main.transform;
        cam.position = new Vector3(cam.position.x, ContentToCameraY(pos), cam.position.z);
    }

    public void LerpPos(float pos)
    {
        _content.anchoredPosition = new Vector2(0f, pos);
        _fromY = Camera.main.transform.position.y;
        _targetY = ContentToCameraY(pos);
        _timer = 0f;
        _isLerp = true;
    }

    public void ScrollMoveSwitch(bool isOn)
    {
        _movingCamera.cameraDragging = isOn;
    }

    float ContentToCameraY(float pos)
    {
        return mOuterDown + (mMaxContentPos - pos) / mMaxContentPos * (mOuterTop - mOuterDown);
    }

    void Update()
    {
        if (!_isLerp)
        {
            return;
        }

        _timer += Time.deltaTime;
        float t = _timer / mLerpTime;
        if (t >= 1f)
        {
            t = 1f;
            _isLerp = false;
        }

        //eases out
        t = 1f - (1f - t) * (1f - t);
        Transform cam = Camera.main.transform;
        Vector3 pos = cam.position;
        pos.y = _fromY + (_targetY - _fromY) * t;
        cam.position = pos;
    }
}
