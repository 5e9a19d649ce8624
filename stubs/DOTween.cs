// Stand-in for DOTween (DG.Tweening): real tweens with its ease curves, run by the host's frames on
// unscaled time, so menus tween while the game is paused. Only the members the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InQuad, OutQuad, OutBack }

    public enum LoopType { Restart, Yoyo }

    public abstract class Tween
    {
        internal object target;
        internal float position;
        internal bool playing = true;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal Action onComplete;

        internal abstract float Length { get; }
        internal abstract void Apply(float time);

        /// <summary>Goes to that time; with complete, plays on from there.</summary>
        public void Goto(float to, bool complete = false)
        {
            position = to;
            Apply(to);
            playing = complete;
            if (!DOTween.tweens.Contains(this))
            {
                DOTween.tweens.Add(this);
            }
        }

        internal void Advance(float dt)
        {
            position += dt;
            if (position >= Length)
            {
                Finish();
            }
            else
            {
                Apply(position);
            }
        }

        internal void Finish()
        {
            DOTween.tweens.Remove(this);
            position = Length;
            Apply(position);
            playing = false;
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween
    {
        internal float duration;
        internal Func<Action<float>> begin;
        Action<float> set;

        internal override float Length => loops < 0 ? float.PositiveInfinity : duration;

        internal override void Apply(float time)
        {
            set ??= begin();
            float t = duration > 0f ? time / duration : 1f;
            int cycle = (int)Math.Floor(t);
            // With a finite loop count, time is clamped to one pass, so SetLoops with a count
            // above one still plays once here, unlike DOTween, which repeats the tween that many
            // times.
            t = loops < 0 ? t - cycle : Math.Min(t, 1f);
            if (loops < 0 && loopType == LoopType.Yoyo && cycle % 2 == 1)
            {
                t = 1f - t;
            }
            set(ease switch
            {
                Ease.InQuad => t * t,
                Ease.OutQuad => t * (2f - t),
                Ease.OutBack => (t - 1f) * (t - 1f) * (2.70158f * (t - 1f) + 1.70158f) + 1f,
                _ => t,
            });
        }
    }

    public class Sequence : Tween
    {
        List<Tween> children = new List<Tween>();

        internal override float Length => children.Sum(child => child.Length);

        public Sequence Append(Tween tween)
        {
            DOTween.tweens.Remove(tween);
            children.Add(tween);
            return this;
        }

        internal override void Apply(float time)
        {
            float start = 0f;
            foreach (Tween child in children.TakeWhile(child => time >= start))
            {
                // Children are only applied, never finished, so a child's OnComplete does not run
                // inside a sequence, unlike DOTween, which fires the callbacks of nested tweens.
                child.Apply(Math.Min(time - start, child.Length));
                start += child.Length;
            }
        }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            var sequence = new DG.Tweening.Sequence();
            tweens.Add(sequence);
            return sequence;
        }

        internal static Tweener To(object target, float duration, Func<Action<float>> begin)
        {
            var tweener = new Tweener { target = target, duration = duration, begin = begin };
            tweens.Add(tweener);
            return tweener;
        }

        internal static Tweener To(object target, Func<float> get, Action<float> set, float endValue, float duration) =>
            To(target, duration, () => { float from = get(); return f => set(from + (endValue - from) * f); });

        internal static Tweener To(object target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration) =>
            To(target, duration, () => { Vector3 from = get(); return f => set(from + (endValue - from) * f); });

        internal static void Update(float dt)
        {
            foreach (Tween tween in tweens.ToArray().Where(tween => tween.playing && tweens.Contains(tween)))
            {
                tween.Advance(dt);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            tween.loops = loops;
            tween.loopType = loopType;
            return tween;
        }

        public static T OnComplete<T>(this T tween, Action action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(target, () => target.localScale, value => target.localScale = value, endValue, duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(target, () => target.localPosition, value => target.localPosition = value, endValue, duration);

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration) =>
            DOTween.To(target, () => target.fieldOfView, value => target.fieldOfView = value, endValue, duration);

        /// <summary>Jumps each tween on the target to its end, running OnComplete.</summary>
        public static void DOComplete(this Component target)
        {
            foreach (Tween tween in DOTween.tweens.Where(tween => tween.target == (object)target).ToArray())
            {
                tween.Finish();
            }
        }

        public static void DOKill(this Component target) => DOTween.tweens.RemoveAll(tween => tween.target == (object)target);
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.To(target, () => target.alpha, value => target.alpha = value, endValue, duration);
    }
}
