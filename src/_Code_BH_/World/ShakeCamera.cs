using UnityEngine;

//On the main camera: shake(n) jiggles it for a moment, then it is back where it was (moves made
//meanwhile by others are kept).
public class ShakeCamera : MonoBehaviour
{
    public float mShakeTime = 0.3f;

    public float mShakeRange = 0.1f;

    float _timer;

    float _power;

    Vector3 _offset;

    public void shake(float power)
    {
        _power = power;
        _timer = mShakeTime;
    }

    void Update()
    {
        if (_timer <= 0f)
        {
            return;
        }

        _timer -= Time.deltaTime;
        transform.position -= _offset;
        _offset = _timer > 0f
            ? new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * (mShakeRange * _power)
            : Vector3.zero;
        transform.position += _offset;
    }
}
