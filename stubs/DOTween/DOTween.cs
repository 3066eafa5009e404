// Stand-in for DOTween (DG.Tweening): real tweens driven by a runner object kept across scenes. Each DO… call
// interpolates its target from the value it has when the tween starts to the end value over the duration.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// Only three of DOTween's eases exist here; the OutQuad default matches DOTween's own default
    /// ease.
    /// </summary>
    public enum Ease { Linear, InSine, OutQuad }

    public delegate void TweenCallback();

    /// <summary>
    /// Tween offers no public Kill, Pause or Complete, which DOTween provides; here a tween ends
    /// only when it finishes or its target is destroyed.
    /// </summary>
    public class Tween
    {
        internal Object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loop_type;
        internal bool unscaled;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback on_complete;
        internal Action capture;
        internal Action<float> apply;
        internal float elapsed;
        internal bool started;
        internal bool killed;

        internal void Finish()
        {
            apply(Evaluate(loop_type == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f));
            killed = true;
            on_complete?.Invoke();
        }

        internal float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                default: return 1f - (1f - t) * (1f - t);
            }
        }

        internal void Update()
        {
            if (target == null) { killed = true; return; }
            if (!started) { started = true; capture(); }
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (duration <= 0f) { Finish(); return; }
            int cycle = (int)(elapsed / duration);
            if (loops >= 0 && cycle >= Mathf.Max(loops, 1)) { Finish(); return; }
            float t = elapsed / duration - cycle;
            if (loop_type == LoopType.Yoyo && cycle % 2 == 1) t = 1f - t;
            apply(Evaluate(t));
        }
    }

    public sealed class Tweener : Tween { }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();
        static TweenRunner runner;

        internal static Tweener To<T>(Object target, Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default(T);
            Tweener tween = new Tweener { target = target, duration = duration };
            tween.capture = () => start = getter();
            tween.apply = t => setter(lerp(start, end, t));
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                runner = go.AddComponent<TweenRunner>();
                Object.DontDestroyOnLoad(go);
            }
            tweens.Add(tween);
            return tween;
        }
    }

    public class TweenRunner : MonoBehaviour
    {
        void Update()
        {
            foreach (Tween t in DOTween.tweens.ToArray())
            {
                if (!t.killed) t.Update();
                if (t.killed) DOTween.tweens.Remove(t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loop_type = loopType; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.on_complete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return Vector3.LerpUnclamped(a, b, t); }
        static float Lerp(float a, float b, float t) { return Mathf.LerpUnclamped(a, b, t); }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) { return DOTween.To(target, () => target.localScale, v => target.localScale = v, endValue, duration, Lerp); }
        public static Tweener DOScale(this Transform target, float endValue, float duration) { return target.DOScale(Vector3.one * endValue, duration); }
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) { return DOTween.To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Lerp); }
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.localPosition.x, v => target.localPosition = new Vector3(v, target.localPosition.y, target.localPosition.z), endValue, duration, Lerp);
        }
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.localPosition.y, v => target.localPosition = new Vector3(target.localPosition.x, v, target.localPosition.z), endValue, duration, Lerp);
        }
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) { return DOTween.To(target, () => target.alpha, v => target.alpha = v, endValue, duration, Lerp); }
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.To(target, () => target.color.a, v => { Color c = target.color; c.a = v; target.color = c; }, endValue, duration, Lerp);
        }
        public static Tweener DOFade(this AudioSource target, float endValue, float duration) { return DOTween.To(target, () => target.volume, v => target.volume = v, endValue, duration, Lerp); }
        public static Tweener DOFillAmount(this Image target, float endValue, float duration) { return DOTween.To(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration, Lerp); }
    }
}
