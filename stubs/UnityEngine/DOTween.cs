// Replacement for DOTween (DG.Tweening), which is not on these machines: tweens that move values over
// the engine stand-in's player loop, with their eases, loops, callbacks and sequences. Only what the
// game's files call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        OutQuad,
        Linear,
        OutBack,
        InBack
    }

    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal int loops = 1;
        // OutQuad is DOTween's default ease.
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, playing = true, started;
        internal TweenCallback onComplete;
        internal Action begin;
        internal Action<float> apply;

        // Moves to that time since the start; true once it has ended. The start value is taken when
        // it first runs.
        internal virtual bool Goto(float time)
        {
            if (!started)
            {
                started = true;
                begin();
            }
            elapsed = time;
            if (loops < 0 || time < duration * loops)
            {
                apply(Evaluate(time % duration / duration));
                return false;
            }
            apply(1f);
            return Complete();
        }

        internal bool Complete()
        {
            playing = false;
            if (onComplete != null)
            {
                onComplete();
            }
            return true;
        }

        private float Evaluate(float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1f;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBack:
                    return 1f + c3 * (t - 1f) * (t - 1f) * (t - 1f) + c1 * (t - 1f) * (t - 1f);
                case Ease.InBack:
                    return c3 * t * t * t - c1 * t * t;
                default:
                    return t * (2f - t);
            }
        }
    }

    public class Tweener : Tween
    {
    }

    public class Sequence : Tween
    {
        // Each appended tween with the time at which it starts inside the sequence.
        internal readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();

        /// <summary>
        /// The sequence's own loops and ease are not used, so it always plays once from start to
        /// end; in DOTween, SetLoops and SetEase apply to a whole sequence.
        /// </summary>
        internal override bool Goto(float time)
        {
            elapsed = time;
            foreach (KeyValuePair<float, Tween> item in items)
            {
                if (item.Value.playing && time >= item.Key)
                {
                    item.Value.Goto(time - item.Key);
                }
            }
            return time >= duration && Complete();
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            tweens.Add(tween);
            return tween;
        }

        // Called by the engine stand-in once a step.
        internal static void Step(float deltaTime)
        {
            foreach (Tween t in tweens.ToList())
            {
                if (t.playing && t.Goto(t.elapsed + deltaTime) && t.autoKill)
                {
                    tweens.Remove(t);
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        private static Tweener To<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default(T);
            Tweener t = new Tweener();
            t.target = target;
            t.duration = duration;
            t.begin = () => start = get();
            t.apply = k => set(lerp(start, end, k));
            return DOTween.Add(t);
        }

        private static float Lerp(float a, float b, float k)
        {
            return a + (b - a) * k;
        }

        private static Vector3 Lerp(Vector3 a, Vector3 b, float k)
        {
            return new Vector3(Lerp(a.x, b.x, k), Lerp(a.y, b.y, k), Lerp(a.z, b.z, k));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return To(target, () => target.alpha, a => target.alpha = a, endValue, duration, Lerp);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return To(target, () => target.color.a, a => target.color.a = a, endValue, duration, Lerp);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localScale, v => target.localScale = v, endValue, duration, Lerp);
        }

        /// <summary>
        /// The snapping flag is ignored; DOTween rounds the moved values to whole numbers when it
        /// is set.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.position, v => target.position = v, endValue, duration, Lerp);
        }

        /// <summary>
        /// Stops the target's tweens where they are, or at their end values when complete is set.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            List<Tween> killed = DOTween.tweens.Where(t => t.target == target).ToList();
            foreach (Tween t in killed)
            {
                DOTween.tweens.Remove(t);
                if (complete && t.playing)
                {
                    t.apply(1f);
                    t.Complete();
                }
                t.playing = false;
            }
            return killed.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// There is no time scale in the stand-in: every tween runs on loop time.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>
        /// -1 repeats for ever.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.duration += interval;
            return s;
        }

        /// <summary>
        /// The appended tween runs inside the sequence only.
        /// </summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            DOTween.tweens.Remove(t);
            s.items.Add(new KeyValuePair<float, Tween>(s.duration, t));
            s.duration += t.duration * Math.Max(t.loops, 1);
            return s;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// includeDelay is ignored because tweens here have no delay; DOTween's Restart can replay
        /// a delay that was set on the tween.
        /// </summary>
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            t.elapsed = 0f;
            t.playing = true;
            Sequence s = t as Sequence;
            if (s != null)
            {
                foreach (KeyValuePair<float, Tween> item in s.items)
                {
                    item.Value.elapsed = 0f;
                    item.Value.playing = true;
                }
            }
        }

        public static bool IsPlaying(this Tween t)
        {
            return t.playing;
        }
    }
}
