// Stand-in for DOTween (DG.Tweening), the tween package: tweens run on the player's frame step, in scaled
// time unless SetUpdate(true) asks for unscaled time, and every ease is linear.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void DOSetter<T>(T pNewValue);

    public enum Ease { Unset, InFlash, OutFlash, InOutFlash, OutBounce }

    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal bool unscaled, started, killed;
        internal Func<Action<float>> begin;
        internal TweenCallback onStart, onUpdate, onComplete;
        Action<float> apply;

        /// <summary>
        /// Takes no complete argument here, unlike DOTween's Kill(true), which first jumps the
        /// tween to its end and fires its completion callback.
        /// </summary>
        public void Kill() => killed = true;

        /// <summary>Moves the tween on by one frame; true once it is over.</summary>
        internal bool Step()
        {
            if (killed || (target is UnityEngine.Object o && !o)) return true;
            if (!started)
            {
                started = true;
                apply = begin?.Invoke();
                onStart?.Invoke();
            }
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            apply?.Invoke(t);
            onUpdate?.Invoke();
            if (t < 1 || killed) return killed;
            killed = true;
            onComplete?.Invoke();
            return true;
        }
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Add(target, duration, () => { Vector3 s = target.localScale; return k => target.localScale = Vector3.Lerp(s, endValue, k); });

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Add(target, duration, () => { Vector3 s = target.position; return k => target.position = Vector3.Lerp(s, endValue, k); });

        /// <summary>
        /// snapping is ignored here, while in DOTween true rounds the moved values to whole
        /// numbers.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.Add(target, duration, () => { Vector3 s = target.localPosition; return k => target.localPosition = Vector3.Lerp(s, endValue, k); });

        /// <summary>Turns the world rotation to the given angles the short way round.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Add(target, duration, () =>
            {
                Vector3 s = target.eulerAngles;
                Vector3 d = new Vector3(Turn(s.x, endValue.x), Turn(s.y, endValue.y), Turn(s.z, endValue.z));
                return k => target.eulerAngles = s + d * k;
            });

        static float Turn(float from, float to) => ((to - from) % 360 + 540) % 360 - 180;

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            DOTween.Add(target, duration, () =>
            {
                Color s = target.color;
                return k => target.color = new Color(s.r, s.g, s.b, s.a + (endValue - s.a) * k);
            });

        /// <summary>
        /// Returns nothing and takes no complete argument here, while DOTween's DOKill returns how
        /// many tweens it killed.
        /// </summary>
        public static void DOKill(this Component target) => DOTween.Kill(target);
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) =>
            DOTween.Add(null, delay, null).SetUpdate(ignoreTimeScale).OnComplete(callback);
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration) =>
            Add(null, duration, () => k => setter(startValue + (endValue - startValue) * k));

        internal static Tweener Add(object target, float duration, Func<Action<float>> begin)
        {
            var t = new Tweener { target = target, duration = duration, begin = begin };
            tweens.Add(t);
            return t;
        }

        internal static void Kill(object target) => tweens.ForEach(t => t.killed |= t.target == target);
        internal static void KillAll() => tweens.Clear();

        /// <summary>Tweens that callbacks make during this step start on the next one.</summary>
        internal static void Step()
        {
            foreach (Tween t in tweens.ToArray())
            {
                bool over;
                try { over = t.Step(); }
                catch (Exception e)
                {
                    over = true;
                    Debug.LogException(e);
                }
                if (over) tweens.Remove(t);
            }
        }
    }
}
