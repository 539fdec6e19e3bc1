/*
 * PlayCoinAnimation shows the "Coins" or "Gems" group, scatters its children Item0.. within
 * mScatter of this object and records end with z 0. Update then moves each item in a straight
 * line, item i starting i*mInterval later. A new call during a flight hides the old group and
 * starts over. Once every item has landed, the group hides, _group becomes null and the effects
 * play once.
 */
using UnityEngine;

//The main panel's "CoinAnimation": a few coins (type 0) or gems (type 1) fly from here to the
//counter at end, one after another; when the last arrives the counter's effects play.
public class GatherAnimationController : MonoBehaviour
{
    public int mItemCount = 6;

    public float mFlyTime = 0.6f;

    public float mInterval = 0.05f;

    public float mScatter = 0.5f;

    Transform _group;

    Transform[] _items;

    Vector3[] _starts;

    Vector3 _end;

    SingleParticleSysCtrl[] _effects;

    float _timer;

    public void PlayCoinAnimation(Vector2 end, SingleParticleSysCtrl[] effects, int type)
    {
        if (_group != null)
        {
            _group.gameObject.SetActive(false);
        }

        _group = transform.Find(type == 0 ? "Coins" : "Gems");
        _group.gameObject.SetActive(true);
        _end = end;
        _effects = effects;
        _timer = 0f;
        _items = new Transform[mItemCount];
        _starts = new Vector3[mItemCount];
        for (int i = 0; i < mItemCount; i++)
        {
            _items[i] = _group.Find("Item" + i);
            _starts[i] = transform.position + new Vector3(Random.Range(-mScatter, mScatter), Random.Range(-mScatter, mScatter), 0f);
            _items[i].position = _starts[i];
            _items[i].gameObject.SetActive(true);
        }
    }

    void Update()
    {
        if (_group == null)
        {
            return;
        }

        _timer += Time.deltaTime;
        for (int i = 0; i < _items.Length; i++)
        {
            // With the defaults, item 5 leaves at 0.25 s and lands at 0.85 s.
            float t = (_timer - i * mInterval) / mFlyTime;
            t = t < 0f ? 0f : (t > 1f ? 1f : t);
            _items[i].position = _starts[i] + (_end - _starts[i]) * t;
            if (t >= 1f)
            {
                _items[i].gameObject.SetActive(false);
            }
        }

        // With the defaults this is 0.6 + 5 × 0.05 = 0.85 s, when the last item lands.
        if (_timer >= mFlyTime + (_items.Length - 1) * mInterval)
        {
            _group.gameObject.SetActive(false);
            _group = null;
            for (int i = 0; i < _effects.Length; i++)
            {
                _effects[i].Play();
            }
        }
    }
}
