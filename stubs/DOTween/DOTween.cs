// Stand-in for DOTween (DG.Tweening) (no Unity here): tweens advance once a frame by the scaled frame time, after Update.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // OutQuad is DOTween's default ease; InOutCubic the one the game sets.
    public enum Ease { OutQuad, InOutCubic }

    public sealed class Tweener
    {
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onUpdate, onComplete;
        internal object target;
        internal bool active = true;
        bool _started;
        float _elapsed;
        readonly float _duration;
        readonly Action _startup;        // reads the start value on the first step, as DOTween does
        readonly Action<float> _apply;   // eased progress 0..1; exactly 1 sets the end value

        internal Tweener(float duration, Action startup, Action<float> apply)
        {
            _duration = duration;
            _startup = startup;
            _apply = apply;
            TweenRunner.Add(this);
        }

        internal void Step(float dt)
        {
            // DOTween's safe mode: a tween on a destroyed object dies quietly.
            if (target is UnityEngine.Object o && o == null) { active = false; return; }
            if (!_started) { _started = true; _startup(); }
            _elapsed += dt;
            if (_elapsed >= _duration - 1e-4f)   // frame times summed in float fall just short
            {
                active = false;
                _apply(1f);
                onUpdate?.Invoke();
                onComplete?.Invoke();
            }
            else { _apply(Evaluate(ease, _elapsed / _duration)); onUpdate?.Invoke(); }
        }

        static float Evaluate(Ease e, float t) =>
            e == Ease.InOutCubic ? (t < 0.5f ? 4f * t * t * t : (t - 1f) * (2f * t - 2f) * (2f * t - 2f) + 1f) : -t * (t - 2f);
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(duration, () => from = getter(), t => setter(t == 1f ? endValue : from + (endValue - from) * t));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Tweener SetEase(this Tweener t, Ease ease) { t.ease = ease; return t; }
        public static Tweener OnUpdate(this Tweener t, TweenCallback action) { t.onUpdate = action; return t; }
        public static Tweener OnComplete(this Tweener t, TweenCallback action) { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        // DOTween's default RotateMode.Fast: each angle the short way round.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default, to = endValue;
            Tweener tw = new Tweener(duration, () =>
            {
                from = target.localEulerAngles;
                to = from + new Vector3(Delta(from.x, endValue.x), Delta(from.y, endValue.y), Delta(from.z, endValue.z));
            }, t => target.localEulerAngles = t == 1f ? to : from + (to - from) * t);
            tw.target = target;
            return tw;
        }

        static float Delta(float a, float b)
        {
            float d = (b - a) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }
    }

    // Engine.Frame ticks it once a frame, after Update; Host.Reset kills all.
    internal static class TweenRunner
    {
        static readonly List<Tweener> s_Tweens = new List<Tweener>();

        internal static void Add(Tweener t) { s_Tweens.Add(t); }

        internal static void Tick(float dt)
        {
            foreach (Tweener t in s_Tweens.ToArray())
            {
                if (!t.active) continue;
                // As DOTween's safe mode: a failing tween is reported and dropped; the others go on.
                try { t.Step(dt); }
                catch (Exception e) { t.active = false; Host.Report(e); }
            }
            s_Tweens.RemoveAll(t => !t.active);
        }

        internal static void KillAll() { s_Tweens.Clear(); }
    }
}
