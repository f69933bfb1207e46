// Replacement of DOTween (outside code): the Ease enum (the eases src names, plus the default OutQuad) and their formulas.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc,
        InBack, OutBack,
        InOutElastic,
        OutBounce,
    }

    /// The ease curves: progress t in [0, 1] mapped to eased progress (0 at 0 and 1 at 1; Back and
    /// Elastic go beyond the range in between).
    internal static class Eases
    {
        internal const float DefaultOvershoot = 1.70158f;

        /// overshoot is the Back overshoot, or the Elastic amplitude (values below 1 count as 1).
        internal static float Evaluate(Ease ease, float t, float overshoot)
        {
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1f - Pow(1f - t, 2);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - Pow(2f - 2f * t, 2) / 2f;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - Pow(1f - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Pow(2f - 2f * t, 3) / 2f;
                case Ease.InQuart: return Pow(t, 4);
                case Ease.OutQuart: return 1f - Pow(1f - t, 4);
                case Ease.InOutQuart: return t < 0.5f ? 8f * Pow(t, 4) : 1f - Pow(2f - 2f * t, 4) / 2f;
                case Ease.InQuint: return Pow(t, 5);
                case Ease.OutQuint: return 1f - Pow(1f - t, 5);
                case Ease.InExpo: return (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2f : (2f - (float)Math.Pow(2, 10 - 20 * t)) / 2f;
                case Ease.InCirc: return 1f - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InBack: return t * t * ((overshoot + 1f) * t - overshoot);
                case Ease.OutBack: { float u = t - 1f; return u * u * ((overshoot + 1f) * u + overshoot) + 1f; }
                case Ease.InOutElastic: return InOutElastic(t, overshoot);
                case Ease.OutBounce: return OutBounce(t);
                default: return t;
            }
        }

        static float Pow(float x, int n) { float r = 1f; for (int i = 0; i < n; i++) r *= x; return r; }

        // Penner's elastic with period 0.45 of the duration and amplitude a (at least 1).
        static float InOutElastic(float t, float a)
        {
            const double period = 0.45;
            if (a < 1f) a = 1f;
            double shift = period / (2 * Math.PI) * Math.Asin(1 / a);
            double u = 2 * t - 1;                       // -1 .. 1, the middle at 0
            double wave = Math.Sin((u - shift) * 2 * Math.PI / period);
            if (u < 0) return (float)(-0.5 * a * Math.Pow(2, 10 * u) * wave);
            return (float)(0.5 * a * Math.Pow(2, -10 * u) * wave + 1);
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
