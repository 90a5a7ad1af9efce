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
    public enum Ease { Unset, Linear, OutSine, InOutSine, InQuad, OutQuad, OutCubic, InQuart, OutQuart, InQuint,
        InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InElastic, OutElastic, InBack, OutBack, InOutBounce, Flash }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum ScrambleMode { None, All }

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
            foreach (var t in active.ToList()) t.KillTween(complete);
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

        internal void KillTween(bool complete)
        {
            if (killed) return;
            if (complete) Goto(delay + duration * Math.Max(loops, 1));
            killed = true;
        }
        internal void Restart(bool includeDelay, float changeDelayTo)
        {
            if (killed) return;
            if (changeDelayTo >= 0) delay = changeDelayTo;
            elapsed = includeDelay ? 0 : delay; playing = true;
            ResetState();
            Goto(0);
        }
        internal void Rewind()
        {
            elapsed = 0;
            ResetState();
            Goto(delay);
            playing = false;
        }
    }

    public class Tweener : Tween
    {
        readonly Func<object> getter;
        readonly Action<object, object, float> apply;
        internal Func<object, object, float> distance;
        internal object start, end;
        internal bool speedBased;

        internal Tweener(UnityEngine.Object target, float duration, Func<object> getter, object end, Action<object, object, float> apply)
        {
            this.target = target; hasTarget = target != null;
            this.duration = duration; this.getter = getter; this.end = end; this.apply = apply;
        }

        protected override void Begin()
        {
            start = getter();
            // Speed-based: the duration given is units per second.
            if (speedBased && distance != null && duration > 0) { duration = distance(start, end) / duration; speedBased = false; }
        }
        internal override void Apply(float progress, bool done) => apply(start, end, EaseValue(ease, done ? 1 : progress));

        /// <summary>
        /// Unlike DOTween, which rewinds a tween when its end value changes, this stub keeps the
        /// elapsed time, so a running tween carries on from its current progress toward the new
        /// end.
        /// </summary>
        public Tweener ChangeEndValue(object newEnd, bool snapStartValue)
        {
            end = newEnd;
            // A tween not started yet starts here (a speed-based one gets its duration from the new end).
            if (snapStartValue && started) start = getter();
            else if (snapStartValue) { started = true; Begin(); }
            return this;
        }

        internal static float EaseValue(Ease e, float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1, p = Mathf.PI;
            switch (e)
            {
                // Flash is eased linearly in this stub, whereas DOTween's Flash makes the value
                // flash back and forth along the way.
                case Ease.Linear: case Ease.Flash: return t;
                case Ease.OutSine: return Mathf.Sin(t * p / 2);
                case Ease.InOutSine: return -(Mathf.Cos(p * t) - 1) / 2;
                case Ease.InQuad: return t * t;
                case Ease.OutCubic: return 1 - Mathf.Pow(1 - t, 3);
                case Ease.InQuart: return Mathf.Pow(t, 4);
                case Ease.OutQuart: return 1 - Mathf.Pow(1 - t, 4);
                case Ease.InQuint: return Mathf.Pow(t, 5);
                case Ease.InExpo: return t == 0 ? 0 : Mathf.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t == 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
                case Ease.InOutExpo: return t == 0 || t == 1 ? t : t < 0.5f ? Mathf.Pow(2, 20 * t - 10) / 2 : (2 - Mathf.Pow(2, -20 * t + 10)) / 2;
                case Ease.InCirc: return 1 - Mathf.Sqrt(1 - t * t);
                case Ease.OutCirc: return Mathf.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: return 1 + c3 * Mathf.Pow(t - 1, 3) + c1 * Mathf.Pow(t - 1, 2);
                case Ease.InElastic: return t == 0 || t == 1 ? t : -Mathf.Pow(2, 10 * t - 10) * Mathf.Sin((t * 10 - 10.75f) * 2 * p / 3);
                case Ease.OutElastic: return t == 0 || t == 1 ? t : Mathf.Pow(2, -10 * t) * Mathf.Sin((t * 10 - 0.75f) * 2 * p / 3) + 1;
                case Ease.InOutBounce: return t < 0.5f ? (1 - Bounce(1 - 2 * t)) / 2 : (1 + Bounce(2 * t - 1)) / 2;
                default: return 1 - (1 - t) * (1 - t); // OutQuad, DOTween's default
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

        internal Sequence() { ease = Ease.Linear; }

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
            float now = Tweener.EaseValue(ease, progress) * duration;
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
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
        {
            if (t is Tweener tw) tw.speedBased = isSpeedBased;
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        // As in DOTween, these are extensions: a null tween (one never made) is let be.
        public static void Kill(this Tween t, bool complete = false) => t?.KillTween(complete);
        public static void Pause(this Tween t) { if (t != null) t.playing = false; }
        public static void Play(this Tween t) { if (t != null && !t.killed) t.playing = true; }
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1) => t?.Restart(includeDelay, changeDelayTo);
        /// <summary>
        /// includeDelay is ignored in this stub: the delay is always rewound too, which DOTween
        /// does only when it is true.
        /// </summary>
        public static void Rewind(this Tween t, bool includeDelay = true) => t?.Rewind();

        /// <summary>For a Unity coroutine: waits until the tween is complete or killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween t) => new WaitUntilDone(t);

        class WaitUntilDone : YieldInstruction
        {
            readonly Tween tween;
            public WaitUntilDone(Tween tween) { this.tween = tween; }
            protected internal override bool KeepWaiting => !tween.killed && !tween.completed;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// A shortcut that passes no distance ignores SetSpeedBased in this stub (DOScaleX/Y,
        /// DOAnchorPosX/Y, DOColor, DOText and the rotations), keeping the number as seconds,
        /// whereas DOTween reads it as units per second.
        /// </summary>
        static Tweener To<TV>(UnityEngine.Object target, Func<TV> get, Action<TV> set, TV end, float duration, Func<TV, TV, float, TV> lerp,
            Func<TV, TV, float> distance = null) =>
            new Tweener(target, duration, () => get(), end, (s, e, k) => set(lerp((TV)s, (TV)e, k)))
            { distance = distance == null ? null : (s, e) => distance((TV)s, (TV)e) };

        static float Lerp(float a, float b, float k) => a + (b - a) * k;
        static Vector3 Lerp(Vector3 a, Vector3 b, float k) => a + (b - a) * k;
        static Vector4 Lerp(Vector4 a, Vector4 b, float k) =>
            new Vector4(Lerp(a.x, b.x, k), Lerp(a.y, b.y, k), Lerp(a.z, b.z, k), Lerp(a.w, b.w, k));
        static Color Lerp(Color a, Color b, float k) => (Color)Lerp((Vector4)a, (Vector4)b, k);
        static float Distance(Vector3 a, Vector3 b) => (b - a).magnitude;

        static Tweener Move(Transform t, Vector3 end, float duration, bool local, Func<Vector3, Vector3, Vector3> pick = null) =>
            To(t, () => local ? t.localPosition : t.position, v => { if (local) t.localPosition = v; else t.position = v; },
                end, duration, (a, b, k) => pick == null ? Lerp(a, b, k) : Lerp(a, pick(a, b), k), Distance);

        /// <summary>
        /// snapping is ignored in this stub, as in the other shortcuts that take it; in DOTween,
        /// true rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 end, float duration, bool snapping = false) => Move(t, end, duration, false);
        public static Tweener DOMoveX(this Transform t, float end, float duration) =>
            Move(t, new Vector3(end, 0, 0), duration, false, (a, b) => new Vector3(b.x, a.y, a.z));
        public static Tweener DOMoveY(this Transform t, float end, float duration) =>
            Move(t, new Vector3(0, end, 0), duration, false, (a, b) => new Vector3(a.x, b.y, a.z));
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration) => Move(t, end, duration, true);
        public static Tweener DOLocalMoveX(this Transform t, float end, float duration, bool snapping = false) =>
            Move(t, new Vector3(end, 0, 0), duration, true, (a, b) => new Vector3(b.x, a.y, a.z));
        public static Tweener DOLocalMoveY(this Transform t, float end, float duration, bool snapping = false) =>
            Move(t, new Vector3(0, end, 0), duration, true, (a, b) => new Vector3(a.x, b.y, a.z));
        /// <summary>
        /// The Rigidbody overloads set the transform directly in this stub, whereas DOTween moves
        /// the body through Rigidbody.MovePosition and MoveRotation.
        /// </summary>
        public static Tweener DOMove(this Rigidbody r, Vector3 end, float duration, bool snapping = false) => Move(r.transform, end, duration, false);

        public static Tweener DOScale(this Transform t, Vector3 end, float duration) =>
            To(t, () => t.localScale, v => t.localScale = v, end, duration, Lerp, Distance);
        public static Tweener DOScale(this Transform t, float end, float duration) => t.DOScale(Vector3.one * end, duration);
        public static Tweener DOScaleX(this Transform t, float end, float duration) =>
            To(t, () => t.localScale.x, v => t.localScale = new Vector3(v, t.localScale.y, t.localScale.z), end, duration, Lerp);
        public static Tweener DOScaleY(this Transform t, float end, float duration) =>
            To(t, () => t.localScale.y, v => t.localScale = new Vector3(t.localScale.x, v, t.localScale.z), end, duration, Lerp);

        /// <summary>
        /// FastBeyond360 takes the Fast path in this stub, so each angle turns at most 180 degrees
        /// the short way, whereas DOTween turns the full amount given, past 360.
        /// </summary>
        static Tweener Rotate(Transform t, Vector3 end, float duration, RotateMode mode, bool local)
        {
            Func<Quaternion> get = () => local ? t.localRotation : t.rotation;
            Action<Quaternion> set = q => { if (local) t.localRotation = q; else t.rotation = q; };
            // WorldAxisAdd is handled as LocalAxisAdd in this stub: the added turn is multiplied
            // on the right, around the object's own axes, whereas DOTween turns around the world
            // axes.
            if (mode == RotateMode.LocalAxisAdd || mode == RotateMode.WorldAxisAdd)
                return To(t, get, set, Quaternion.Euler(end), duration, (a, b, k) => a * Quaternion.Euler(end * k));
            // Fast: each angle turns the short way to its end value.
            return To(t, () => get().eulerAngles, v => set(Quaternion.Euler(v)), end, duration, (a, b, k) =>
                new Vector3(a.x + Delta(a.x, b.x) * k, a.y + Delta(a.y, b.y) * k, a.z + Delta(a.z, b.z) * k));
        }
        static float Delta(float from, float to) { float d = ((to - from) % 360 + 540) % 360 - 180; return d; }

        public static Tweener DORotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) => Rotate(t, end, duration, mode, false);
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) => Rotate(t, end, duration, mode, true);
        public static Tweener DORotate(this Rigidbody r, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) => Rotate(r.transform, end, duration, mode, false);

        /// <summary>Shakes around the start position, vibrato times a second, and ends on it.</summary>
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90,
            bool snapping = false, bool fadeOut = true)
        {
            // randomness is ignored in this stub: each axis gets its own random offset, reseeded
            // each vibrato step, whereas in DOTween it sets how far the shake's direction may
            // vary.
            return To(t, () => t.localPosition, v => t.localPosition = v, Vector3.zero, duration, (a, b, k) =>
            {
                if (k >= 1) return a;
                float f = fadeOut ? 1 - k : 1;
                int step = (int)(k * duration * vibrato);
                var r = new System.Random(step * 7919 + t.GetHashCode());
                Vector3 o = new Vector3((float)(r.NextDouble() * 2 - 1) * strength.x, (float)(r.NextDouble() * 2 - 1) * strength.y,
                    (float)(r.NextDouble() * 2 - 1) * strength.z);
                return a + o * f;
            });
        }

        public static Tweener DOAnchorPosX(this RectTransform t, float end, float duration) =>
            To(t, () => t.anchoredPosition.x, v => t.anchoredPosition = new Vector2(v, t.anchoredPosition.y), end, duration, Lerp);
        public static Tweener DOAnchorPosY(this RectTransform t, float end, float duration) =>
            To(t, () => t.anchoredPosition.y, v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v), end, duration, Lerp);

        public static Tweener DOColor(this Text target, Color end, float duration) =>
            To(target, () => target.color, v => target.color = v, end, duration, Lerp);
        public static Tweener DOColor(this Image target, Color end, float duration) =>
            To(target, () => target.color, v => target.color = v, end, duration, Lerp);
        public static Tweener DOColor(this SpriteRenderer target, Color end, float duration) =>
            To(target, () => target.color, v => target.color = v, end, duration, Lerp);
        public static Tweener DOColor(this Material target, Color end, float duration) =>
            To(target, () => target.color, v => target.color = v, end, duration, Lerp);
        public static Tweener DOVector(this Material target, Vector4 end, string property, float duration) =>
            To(target, () => target.GetVector(property), v => target.SetVector(property, v), end, duration, Lerp,
                (a, b) => Mathf.Sqrt((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y) + (b.z - a.z) * (b.z - a.z) + (b.w - a.w) * (b.w - a.w)));

        /// <summary>Kills the tweens of this target (not those inside a sequence); returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            var hit = DOTween.active.Where(t => !t.killed && t.sequence == null && ReferenceEquals(t.target, target)).ToList();
            foreach (var t in hit) t.KillTween(complete);
            return hit.Count;
        }

        /// <summary>Writes the text in, letter by letter; it ends on the target text.</summary>
        public static Tweener DOText(this Text target, string end, float duration, bool richTextEnabled = true,
            ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null) =>
            To(target, () => target.text, v => target.text = v, end, duration, (a, b, k) =>
                k >= 1 ? b : b.Substring(0, (int)(b.Length * k)) + (a.Length > (int)(b.Length * k) ? a.Substring((int)(b.Length * k)) : ""));
    }
}
