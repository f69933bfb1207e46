// Replacement of DOTween (outside code): the Tween object, its settings, DOTween.To/Kill and the getter/setter types.
using System;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode { Fast }

    /// One running tween. It reads its start value on its first update, eases from there to the end
    /// value over its duration and, once it ends, writes exactly the end value and then calls onComplete.
    public class Tween
    {
        /// Called once when the tween reaches its end (or is killed with complete = true).
        public TweenCallback onComplete;

        internal object target;                 // what DOKill / DOTween.Kill match; null for DOTween.To unless set
        internal readonly float duration;
        internal Ease ease = Ease.OutQuad;
        internal float overshoot = Eases.DefaultOvershoot;
        internal bool active = true;            // false once ended or killed

        readonly Func<Action<float>> startup;   // reads the start value, returns the writer
        Action<float> write;                    // writes the value at an eased progress (1 = exactly the end)
        double elapsed;                         // seconds run so far

        internal Tween(object target, float duration, Func<Action<float>> startup)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            TweenRunner.Add(this);
        }

        /// The target is a UnityEngine.Object that has been destroyed (Unity's overloaded ==).
        bool TargetGone => target is UnityEngine.Object o && o == null;

        internal void Advance(float dt)
        {
            if (!active) return;
            if (TargetGone) { active = false; return; }
            if (!Start()) return;
            elapsed += dt;
            // The same 1e-6 s tolerance as the engine's WaitForSeconds: a 1 s tween ends after 60 frames.
            if (elapsed >= duration - 1e-6) Finish();
            else Write(Eases.Evaluate(ease, (float)(elapsed / duration), overshoot));
        }

        /// Jumps to the end and fires onComplete (a tween that never ran reads its start first).
        internal void CompleteNow()
        {
            if (!active) return;
            if (TargetGone) { active = false; return; }
            if (Start()) Finish();
        }

        void Finish()
        {
            if (!Write(1f)) return;
            active = false;
            Call(onComplete);
        }

        bool Start()
        {
            if (write != null) return true;
            try { write = startup(); return true; }
            catch (Exception e) { Fail(e); return false; }
        }

        // A getter or setter that throws (e.g. on a destroyed object) stops the tween, as DOTween's safe mode does.
        bool Write(float progress)
        {
            try { write(progress); return true; }
            catch (Exception e) { Fail(e); return false; }
        }

        void Fail(Exception e)
        {
            active = false;
            Debug.LogWarning("DOTween: a tween's getter or setter failed, the tween was killed: " + e);
        }

        static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogWarning("DOTween: an error inside a tween callback was caught: " + e); }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// overshoot: the Back overshoot, or the Elastic amplitude.
        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            t.ease = ease;
            t.overshoot = overshoot;
            return t;
        }

        /// Ties the tween to an object, which DOTween.Kill then matches.
        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        /// Sets the callback run when the tween ends (replacing any earlier one).
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class DOTween
    {
        public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Tweens.Float(null, getter, setter, endValue, duration);

        public static Tween To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => Tweens.Vec3(null, getter, setter, endValue, duration);

        public static Tween To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => Tweens.Colour(null, getter, setter, endValue, duration);

        /// Kills the tweens whose target is this very object (DOTween.To tweens have none unless
        /// SetTarget gave one, so a value passed here, such as a boxed float, matches nothing). With
        /// complete they first jump to their end and fire onComplete. Returns how many were killed.
        public static int Kill(object targetOrId, bool complete = false)
            => targetOrId == null ? 0 : TweenRunner.Kill(t => ReferenceEquals(t.target, targetOrId), complete);
    }

    /// Builders of the basic tween kinds: float, Vector3, Vector2 and Color, from getter to end value.
    internal static class Tweens
    {
        internal static float Lerp(float a, float b, float p) => a + (b - a) * p;

        static float Snap(float v, bool snapping) => snapping ? (float)Math.Round(v) : v;

        internal static Tween Float(object target, DOGetter<float> get, DOSetter<float> set, float end, float duration,
            bool snapping = false)
            => new Tween(target, duration, () =>
            {
                float a = get();
                return p => set(p == 1f ? end : Snap(Lerp(a, end, p), snapping));
            });

        internal static Tween Vec3(object target, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end,
            float duration, bool snapping = false)
            => new Tween(target, duration, () =>
            {
                Vector3 a = get();
                return p => set(p == 1f ? end : new Vector3(Snap(Lerp(a.x, end.x, p), snapping),
                    Snap(Lerp(a.y, end.y, p), snapping), Snap(Lerp(a.z, end.z, p), snapping)));
            });

        internal static Tween Vec2(object target, DOGetter<Vector2> get, DOSetter<Vector2> set, Vector2 end,
            float duration, bool snapping = false)
            => new Tween(target, duration, () =>
            {
                Vector2 a = get();
                return p => set(p == 1f ? end : new Vector2(Snap(Lerp(a.x, end.x, p), snapping),
                    Snap(Lerp(a.y, end.y, p), snapping)));
            });

        /// Tweens only the alpha of a colour, reading the other channels live.
        internal static Tween Alpha(object target, DOGetter<Color> get, DOSetter<Color> set, float end, float duration)
            => Float(target, () => get().a, a => { Color c = get(); c.a = a; set(c); }, end, duration);

        internal static Tween Colour(object target, DOGetter<Color> get, DOSetter<Color> set, Color end, float duration)
            => new Tween(target, duration, () =>
            {
                Color a = get();
                return p => set(p == 1f ? end : new Color(Lerp(a.r, end.r, p), Lerp(a.g, end.g, p),
                    Lerp(a.b, end.b, p), Lerp(a.a, end.a, p)));
            });
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T newValue);
}
