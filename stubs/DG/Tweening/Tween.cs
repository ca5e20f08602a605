// Stand-in for the DOTween tweening library: tweens, their settings and the frame loop that advances them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    // Unset (0, a serialized field's default) eases like DOTween's default ease, OutQuad.
    public enum Ease { Unset, Linear, InBack, OutBack, InBounce, OutBounce }
    /// <summary>
    /// DOTween also has WorldAxisAdd and LocalAxisAdd; only these two modes exist here.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }
    /// <summary>
    /// DOTween's Incremental loop type is absent; only Restart and Yoyo exist here.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool relative, unscaled, complete;
        internal Ease ease;
        internal Action startup;
        internal Action<float> apply;
        internal TweenCallback onDone, onComplete;
        internal int completedLoops;

        public bool active { get; internal set; }
        public bool playedOnce { get; private set; }
        public float position { get; private set; }

        internal Tween(UnityEngine.Object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            active = true;
            TweenManager.Add(this);
        }

        internal void Step(float dt)
        {
            if ((object)target != null && target == null) { active = false; return; }
            if (delay > 0f)
            {
                delay -= dt;
                if (delay > 0f) return;
                dt = -delay;
                delay = 0f;
            }
            if (!playedOnce)
            {
                playedOnce = true;
                if (startup != null) startup();
            }
            if (duration <= 0f) { Finish(); return; }
            position += dt;
            while (position >= duration)
            {
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops) { Finish(); return; }
                position -= duration;
            }
            float f = position / duration;
            Set(loopType == LoopType.Yoyo && completedLoops % 2 == 1 ? 1f - f : f);
        }

        internal void Finish()
        {
            if (!playedOnce)
            {
                playedOnce = true;
                if (startup != null) startup();
            }
            position = duration;
            Set(loopType == LoopType.Yoyo && completedLoops % 2 == 0 && completedLoops > 0 ? 0f : 1f);
            complete = true;
            active = false;
            if (onDone != null) onDone();
            if (onComplete != null) onComplete();
        }

        void Set(float f)
        {
            if (apply != null) apply(Evaluate(ease, f));
        }

        static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                default: return -t * (t - 2f);
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }

    public sealed class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration) : base(target, duration) { }
    }

    // Runs the live tweens once a frame (after the scripts' Update), scaled or unscaled; a relaunch clears them.
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static TweenManager()
        {
            Engine.OnFrame += Update;
            Engine.OnReset += () =>
            {
                foreach (Tween t in tweens) t.active = false;
                tweens.Clear();
            };
        }

        internal static void Add(Tween t) { tweens.Add(t); }

        internal static int Kill(UnityEngine.Object target, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || (object)t.target != (object)target) continue;
                n++;
                if (complete) t.Finish();
                else t.active = false;
            }
            return n;
        }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                try
                {
                    t.Step(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (Exception e)
                {
                    // An error inside a tween or its callback kills that tween only and is reported as the engine reports script errors.
                    t.active = false;
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        // A tween of float values: the start is read when the tween starts (after its delay).
        internal static Tweener To(UnityEngine.Object target, float duration, Func<float[]> get, Action<float[]> set,
            float[] end, bool snapping = false, bool shortestAngle = false)
        {
            Tweener t = new Tweener(target, duration);
            float[] from = null, change = new float[end.Length], cur = new float[end.Length];
            t.startup = () =>
            {
                from = get();
                for (int i = 0; i < end.Length; i++)
                {
                    change[i] = t.relative ? end[i] : end[i] - from[i];
                    if (shortestAngle && !t.relative)
                    {
                        change[i] %= 360f;
                        if (change[i] > 180f) change[i] -= 360f;
                        else if (change[i] < -180f) change[i] += 360f;
                    }
                }
            };
            t.apply = v =>
            {
                for (int i = 0; i < end.Length; i++)
                    cur[i] = snapping ? (float)Math.Round(from[i] + change[i] * v) : from[i] + change[i] * v;
                set(cur);
            };
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { return SetLoops(t, loops, LoopType.Restart); }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
            t.loopType = loopType;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
    }

    /// <summary>
    /// Kill here takes no complete argument, unlike DOTween's Kill(bool complete = false).
    /// Completing goes through DOKill on the target instead.
    /// </summary>
    public static class TweenExtensions
    {
        public static bool IsComplete(this Tween t) { return t.complete; }
        public static int CompletedLoops(this Tween t) { return t.completedLoops; }
        // Stops the tween where it is; its callbacks no longer run. A null or dead tween is left alone.
        public static void Kill(this Tween t) { if (t != null) t.active = false; }
    }
}
