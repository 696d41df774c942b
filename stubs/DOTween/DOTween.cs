// Stand-in for DOTween (DG.Tweening): tweens that advance with the frame loop, with duration,
// delay, the eases used, OnUpdate, OnComplete, Kill, KillAll, DOKill and DelayedCall. A tween
// whose target is destroyed is dropped, as DOTween's safe mode does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only three of DOTween's easing types exist here, so a script naming any other one does not
    /// compile against this stub.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        OutBack
    }

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public class Tween
    {
        internal float duration;
        internal float delay;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal UnityEngine.Object target;
        internal bool hasTarget;
        internal bool started;
        internal Action onStart;
        internal Action<float> apply;
        internal Action onUpdate;
        internal Action onComplete;
        internal bool killed;

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete)
            {
                if (!started) onStart?.Invoke();
                apply?.Invoke(1f);
                onComplete?.Invoke();
            }
            killed = true;
        }

        internal void Tick(float dt)
        {
            if (hasTarget && !target)
            {
                killed = true;
                return;
            }
            elapsed += dt;
            if (elapsed < delay) return;
            if (!started)
            {
                started = true;
                onStart?.Invoke();
            }
            float t = duration <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / duration);
            apply?.Invoke(Evaluate(ease, t));
            onUpdate?.Invoke();
            if (t >= 1f && !killed)
            {
                killed = true;
                onComplete?.Invoke();
            }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    float u = t - 1f;
                    return u * u * ((s + 1f) * u + s) + 1f;
                default:
                    return -t * (t - 2f);
            }
        }
    }

    /// <summary>
    /// Tweener adds nothing here; DOTween's Tweener has members such as ChangeEndValue and
    /// ChangeStartValue that are absent.
    /// </summary>
    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = () => action();
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = () => action();
            return t;
        }
    }

    public delegate void TweenCallback();

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            FrameLoop.Ticked += Update;
            FrameLoop.Resetting += () => tweens.Clear();
            FrameLoop.IdleCheck = () => tweens.Count == 0;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            tweens.Add(tween);
            return tween;
        }

        private static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.killed) t.Tick(Time.deltaTime);
            }
            tweens.RemoveAll(t => t.killed);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0f;
            var t = new Tweener { duration = duration };
            t.onStart = () => start = getter();
            t.apply = e => setter(Mathf.LerpUnclamped(start, endValue, e));
            return Add(t);
        }

        public static int KillAll(bool complete = false)
        {
            int count = tweens.Count;
            foreach (var t in tweens.ToArray()) t.Kill(complete);
            tweens.Clear();
            return count;
        }

        internal static int KillTarget(UnityEngine.Object target, bool complete)
        {
            var hit = tweens.FindAll(t => t.hasTarget && ReferenceEquals(t.target, target));
            foreach (var t in hit) t.Kill(complete);
            tweens.RemoveAll(hit.Contains);
            return hit.Count;
        }
    }

    public static class DOVirtual
    {
        /// <summary>
        /// ignoreTimeScale is ignored: the delay counts down with the scaled Time.deltaTime,
        /// whereas DOTween's default of true runs the call on unscaled time.
        /// </summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var t = new Tween { delay = delay, duration = 0f };
            t.onComplete = () => callback();
            return DOTween.Add(t);
        }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false) => DOTween.KillTarget(target, complete);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            Vector3 end = new Vector3(endValue, endValue, endValue);
            var t = new Tweener { duration = duration, target = target, hasTarget = true };
            t.onStart = () => start = target.localScale;
            t.apply = e => target.localScale = Vector3.LerpUnclamped(start, end, e);
            return DOTween.Add(t);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float start = 0f;
            var t = new Tweener { duration = duration, target = target, hasTarget = true };
            t.onStart = () => start = target.alpha;
            t.apply = e => target.alpha = Mathf.LerpUnclamped(start, endValue, e);
            return DOTween.Add(t);
        }
    }
}
