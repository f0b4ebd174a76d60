// Stand-in for DOTween (DG.Tweening): tweens, their settings and the eases the game's files use; they run on the engine's frame clock.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, OutExpo }

    /// <summary>A running tween: advanced each frame by the hidden runner until its duration is reached, then calls onComplete.</summary>
    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal bool isIndependentUpdate;
        internal Ease ease = Ease.Unset;
        internal float duration;
        internal float elapsed;
        internal UnityEngine.Object target;
        bool started;

        protected abstract void Begin();

        protected abstract void Apply(float t);

        /// <summary>Moves the tween on by dt seconds; returns true once it has ended.</summary>
        internal bool Step(float dt)
        {
            if (!started) { started = true; Begin(); }
            elapsed += dt;
            bool done = elapsed >= duration;
            Apply(done ? 1f : Evaluate(ease, elapsed / duration));
            return done;
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
                default: return t * (2f - t); // OutQuad, also the default ease for Unset
            }
        }
    }

    public abstract class Tweener : Tween { }

    /// <summary>A tween of one value read through a getter at its start and written through a setter each frame.</summary>
    internal sealed class TweenerCore<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly T end;
        T start;

        internal TweenerCore(Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
        }

        protected override void Begin() { start = getter(); }

        protected override void Apply(float t) { setter(lerp(start, end, t)); }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>true: the tween runs on unscaled time (ignores Time.timeScale).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }

    /// <summary>The hidden object that advances every live tween once a frame.</summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        static DOTweenComponent instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            instance.tweens.Add(tween);
        }

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.target == null)
                {
                    tweens.Remove(tween); // its target was destroyed: the tween dies with it
                    continue;
                }
                if (!tween.Step(tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime)) continue;
                tweens.Remove(tween);
                if (tween.onComplete != null) tween.onComplete();
            }
        }
    }
}
