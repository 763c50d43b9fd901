// Stand-in for the DOTween tweening library (DG.Tweening): linear tweens stepped each frame by the engine's scaled clock.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        internal Action<float> apply;
        internal float duration, elapsed;
        internal UnityEngine.Object target;
        Action onUpdate, onComplete;

        public Tweener OnUpdate(Action action) { onUpdate = action; return this; }
        public Tweener OnComplete(Action action) { onComplete = action; return this; }

        // Returns true once the tween has ended (finished, or its target was destroyed).
        internal bool Step(float dt)
        {
            if (target is not null && !target) return true;
            elapsed += dt;
            float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            apply(t);
            onUpdate?.Invoke();
            if (t < 1) return false;
            onComplete?.Invoke();
            return true;
        }
    }

    public class DOTween : MonoBehaviour
    {
        static DOTween runner;
        static List<Tweener> tweens = new List<Tweener>();

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            float from = getter();
            return Add(null, t => setter(from + (endValue - from) * t), duration);
        }

        internal static Tweener Add(UnityEngine.Object target, Action<float> apply, float duration)
        {
            if (!runner)
            {
                runner = new GameObject("[DOTween]").AddComponent<DOTween>();
                DontDestroyOnLoad(runner.gameObject);
            }
            var tw = new Tweener { target = target, apply = apply, duration = duration };
            tweens.Add(tw);
            return tw;
        }

        void Update()
        {
            foreach (var tw in tweens.ToArray())
                if (tw.Step(Time.deltaTime)) tweens.Remove(tw);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = target.localPosition;
            return DOTween.Add(target, t => target.localPosition = from + (endValue - from) * t, duration);
        }

        // Each angle turns the short way round, as the default rotate mode does.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localEulerAngles;
            Vector3 by = new Vector3(Turn(from.x, endValue.x), Turn(from.y, endValue.y), Turn(from.z, endValue.z));
            return DOTween.Add(target, t => target.localEulerAngles = from + by * t, duration);
        }
        static float Turn(float from, float to) => ((to - from) % 360 + 540) % 360 - 180;

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return DOTween.Add(target, t => target.localScale = from + (endValue - from) * t, duration);
        }

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
        {
            float from = target.fieldOfView;
            return DOTween.Add(target, t => target.fieldOfView = from + (endValue - from) * t, duration);
        }

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
        {
            float from = target.orthographicSize;
            return DOTween.Add(target, t => target.orthographicSize = from + (endValue - from) * t, duration);
        }
    }
}
