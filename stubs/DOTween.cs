// Stand-in for DOTween (DG.Tweening), the tweening plug-in: the tweens the game starts run with the
// engine stand-in's frames (Engine.FrameUpdate, scaled Time.deltaTime), apply their ease, set the
// value and call OnComplete at the end. Written for this project from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only these Out curves are defined in this stub. DOTween's Ease also has Linear and the In,
    /// InOut, Elastic, Back and Bounce families, among others.
    /// </summary>
    public enum Ease
    {
        OutSine,
        OutQuad,
        OutCubic,
        OutQuart,
        OutQuint,
        OutExpo,
        OutCirc
    }

    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool started;
        internal bool finished;

        // Reads the start value (once, when the tween first runs).
        internal abstract void Begin();

        // Sets the value at eased progress e (0 = start, 1 = end).
        internal abstract void Apply(float e);

        internal bool TargetGone()
        {
            UnityEngine.Object unityTarget = target as UnityEngine.Object;
            return target != null && unityTarget == null;
        }

        internal void Advance(float deltaTime)
        {
            if (!started)
            {
                started = true;
                Begin();
            }
            elapsed += deltaTime;
            float t = duration > 0f ? Math.Min(elapsed / duration, 1f) : 1f;
            Apply(t >= 1f ? 1f : Evaluate(ease, t));
            if (t >= 1f)
            {
                Complete();
            }
        }

        internal void Complete()
        {
            finished = true;
            if (onComplete != null)
            {
                onComplete();
            }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            float u = 1f - t;
            switch (ease)
            {
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case Ease.OutCubic:
                    return 1f - u * u * u;
                case Ease.OutQuart:
                    return 1f - u * u * u * u;
                case Ease.OutQuint:
                    return 1f - u * u * u * u * u;
                case Ease.OutExpo:
                    return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.OutCirc:
                    return (float)Math.Sqrt(1f - u * u);
                default:
                    return 1f - u * u;
            }
        }
    }

    /// <summary>
    /// Empty in this stub. DOTween's Tweener also offers ChangeStartValue, ChangeEndValue and
    /// ChangeValues.
    /// </summary>
    public abstract class Tweener : Tween
    {
    }

    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly T end;
        private T start;

        internal ValueTweener(object target, DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Begin()
        {
            start = getter();
        }

        internal override void Apply(float e)
        {
            setter(lerp(start, end, e));
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static int lastFrame;

        // A quaternion tween goes through euler angles, so whole turns are kept.
        public static Tweener To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration)
        {
            return Play(null, () => getter().eulerAngles, v => setter(Quaternion.Euler(v)), endValue, duration, LerpVector);
        }

        internal static Tweener Play<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            // Frames counted back from a higher one mean the engine was reset: its tweens are gone.
            if (Time.frameCount < lastFrame)
            {
                tweens.Clear();
            }
            lastFrame = Time.frameCount;
            ValueTweener<T> tween = new ValueTweener<T>(target, getter, setter, end, duration, lerp);
            tweens.Add(tween);
            // The engine's Reset clears its hooks; hooking again here keeps exactly one subscription.
            Engine.FrameUpdate -= Update;
            Engine.FrameUpdate += Update;
            return tween;
        }

        internal static float LerpFloat(float a, float b, float e)
        {
            return a + (b - a) * e;
        }

        internal static Vector3 LerpVector(Vector3 a, Vector3 b, float e)
        {
            return new Vector3(LerpFloat(a.x, b.x, e), LerpFloat(a.y, b.y, e), LerpFloat(a.z, b.z, e));
        }

        internal static int Kill(object target, bool complete)
        {
            int killed = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.finished || !ReferenceEquals(tween.target, target))
                {
                    continue;
                }
                killed++;
                if (complete)
                {
                    if (!tween.started)
                    {
                        tween.started = true;
                        tween.Begin();
                    }
                    tween.Apply(1f);
                    tween.Complete();
                }
                tween.finished = true;
            }
            tweens.RemoveAll(t => t.finished);
            return killed;
        }

        private static void Update()
        {
            lastFrame = Time.frameCount;
            // Tweens added by a callback during this pass start on the next frame.
            Tween[] running = tweens.ToArray();
            foreach (Tween tween in running)
            {
                if (tween.finished)
                {
                    continue;
                }
                if (tween.TargetGone())
                {
                    tween.finished = true;
                    continue;
                }
                tween.Advance(Time.deltaTime);
            }
            tweens.RemoveAll(t => t.finished);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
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
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Play(target, () => target.alpha, a => target.alpha = a, endValue, duration, DOTween.LerpFloat);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Play(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, DOTween.LerpFloat);
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return DOTween.Play(target, () => target.volume, v => target.volume = v, endValue, duration, DOTween.LerpFloat);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOTween.Play(target, () => target.localScale, s => target.localScale = s,
                new Vector3(endValue, endValue, endValue), duration, DOTween.LerpVector);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return DOTween.Play(target, () => target.anchoredPosition.x, x =>
            {
                Vector2 p = target.anchoredPosition;
                p.x = x;
                target.anchoredPosition = p;
            }, endValue, duration, DOTween.LerpFloat);
        }

        // Stops the target's running tweens; with complete, they first jump to their end and call OnComplete.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
