// Stand-in for the DOTween tweening library: tweens and sequences that the engine stand-in's
// frame loop advances. Values move from where they are when a tween starts to its end value,
// eased; OnComplete runs at the end. A tween whose target is destroyed is dropped, callback and
// all.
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
        InSine,
        InCubic,
        InBack,
        InOutSine,
        InOutCubic,
    }

    public class Tweener
    {
        internal static readonly List<Tweener> running = new List<Tweener>();

        internal UnityEngine.Object target;
        internal bool hasTarget;
        internal float duration;
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal bool relative;
        internal int loops = 1;
        internal TweenCallback onComplete;
        internal Func<Action<float>> setup;
        private Action<float> apply;
        private float elapsed;
        internal bool completed;

        static Tweener()
        {
            Host.Frame += () =>
            {
                foreach (Tweener t in running.ToList())
                {
                    Host.Guard(() => t.Advance(Time.deltaTime));
                }
            };
        }

        internal Tweener()
        {
            running.Add(this);
        }

        internal virtual float Length
        {
            get { return delay + duration; }
        }

        internal virtual bool Dead
        {
            get { return hasTarget && target == null; }
        }

        private void Advance(float dt)
        {
            elapsed += dt;
            if (Dead)
            {
                running.Remove(this);
                return;
            }
            float length = Length;
            // Only a negative loop count repeats. A positive count above one plays just once here,
            // unlike DOTween, which plays the tween that many times.
            if (loops < 0 && length > 0 && elapsed >= length)
            {
                // Each pass of an endless loop reaches its end through GoTo, so OnComplete runs
                // once per pass. DOTween never completes an infinitely looping tween.
                GoTo(length);
                elapsed -= length;
                Rewind();
            }
            GoTo(loops < 0 ? elapsed : Math.Min(elapsed, length));
            if (completed)
            {
                running.Remove(this);
            }
        }

        internal virtual void Rewind()
        {
            completed = false;
        }

        /// <summary>Puts the tween at that time since it began, calling OnComplete once it reaches its end.</summary>
        internal virtual void GoTo(float time)
        {
            if (time < delay || completed)
            {
                return;
            }
            if (apply == null)
            {
                apply = setup();
            }
            float t = duration <= 0 ? 1 : Math.Min(1, (time - delay) / duration);
            apply(Eased(t));
            if (t >= 1)
            {
                Finish();
            }
        }

        protected void Finish()
        {
            completed = true;
            if (onComplete != null)
            {
                onComplete();
            }
        }

        private float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.InBack:
                    return 2.70158f * t * t * t - 1.70158f * t * t;
                case Ease.InOutSine:
                    return -((float)Math.Cos(Math.PI * t) - 1) / 2;
                case Ease.InOutCubic:
                    return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Sequence : Tweener
    {
        private class Entry
        {
            public float start;
            public Tweener tween;
            public bool begun;
            public bool done;
        }

        private readonly List<Entry> entries = new List<Entry>();

        internal override float Length
        {
            get { return entries.Count == 0 ? 0 : entries.Max(e => e.start + e.tween.Length); }
        }

        internal override bool Dead
        {
            get { return entries.Any(e => e.tween.Dead); }
        }

        public Sequence Append(Tweener t)
        {
            return Insert(Length, t);
        }

        public Sequence Insert(float atPosition, Tweener t)
        {
            running.Remove(t);
            entries.Add(new Entry { start = atPosition, tween = t });
            return this;
        }

        public Sequence Play()
        {
            return this;
        }

        internal override void Rewind()
        {
            base.Rewind();
            foreach (Entry e in entries)
            {
                e.begun = e.done = false;
            }
        }

        internal override void GoTo(float time)
        {
            foreach (Entry e in entries.ToList())
            {
                if (e.done || time < e.start)
                {
                    continue;
                }
                if (!e.begun)
                {
                    e.begun = true;
                    e.tween.Rewind();
                }
                e.tween.GoTo(time - e.start);
                e.done = time - e.start >= e.tween.Length;
            }
            if (!completed && time >= Length)
            {
                Finish();
            }
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tweener
        {
            t.ease = ease;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tweener
        {
            t.relative = true;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tweener
        {
            t.loops = loops;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tweener
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tweener
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        private static Tweener To(UnityEngine.Object target, float duration, Func<Tweener, Action<float>> setup)
        {
            var t = new Tweener { target = target, hasTarget = true, duration = duration };
            t.setup = () => setup(t);
            return t;
        }

        /// <summary>
        /// Only the end value that is given is used. SetRelative and the snapping argument do not
        /// change the move here. In DOTween, a relative end value is added to the start, and
        /// snapping set to true rounds the moving values to whole numbers.
        /// </summary>
        private static Tweener Move(Transform target, float duration, Func<Vector3, Vector3> end)
        {
            return To(target, duration, t =>
            {
                Vector3 from = target.localPosition;
                Vector3 to = end(from);
                return e => target.localPosition = from + (to - from) * e;
            });
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Move(target, duration, from => new Vector3(endValue, from.y, from.z));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Move(target, duration, from => new Vector3(from.x, endValue, from.z));
        }

        /// <summary>Adds its share of the move each frame, so moves on the same object add up.</summary>
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            return To(target, duration, t =>
            {
                float done = 0;
                return e =>
                {
                    target.localPosition = target.localPosition + byValue * (e - done);
                    done = e;
                };
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, t =>
            {
                Vector3 from = target.localScale;
                Vector3 to = t.relative ? from + endValue : endValue;
                return e => target.localScale = from + (to - from) * e;
            });
        }

        /// <summary>Swings around the start value and comes back to it.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            // The elasticity argument is ignored here, while DOTween uses it to set how far the
            // scale swings back past its start.
            return To(target, duration, t =>
            {
                Vector3 from = target.localScale;
                return e => target.localScale = from + punch * ((float)Math.Sin(e * Math.PI * vibrato) * (1 - e));
            }).SetEase(Ease.Linear);
        }

        /// <summary>Rotations are not kept by the engine stand-in, so only the time passes.</summary>
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return To(target, duration, t => e => { });
        }

        private static Tweener Tint(Graphic target, float duration, Func<Color, Color> end)
        {
            return To(target, duration, t =>
            {
                Color from = target.color;
                Color to = end(from);
                return e => target.color = new Color(from.r + (to.r - from.r) * e, from.g + (to.g - from.g) * e,
                    from.b + (to.b - from.b) * e, from.a + (to.a - from.a) * e);
            });
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return Tint(target, duration, c => new Color(c.r, c.g, c.b, endValue));
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Tint(target, duration, c => new Color(c.r, c.g, c.b, endValue));
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return Tint(target, duration, c => endValue);
        }
    }
}
