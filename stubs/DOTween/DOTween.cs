// Stand-in for DOTween (DG.Tweening) (no Unity here): tweens advance once a frame by the scaled frame time, through Host.FrameTick.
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

    // DOTween's first eases (its others are left out: nothing here uses them).
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        internal Ease ease = Ease.OutQuad;   // DOTween's default ease
        internal TweenCallback onUpdate, onComplete;
        internal object target;
        internal bool active = true;
        bool _started;
        float _elapsed;
        readonly float _duration;
        readonly Action _startup;        // reads the start value on the first step, as DOTween does
        readonly Action<float> _apply;   // eased progress 0..1; exactly 1 sets the end value

        internal Tween(float duration, Action startup, Action<float> apply)
        {
            _duration = duration;
            _startup = startup;
            _apply = apply;
            TweenRunner.Add(this);
        }

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete) Finish();
            active = false;
        }

        internal void Step(float dt)
        {
            // DOTween's safe mode: a tween on a destroyed object dies quietly.
            if (target is UnityEngine.Object o && o == null) { active = false; return; }
            if (!_started) { _started = true; _startup(); }
            _elapsed += dt;
            if (_elapsed >= _duration - 1e-4f) Finish();   // frame times summed in float fall just short
            else { _apply(Evaluate(ease, _elapsed / _duration)); onUpdate?.Invoke(); }
        }

        void Finish()
        {
            if (!_started) { _started = true; _startup(); }
            active = false;
            _apply(1f);
            onUpdate?.Invoke();
            onComplete?.Invoke();
        }

        static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.InSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
                case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2f);
                case Ease.InOutSine: return -0.5f * (MathF.Cos(MathF.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return (t - 1f) * (t - 1f) * (t - 1f) + 1f;
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : (t - 1f) * (2f * t - 2f) * (2f * t - 2f) + 1f;
                default: return t;
            }
        }
    }

    public sealed class Tweener : Tween
    {
        internal Tweener(float duration, Action startup, Action<float> apply) : base(duration, startup, apply) { }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return new Tweener(duration, () => from = getter(), t => setter(t == 1f ? endValue : from + (endValue - from) * t));
        }

        // Stops every tween (Host.Reset calls it); returns how many.
        public static int KillAll(bool complete = false) { return TweenRunner.KillAll(complete); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        // Fast: each angle the short way round; FastBeyond360: to the given angles; the Add modes: by the given angles.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = default, to = endValue;
            Tweener tw = new Tweener(duration, () =>
            {
                from = target.localEulerAngles;
                if (mode == RotateMode.Fast) to = from + new Vector3(Delta(from.x, endValue.x), Delta(from.y, endValue.y), Delta(from.z, endValue.z));
                else if (mode != RotateMode.FastBeyond360) to = from + endValue;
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

    static class TweenRunner
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        static TweenRunner() { Host.FrameTick += Tick; }

        internal static void Add(Tween t) { s_Tweens.Add(t); }

        static void Tick(float dt)
        {
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (!t.active) continue;
                // As DOTween's safe mode: a failing tween is reported and dropped; the others go on.
                try { t.Step(dt); }
                catch (Exception e) { t.active = false; Host.Report(e); }
            }
            s_Tweens.RemoveAll(t => !t.active);
        }

        internal static int KillAll(bool complete)
        {
            Tween[] all = s_Tweens.ToArray();
            foreach (Tween t in all) t.Kill(complete);
            s_Tweens.RemoveAll(t => !t.active);
            return all.Length;
        }
    }
}
