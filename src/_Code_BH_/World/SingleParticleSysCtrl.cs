using UnityEngine;

// One particle effect of the HUD (the sparkle on the money and gem counters); Play runs it for
// its duration (nothing is drawn here).
public class SingleParticleSysCtrl : MonoBehaviour
{
    public float duration = 1f;

    public bool isPlaying;

    float _timer;

    public void Play()
    {
        isPlaying = true;
        _timer = duration;
    }

    void Update()
    {
        if (!isPlaying)
        {
            return;
        }

        _timer -= Time.deltaTime;
        if (_timer <= 0f)
        {
            isPlaying = false;
        }
    }
}
