// Stand-in for DOTween (DG.Tweening): the Transform shortcuts the game's files call.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Start<T>(Transform target, Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            var tween = new TweenerCore<T>(getter, setter, end, duration, lerp) { target = target };
            DOTweenComponent.Add(tween);
            return tween;
        }

        static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

        static float Shortest(float delta) { return ((delta % 360f) + 540f) % 360f - 180f; }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Start(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration, Lerp);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Start(target, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration, Lerp);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Start(target, () => target.localScale, s => target.localScale = s, endValue, duration, Vector3.LerpUnclamped);
        }

        /// <summary>Turns the local Euler angles to endValue; with useShortest360Route each axis turns the short way round.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, bool useShortest360Route)
        {
            return Start(target, () => target.localEulerAngles, e => target.localEulerAngles = e, endValue, duration, (a, b, t) =>
            {
                Vector3 d = b - a;
                if (useShortest360Route) d = new Vector3(Shortest(d.x), Shortest(d.y), Shortest(d.z));
                return a + d * t;
            });
        }
    }
}
