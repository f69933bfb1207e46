// Replacement of DOTween (outside code): the shortcut extensions on engine objects (DOMove, DOScale, DOFade, DOKill, punches...).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// Each shortcut tweens one property of its target object; DOKill / DOTween.Kill find the tween by
    /// that object. Other components of a Vector3 or Color (e.g. y and z in DOMoveX, r g b in DOFade)
    /// are read live, so other tweens or scripts may change them meanwhile.
    public static class ShortcutExtensions
    {
        // ---- Transform ----

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Tweens.Vec3(target, () => target.position, v => target.position = v, endValue, duration, snapping);

        public static Tween DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => Tweens.Float(target, () => target.position.x,
                x => { Vector3 v = target.position; v.x = x; target.position = v; }, endValue, duration, snapping);

        public static Tween DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Tweens.Float(target, () => target.position.y,
                y => { Vector3 v = target.position; v.y = y; target.position = v; }, endValue, duration, snapping);

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => Tweens.Vec3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Tweens.Float(target, () => target.localPosition.y,
                y => { Vector3 v = target.localPosition; v.y = y; target.localPosition = v; }, endValue, duration, snapping);

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
            => Tweens.Vec3(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tween DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tween DOScaleX(this Transform target, float endValue, float duration)
            => Tweens.Float(target, () => target.localScale.x,
                x => { Vector3 v = target.localScale; v.x = x; target.localScale = v; }, endValue, duration);

        public static Tween DOScaleY(this Transform target, float endValue, float duration)
            => Tweens.Float(target, () => target.localScale.y,
                y => { Vector3 v = target.localScale; v.y = y; target.localScale = v; }, endValue, duration);

        /// Rotates to the world euler angles endValue. Fast: each axis takes the shortest way (at most 180°).
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => new Tween(target, duration, () =>
            {
                Vector3 a = target.eulerAngles;
                Vector3 d = new Vector3(Shortest(endValue.x - a.x), Shortest(endValue.y - a.y), Shortest(endValue.z - a.z));
                Quaternion end = Quaternion.Euler(endValue);
                return p => target.rotation = p == 1f ? end
                    : Quaternion.Euler(a.x + d.x * p, a.y + d.y * p, a.z + d.z * p);
            });

        /// An angle difference brought into [-180, 180].
        static float Shortest(float delta)
        {
            delta %= 360f;
            if (delta > 180f) delta -= 360f;
            else if (delta < -180f) delta += 360f;
            return delta;
        }

        /// Punches the local scale toward localScale + punch and back, oscillating and ending exactly at the start.
        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
            => Punch(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity);

        /// Punches the local rotation by the euler angles punch and back, ending exactly at the start rotation.
        public static Tween DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
            => new Tween(target, duration, () =>
            {
                Quaternion start = target.localRotation;
                Vector3 a = target.localEulerAngles;
                return p => target.localRotation = p == 1f ? start
                    : Quaternion.Euler(Add(a, punch, PunchShape(p, duration, vibrato, elasticity)));
            }).SetEase(Ease.Linear);

        static Tween Punch(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration,
            int vibrato, float elasticity)
            => new Tween(target, duration, () =>
            {
                Vector3 a = get();
                return p => set(p == 1f ? a : Add(a, punch, PunchShape(p, duration, vibrato, elasticity)));
            }).SetEase(Ease.Linear);

        static Vector3 Add(Vector3 a, Vector3 punch, float s)
            => new Vector3(a.x + punch.x * s, a.y + punch.y * s, a.z + punch.z * s);

        /// The punch's offset (in units of punch) at linear progress p: vibrato swings per second in all
        /// (at least two), i.e. half-waves out (+1) and back beyond the start (-elasticity), each smaller
        /// than the last, the final swing coming back to 0.
        static float PunchShape(float p, float duration, int vibrato, float elasticity)
        {
            int swings = Math.Max(2, (int)(vibrato * duration));
            int halfWaves = swings - 1;
            float x = p * halfWaves;
            int i = Math.Min((int)x, halfWaves - 1);           // which half-wave
            float size = (swings - i) / (float)swings;          // decays linearly
            float s = (float)Math.Sin(x * Math.PI) * size;      // positive on even half-waves
            return s < 0f ? s * Mathf.Clamp01(elasticity) : s;
        }

        public static Tween DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => Tweens.Vec2(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, snapping);

        // ---- Camera ----

        public static Tween DOOrthoSize(this Camera target, float endValue, float duration)
            => Tweens.Float(target, () => target.orthographicSize, v => target.orthographicSize = v, endValue, duration);

        /// Tweens the background colour.
        public static Tween DOColor(this Camera target, Color endValue, float duration)
            => Tweens.Colour(target, () => target.backgroundColor, c => target.backgroundColor = c, endValue, duration);

        // ---- Renderers and materials ----

        public static Tween DOColor(this SpriteRenderer target, Color endValue, float duration)
            => Tweens.Colour(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
            => Tweens.Alpha(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tween DOColor(this Material target, Color endValue, float duration)
            => Tweens.Colour(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tween DOFade(this Material target, float endValue, float duration)
            => Tweens.Alpha(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tween DOTime(this TrailRenderer target, float endValue, float duration)
            => Tweens.Float(target, () => target.time, v => target.time = v, endValue, duration);

        // ---- UI ----

        public static Tween DOColor(this Image target, Color endValue, float duration)
            => Tweens.Colour(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tween DOFade(this Image target, float endValue, float duration)
            => Tweens.Alpha(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tween DOFade(this Text target, float endValue, float duration)
            => Tweens.Alpha(target, () => target.color, c => target.color = c, endValue, duration);

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
            => Tweens.Float(target, () => target.alpha, v => target.alpha = v, endValue, duration);

        // ---- Killing ----

        /// Kills the tweens of this component (complete: jump them to their end and fire onComplete first).
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        public static int DOKill(this Material target, bool complete = false) => DOTween.Kill(target, complete);
    }
}
