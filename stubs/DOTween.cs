// Stand-in for DOTween (DG.Tweening): not the plug-in. Tweens advance with the stand-in engine's
// frame loop over their duration, set their end value and then call OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InCubic,
        OutCubic,
        InOutCubic,
        InBack,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }

    public abstract class Tween
    {
        internal float duration;
        internal Ease ease = Ease.Unset;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal object target;
        internal bool killed;
        internal bool completed;
        internal bool nested;
        private bool begun;
        private float elapsed;

        internal bool TargetGone
        {
            get { return target is UnityEngine.Object o && o == null; }
        }

        /// <summary>The whole length, loops included; infinite loops never end.</summary>
        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        internal void Advance(float dt)
        {
            Goto(elapsed + dt);
        }

        /// <summary>Moves to a time from the tween's start and completes once the end is reached.</summary>
        internal void Goto(float time)
        {
            if (killed || completed)
                return;
            if (TargetGone)
            {
                killed = true;
                return;
            }
            elapsed = time;
            if (!begun)
            {
                begun = true;
                Begin();
            }
            bool end = elapsed >= FullDuration;
            float local;
            if (end)
            {
                local = loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1;
            }
            else
            {
                float d = duration <= 0 ? 1 : duration;
                int loop = (int)(elapsed / d);
                local = (elapsed - loop * d) / d;
                // Only Yoyo reverses a loop. Incremental is played like Restart in this stub,
                // while DOTween shifts each new loop by the previous loop's change.
                if (loopType == LoopType.Yoyo && loop % 2 == 1)
                    local = 1 - local;
            }
            Apply(Evaluate(local));
            if (end)
            {
                completed = true;
                onComplete?.Invoke();
            }
        }

        private float Evaluate(float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine:
                    return -((float)Math.Cos(Math.PI * t) - 1) / 2;
                case Ease.InCubic:
                    return t * t * t;
                case Ease.InOutCubic:
                    return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
                case Ease.InBack:
                    return t * t * ((s + 1) * t - s);
                case Ease.OutBack:
                    t -= 1;
                    return t * t * ((s + 1) * t + s) + 1;
                default:
                    // Both Unset and OutCubic end here, so a tween with no SetEase follows an
                    // OutCubic curve in this stub, while DOTween's default ease is OutQuad.
                    return 1 - (float)Math.Pow(1 - t, 3);
            }
        }

        protected virtual void Begin()
        {
        }

        protected abstract void Apply(float t);

    }

    public class Tweener : Tween
    {
        private readonly Action begin;
        private readonly Action<float> apply;

        internal Tweener(object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            TweenRunner.Add(this);
        }

        protected override void Begin()
        {
            begin?.Invoke();
        }

        protected override void Apply(float t)
        {
            apply(t);
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();
        private readonly List<(float at, TweenCallback callback)> callbacks = new List<(float, TweenCallback)>();
        private float lastStart;
        private float played;
        private bool fresh = true;

        internal Sequence()
        {
            ease = Ease.Linear;
            TweenRunner.Add(this);
        }

        public Sequence Append(Tween t)
        {
            lastStart = duration;
            return Insert(duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(lastStart, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null)
                return this;
            t.nested = true;
            items.Add((atPosition, t));
            duration = Math.Max(duration, atPosition + t.FullDuration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            lastStart = duration;
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            callbacks.Add((duration, callback));
            return this;
        }

        protected override void Apply(float t)
        {
            float now = t * duration;
            if (now < played)
                Restart();
            foreach (var (at, tween) in items.ToArray())
            {
                if (now >= at)
                    tween.Goto(now - at);
            }
            foreach (var (at, callback) in callbacks.ToArray())
            {
                if ((fresh ? at >= played : at > played) && at <= now)
                    callback?.Invoke();
            }
            fresh = false;
            played = now;
        }

        private void Restart()
        {
            foreach (var (at, tween) in items)
                tween.completed = false;
            played = 0;
            fresh = true;
        }
    }

    /// <summary>Plays every tween that is not nested in a sequence, once a frame.</summary>
    internal static class TweenRunner
    {
        private static readonly List<Tween> active = new List<Tween>();

        internal static void Add(Tween t)
        {
            active.Add(t);
        }

        internal static void Clear()
        {
            active.Clear();
        }

        internal static void Kill(object target)
        {
            foreach (var t in active)
            {
                if (t.target == target)
                    t.killed = true;
            }
        }

        internal static void Update(float dt)
        {
            foreach (var t in active.ToArray())
            {
                if (t.nested)
                {
                    active.Remove(t);
                    continue;
                }
                t.Advance(dt);
                if (t.killed || t.completed)
                    active.Remove(t);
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
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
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
        private static Tweener To(object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 end)
        {
            Vector3 start = Vector3.zero;
            return new Tweener(target, duration, () => start = getter(), t => setter(start + (end - start) * t));
        }

        /// <summary>
        /// The snapping flag on these shortcuts is ignored in this stub, while DOTween rounds the
        /// tweened values to whole numbers when it is set.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        private static Tweener To(object target, float duration, Func<float> getter, Action<float> setter, float end)
        {
            float start = 0;
            return new Tweener(target, duration, () => start = getter(), t => setter(start + (end - start) * t));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue);
        }

        /// <summary>Adds its offset to whatever else moves the target.</summary>
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            Vector3 applied = Vector3.zero;
            return new Tweener(target, duration, null, t =>
            {
                Vector3 now = byValue * t;
                target.localPosition += now - applied;
                applied = now;
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        /// <summary>
        /// The RotateMode argument is ignored in this stub. Each Euler angle, mapped into
        /// -180..180, is lerped on its own, so a turn from 170 to 190 degrees runs from 170 down
        /// through 0 to -170. DOTween's Fast mode takes the short 20-degree way.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return To(target, duration, () => Signed(target.eulerAngles), v => target.rotation = Quaternion.Euler(v), Signed(endValue));
        }

        private static Vector3 Signed(Vector3 e)
        {
            return new Vector3(e.x > 180 ? e.x - 360 : e.x, e.y > 180 ? e.y - 360 : e.y, e.z > 180 ? e.z - 360 : e.z);
        }

        /// <summary>Shakes around the start position, smaller as it goes, and ends back there.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // vibrato, randomness, snapping and fadeOut are all ignored in this stub. Each frame
            // undoes the last offset and draws a fresh random x and y offset, whose strength
            // shrinks linearly to zero at the end.
            Vector3 offset = Vector3.zero;
            return new Tweener(target, duration, null, t =>
            {
                target.localPosition -= offset;
                float s = strength * (1 - t);
                offset = t >= 1 ? Vector3.zero : new Vector3(UnityEngine.Random.Range(-s, s), UnityEngine.Random.Range(-s, s), 0);
                target.localPosition += offset;
            }).SetEase(Ease.Linear);
        }

        /// <summary>Stops the target's tweens where they are; their OnComplete does not run.</summary>
        public static void DOKill(this Component target)
        {
            // This returns nothing and has no complete flag, unlike DOTween's DOKill, which
            // returns how many tweens it killed and can complete them first.
            TweenRunner.Kill(target);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return To(target, duration, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return To(target, duration, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            Color start = Color.white;
            return new Tweener(target, duration, () => start = target.color, t => target.color = Color.Lerp(start, endValue, t));
        }
    }

    /// <summary>A tween set up in the editor: here a short fade-in of its Graphic, played on DOPlay.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 0.5f;

        /// <summary>
        /// DOPlay here always fades the Graphic to full alpha, or scales to one when there is no
        /// Graphic. The real component plays whatever tween was set up in the inspector.
        /// </summary>
        public void DOPlay()
        {
            var graphic = GetComponent<Graphic>();
            if (graphic != null)
                graphic.DOFade(1, duration);
            else
                transform.DOScale(Vector3.one, duration);
        }
    }
}
