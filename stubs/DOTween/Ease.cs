// Stand-in for DOTween (not the library): a small own implementation written from the game's calls.
// The ease types the game uses and their easing equations (t from 0 to 1; Back overshoots).
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InQuad,
        OutQuad,
        InBack,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    internal static class EaseCurves
    {
        private const double BackOvershoot = 1.70158;

        public static float Evaluate(Ease ease, float time)
        {
            double t = time;
            switch (ease)
            {
                case Ease.Linear:
                    return time;
                case Ease.InQuad:
                    return (float)(t * t);
                case Ease.InBack:
                    return (float)((BackOvershoot + 1) * t * t * t - BackOvershoot * t * t);
                case Ease.OutBack:
                    return (float)(1 + (BackOvershoot + 1) * Math.Pow(t - 1, 3) + BackOvershoot * Math.Pow(t - 1, 2));
                default: // OutQuad, and Unset (DOTween's default ease)
                    return (float)(1 - (1 - t) * (1 - t));
            }
        }
    }
}
