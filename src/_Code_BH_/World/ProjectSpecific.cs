using UnityEngine;

//适用于P系列专属配置: the random gift car. It crosses the view for a while (MapRoot.RandomOutSomeTime
//hides it again); tapped, it gives a x4 (or, one time in four, x8) income buff.
public class ProjectSpecific : MonoBehaviour
{
    public float mMoveSpeed = 1.5f;

    //half the width it crosses
    public float mCrossWidth = 2.5f;

    //height over the camera's centre
    public float mHeight = 2f;

    float _direction = 1f;

    public void movingBall()
    {
        gameObject.SetActive(true);
        _direction = 1f;
        transform.position = new Vector3(-mCrossWidth, Camera.main.transform.position.y + mHeight, 0f);
        GameController._instance._mapRoot.RandomOutSomeTime();
    }

    public void StopMovingBall()
    {
        gameObject.SetActive(false);
    }

    //runs only while shown
    void Update()
    {
        Vector3 pos = transform.position;
        pos.x += _direction * mMoveSpeed * Time.deltaTime;
        if (pos.x >= mCrossWidth || pos.x <= -mCrossWidth)
        {
            _direction = pos.x > 0f ? -1f : 1f;
        }

        transform.position = pos;
    }

    void OnMouseUp()
    {
        MapRoot mapRoot = GameController._instance._mapRoot;
        mapRoot.AddDefineBuff(Random.Range(0f, 1f) < 0.25f ? "8Multi" : "4Multi");
        mapRoot.RandomComeAgain();
    }
}
