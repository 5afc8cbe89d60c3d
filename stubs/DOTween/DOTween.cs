// Stand-in of DOTween for running the game's scripts without Unity: tweens move their target linearly
// over the duration on the stand-in engine's frames, then call back; a destroyed target stops a tween.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal TweenCallback onComplete;
    }

    public class Tweener : Tween { }

    public static class ShortcutExtensions
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
            => TweenerCore.Start(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
            => TweenerCore.Start(target, duration, () => target.position, v => target.position = v, endValue);

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}

namespace DG.Tweening.Core
{
    // A running tween; the start value is taken on its first frame.
    public class TweenerCore : Tweener
    {
        static readonly List<TweenerCore> running = new List<TweenerCore>();
        static TweenerCore() => PlayerLoop.OnFrame += Update;

        UnityEngine.Object target;
        float duration, elapsed;
        bool begun;
        Vector3 from, to;
        Func<Vector3> get;
        Action<Vector3> set;

        internal static TweenerCore Start(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 to)
        {
            var t = new TweenerCore { target = target, duration = duration, get = get, set = set, to = to };
            running.Add(t);
            return t;
        }

        static void Update()
        {
            foreach (var t in running.ToArray())
            {
                if (!t.target) { running.Remove(t); continue; }
                if (!t.begun) { t.begun = true; t.from = t.get(); }
                t.elapsed += Time.deltaTime;
                // Every tween here moves at an even rate, since k is the plain time fraction;
                // DOTween eases with OutQuad unless SetEase or its default ease is changed.
                float k = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
                t.set(t.from + (t.to - t.from) * k);
                if (k < 1) continue;
                running.Remove(t);
                t.onComplete?.Invoke();
            }
        }
    }
}
