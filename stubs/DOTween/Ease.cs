// Stand-in for DOTween (not the library): a small own implementation written from the game's calls.
// Ease types and the standard Penner easing equations (t from 0 to 1; Back and Elastic overshoot).
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    internal static class EaseCurves
    {
        private const double BackOvershoot = 1.70158;

        public static float Evaluate(Ease ease, float time)
        {
            double t = time;
            switch (ease)
            {
                case Ease.Linear: return time;
                case Ease.InSine: return (float)(1 - Math.Cos(t * Math.PI / 2));
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
                case Ease.InQuad: return In(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return t <= 0 ? 0f : (float)Math.Pow(2, 10 * t - 10);
                case Ease.OutExpo: return t >= 1 ? 1f : (float)(1 - Math.Pow(2, -10 * t));
                case Ease.InOutExpo:
                    if (t <= 0 || t >= 1)
                    {
                        return time <= 0 ? 0f : 1f;
                    }
                    return (float)(t < 0.5 ? Math.Pow(2, 20 * t - 10) / 2 : (2 - Math.Pow(2, -20 * t + 10)) / 2);
                case Ease.InCirc: return (float)(1 - Math.Sqrt(Math.Max(0, 1 - t * t)));
                case Ease.OutCirc: return (float)Math.Sqrt(Math.Max(0, 1 - (t - 1) * (t - 1)));
                case Ease.InOutCirc:
                    return (float)(t < 0.5
                        ? (1 - Math.Sqrt(Math.Max(0, 1 - 4 * t * t))) / 2
                        : (Math.Sqrt(Math.Max(0, 1 - (2 - 2 * t) * (2 - 2 * t))) + 1) / 2);
                case Ease.InElastic:
                    if (t <= 0 || t >= 1)
                    {
                        return time <= 0 ? 0f : 1f;
                    }
                    return (float)(-Math.Pow(2, 10 * t - 10) * Math.Sin((10 * t - 10.75) * (2 * Math.PI / 3)));
                case Ease.OutElastic:
                    if (t <= 0 || t >= 1)
                    {
                        return time <= 0 ? 0f : 1f;
                    }
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((10 * t - 0.75) * (2 * Math.PI / 3)) + 1);
                case Ease.InOutElastic:
                    if (t <= 0 || t >= 1)
                    {
                        return time <= 0 ? 0f : 1f;
                    }
                    var c5 = 2 * Math.PI / 4.5;
                    return (float)(t < 0.5
                        ? -(Math.Pow(2, 20 * t - 10) * Math.Sin((20 * t - 11.125) * c5)) / 2
                        : Math.Pow(2, -20 * t + 10) * Math.Sin((20 * t - 11.125) * c5) / 2 + 1);
                case Ease.InBack:
                    return (float)((BackOvershoot + 1) * t * t * t - BackOvershoot * t * t);
                case Ease.OutBack:
                    return (float)(1 + (BackOvershoot + 1) * Math.Pow(t - 1, 3) + BackOvershoot * Math.Pow(t - 1, 2));
                case Ease.InOutBack:
                    var c2 = BackOvershoot * 1.525;
                    return (float)(t < 0.5
                        ? Math.Pow(2 * t, 2) * ((c2 + 1) * 2 * t - c2) / 2
                        : (Math.Pow(2 * t - 2, 2) * ((c2 + 1) * (2 * t - 2) + c2) + 2) / 2);
                case Ease.InBounce: return (float)(1 - OutBounce(1 - t));
                case Ease.OutBounce: return (float)OutBounce(t);
                case Ease.InOutBounce:
                    return (float)(t < 0.5 ? (1 - OutBounce(1 - 2 * t)) / 2 : (1 + OutBounce(2 * t - 1)) / 2);
                default: // OutQuad, and Unset (DOTween's default ease)
                    return Out(t, 2);
            }
        }

        private static float In(double t, int power)
        {
            return (float)Math.Pow(t, power);
        }

        private static float Out(double t, int power)
        {
            return (float)(1 - Math.Pow(1 - t, power));
        }

        private static float InOut(double t, int power)
        {
            return (float)(t < 0.5 ? Math.Pow(2, power - 1) * Math.Pow(t, power) : 1 - Math.Pow(-2 * t + 2, power) / 2);
        }

        private static double OutBounce(double t)
        {
            const double n1 = 7.5625;
            const double d1 = 2.75;
            if (t < 1 / d1)
            {
                return n1 * t * t;
            }
            if (t < 2 / d1)
            {
                t -= 1.5 / d1;
                return n1 * t * t + 0.75;
            }
            if (t < 2.5 / d1)
            {
                t -= 2.25 / d1;
                return n1 * t * t + 0.9375;
            }
            t -= 2.625 / d1;
            return n1 * t * t + 0.984375;
        }
    }
}
