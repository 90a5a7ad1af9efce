// Replacement for DOTween (DG.Tweening): tweens advance each frame with the game's time and set
// their target's value through the ease; a tween whose target is destroyed is killed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce, Flash }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        static DOTween()
        {
            Engine.AfterUpdate += Update;
            Engine.OnReset += () => active.Clear();
        }

        static void Update()
        {
            foreach (var t in active.ToList())
                if (!t.killed && t.sequence == null) t.Advance(Time.deltaTime);
            active.RemoveAll(t => t.killed);
        }

        internal static void Add(Tween t) => active.Add(t);

        public static int KillAll(bool complete = false)
        {
            int n = active.Count(t => !t.killed);
            foreach (var t in active.ToList()) t.Kill(complete);
            return n;
        }

        public static Sequence Sequence() => new Sequence();
    }

    public abstract class Tween
    {
        internal Sequence sequence;
        internal bool killed, playing = true, started, completed, autoKill = true;
        internal float elapsed, delay;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal bool hasTarget;
        public float Duration() => duration;
        internal float duration;

        protected Tween() { DOTween.Add(this); }

        internal void Advance(float dt)
        {
            if (killed || !playing) return;
            if (hasTarget && target == null) { killed = true; return; }
            elapsed += dt;
            Goto(elapsed);
        }

        /// <summary>Sets the tween to the given time since it began (delay included).</summary>
        internal void Goto(float time)
        {
            float t = time - delay;
            if (t < 0 || completed) return;
            if (!started) { started = true; Begin(); }
            int n = loops == 0 ? 1 : loops;
            bool done = n > 0 && t >= duration * n;
            float local = duration <= 0 || done ? duration : t % duration;
            Apply(duration <= 0 ? 1 : local / duration, done);
            if (!done) return;
            completed = true;
            playing = false;
            onComplete?.Invoke();
            if (autoKill && sequence == null) killed = true;
        }

        internal virtual void ResetState() { completed = false; }
        protected virtual void Begin() { }
        internal abstract void Apply(float progress, bool done);

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete) Goto(delay + duration * Math.Max(loops, 1));
            killed = true;
        }
        public void Pause() => playing = false;
        public void Play() { if (!killed) playing = true; }
        public void Restart()
        {
            if (killed) return;
            elapsed = 0; playing = true;
            ResetState();
            Goto(0);
        }
        public void Rewind()
        {
            elapsed = 0;
            ResetState();
            Goto(delay);
            playing = false;
        }
        public bool IsActive() => !killed;
        public bool IsPlaying() => !killed && playing;
    }

    public class Tweener : Tween
    {
        readonly Func<object> getter;
        readonly Action<object, object, float> apply;
        internal object start, end;

        internal Tweener(UnityEngine.Object target, float duration, Func<object> getter, object end, Action<object, object, float> apply)
        {
            this.target = target; hasTarget = target != null;
            this.duration = duration; this.getter = getter; this.end = end; this.apply = apply;
        }

        protected override void Begin() { start = getter(); }
        internal override void Apply(float progress, bool done) =>
            apply(start, end, done ? EaseValue(ease, 1) : EaseValue(ease, progress));

        public Tweener ChangeEndValue(object newEnd, bool snapStartValue)
        {
            end = newEnd;
            if (snapStartValue) { start = getter(); elapsed = Math.Min(elapsed, delay); started = true; }
            return this;
        }

        internal static float EaseValue(Ease e, float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1, p = Mathf.PI;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - Mathf.Cos(t * p / 2);
                case Ease.OutSine: return Mathf.Sin(t * p / 2);
                case Ease.InOutSine: return -(Mathf.Cos(p * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.Unset:
                case Ease.OutQuad: return 1 - (1 - t) * (1 - t);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - Mathf.Pow(-2 * t + 2, 2) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - Mathf.Pow(1 - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 1 - Mathf.Pow(-2 * t + 2, 3) / 2;
                case Ease.InQuart: return Mathf.Pow(t, 4);
                case Ease.OutQuart: return 1 - Mathf.Pow(1 - t, 4);
                case Ease.InOutQuart: return t < 0.5f ? 8 * Mathf.Pow(t, 4) : 1 - Mathf.Pow(-2 * t + 2, 4) / 2;
                case Ease.InQuint: return Mathf.Pow(t, 5);
                case Ease.OutQuint: return 1 - Mathf.Pow(1 - t, 5);
                case Ease.InOutQuint: return t < 0.5f ? 16 * Mathf.Pow(t, 5) : 1 - Mathf.Pow(-2 * t + 2, 5) / 2;
                case Ease.InExpo: return t == 0 ? 0 : Mathf.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t == 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
                case Ease.InOutExpo: return t == 0 || t == 1 ? t : t < 0.5f ? Mathf.Pow(2, 20 * t - 10) / 2 : (2 - Mathf.Pow(2, -20 * t + 10)) / 2;
                case Ease.InCirc: return 1 - Mathf.Sqrt(1 - t * t);
                case Ease.OutCirc: return Mathf.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc: return t < 0.5f ? (1 - Mathf.Sqrt(1 - 4 * t * t)) / 2 : (Mathf.Sqrt(1 - Mathf.Pow(-2 * t + 2, 2)) + 1) / 2;
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1 + c3 * Mathf.Pow(t - 1, 3) + c1 * Mathf.Pow(t - 1, 2);
                case Ease.InOutBack:
                    float c2 = c1 * 1.525f;
                    return t < 0.5f ? Mathf.Pow(2 * t, 2) * ((c2 + 1) * 2 * t - c2) / 2
                        : (Mathf.Pow(2 * t - 2, 2) * ((c2 + 1) * (t * 2 - 2) + c2) + 2) / 2;
                case Ease.InElastic: return t == 0 || t == 1 ? t : -Mathf.Pow(2, 10 * t - 10) * Mathf.Sin((t * 10 - 10.75f) * 2 * p / 3);
                case Ease.OutElastic: return t == 0 || t == 1 ? t : Mathf.Pow(2, -10 * t) * Mathf.Sin((t * 10 - 0.75f) * 2 * p / 3) + 1;
                case Ease.InOutElastic:
                    return t == 0 || t == 1 ? t : t < 0.5f ? -(Mathf.Pow(2, 20 * t - 10) * Mathf.Sin((20 * t - 11.125f) * 2 * p / 4.5f)) / 2
                        : Mathf.Pow(2, -20 * t + 10) * Mathf.Sin((20 * t - 11.125f) * 2 * p / 4.5f) / 2 + 1;
                case Ease.OutBounce: return Bounce(t);
                case Ease.InBounce: return 1 - Bounce(1 - t);
                case Ease.InOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2;
                case Ease.Flash: return t;
                default: return t;
            }
        }

        static float Bounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5 / d) return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween, TweenCallback call)> items = new List<(float, Tween, TweenCallback)>();
        float lastAppend;
        float position = -1e-6f;

        internal Sequence() { }

        Sequence Place(float at, Tween t, TweenCallback call)
        {
            if (t != null) { t.sequence = this; t.playing = true; }
            items.Add((at, t, call));
            duration = Math.Max(duration, at + (t == null ? 0 : t.delay + t.duration * Math.Max(t.loops, 1)));
            return this;
        }

        public Sequence Append(Tween t) { lastAppend = duration; return Place(duration, t, null); }
        public Sequence Join(Tween t) => Place(lastAppend, t, null);
        public Sequence Insert(float at, Tween t) => Place(at, t, null);
        public Sequence AppendInterval(float interval) { lastAppend = duration; duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback call) { lastAppend = duration; return Place(duration, null, call); }
        public Sequence InsertCallback(float at, TweenCallback call) => Place(at, null, call);

        internal override void Apply(float progress, bool done)
        {
            float now = progress * duration;
            if (now < position) ResetState();
            foreach (var i in items.ToList())
            {
                if (i.tween != null) { if (now >= i.at) i.tween.Goto(now - i.at); }
                else if (i.at > position && i.at <= now) i.call();
            }
            position = now;
        }

        internal override void ResetState()
        {
            base.ResetState();
            position = -1e-6f;
            foreach (var i in items) i.tween?.ResetState();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill) where T : Tween { t.autoKill = autoKill; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static Tweener To<TV>(UnityEngine.Object target, Func<TV> get, Action<TV> set, TV end, float duration, Func<TV, TV, float, TV> lerp) =>
            new Tweener(target, duration, () => get(), end, (s, e, k) => set(lerp((TV)s, (TV)e, k)));

        internal static Color Lerp(Color a, Color b, float k) =>
            new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k);

        public static Tweener DOColor(this Text target, Color end, float duration) =>
            To(target, () => target.color, v => target.color = v, end, duration, Lerp);
    }
}
