// Stand-in for DOTween (not the library): a small own implementation written from the game's calls.
// Tweens are advanced by a hidden DontDestroyOnLoad object once per engine frame by Time.deltaTime
// (from the frame after they were made). A tween reads its start value when it starts, after its delay.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>
    /// Tweener.Make builds each tween from two closures: one captures the start value on startup,
    /// the other sets the lerped value for an eased fraction. Update carries any time left over
    /// after the delay into the first step. Position wraps once per finished loop, and for Yoyo the
    /// odd loops run in reverse. Finish applies the end value before it calls OnComplete. Tweens
    /// end through Kill, DOKill, a destroyed target or an exception thrown while updating, and the
    /// dispatcher drops inactive tweens after each pass.
    /// </summary>
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal readonly object Target;
        internal readonly int CreatedFrame;
        internal float Delay;
        internal Ease EaseType = Ease.OutQuad;
        internal int Loops = 1;
        internal LoopType LoopType = LoopType.Restart;
        internal TweenCallback OnCompleteCallback;

        private readonly float _duration;
        private bool _active = true;
        private bool _started;
        private float _delayElapsed;
        private float _position;
        private int _completedLoops;

        protected Tween(object target, float duration)
        {
            Target = target;
            _duration = duration;
            CreatedFrame = Time.frameCount;
            DOTweenDispatcher.Instance.Add(this);
        }

        // Reads the start value.
        protected abstract void Startup();

        // Sets the value for an eased fraction.
        protected abstract void Apply(float easedFraction);

        public bool IsActive()
        {
            return _active;
        }

        // With complete, jumps to the end value and calls OnComplete first.
        public void Kill(bool complete = false)
        {
            if (!_active)
            {
                return;
            }
            if (complete)
            {
                Finish();
            }
            _active = false;
        }

        internal void Quit()
        {
            _active = false;
        }

        internal void Update(float deltaTime)
        {
            if (!_active)
            {
                return;
            }
            if (!_started)
            {
                _delayElapsed += deltaTime;
                if (_delayElapsed < Delay)
                {
                    return;
                }
                deltaTime = _delayElapsed - Delay;
                _started = true;
                Startup();
            }
            _position += deltaTime;
            while (_position >= _duration)
            {
                if (Loops >= 0 && _completedLoops + 1 >= Math.Max(Loops, 1))
                {
                    Finish();
                    return;
                }
                _completedLoops++;
                if (_duration <= 0)
                {
                    _position = 0;
                    break;
                }
                _position -= _duration;
            }
            ApplyAt(_duration > 0 ? _position / _duration : 1f);
        }

        private void Finish()
        {
            if (!_started)
            {
                _started = true;
                Startup();
            }
            if (Loops >= 0)
            {
                _completedLoops = Math.Max(Loops, 1) - 1;
            }
            ApplyAt(1f);
            _active = false;
            if (OnCompleteCallback != null)
            {
                OnCompleteCallback();
            }
        }

        private void ApplyAt(float fraction)
        {
            if (LoopType == LoopType.Yoyo && _completedLoops % 2 == 1)
            {
                fraction = 1f - fraction;
            }
            Apply(EaseCurves.Evaluate(EaseType, fraction));
        }
    }

    // A tween of one value from its start (read when the tween starts) to an end value.
    public sealed class Tweener : Tween
    {
        private readonly Action _startup;
        private readonly Action<float> _apply;

        private Tweener(object target, float duration, Action startup, Action<float> apply) : base(target, duration)
        {
            _startup = startup;
            _apply = apply;
        }

        protected override void Startup()
        {
            _startup();
        }

        protected override void Apply(float easedFraction)
        {
            _apply(easedFraction);
        }

        internal static Tweener Make<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            var start = default(T);
            return new Tweener(target, duration, () => start = getter(), t => setter(lerp(start, endValue, t)));
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Tweener.Make(null, () => getter(), x => setter(x), endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * (double)t));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.EaseType = ease;
            return tween;
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.Delay = delay;
            return tween;
        }

        // loops -1: for ever.
        public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween
        {
            tween.Loops = loops;
            tween.LoopType = loopType;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.OnCompleteCallback = action;
            return tween;
        }
    }

    internal sealed class DOTweenDispatcher : MonoBehaviour
    {
        private static DOTweenDispatcher _instance;
        private readonly List<Tween> _tweens = new List<Tween>();

        public static DOTweenDispatcher Instance
        {
            get
            {
                if (_instance == null)
                {
                    var go = new GameObject("[DOTween]");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<DOTweenDispatcher>();
                }
                return _instance;
            }
        }

        public void Add(Tween tween)
        {
            _tweens.Add(tween);
        }

        public int Kill(object target, bool complete)
        {
            var count = 0;
            foreach (var tween in _tweens.ToArray())
            {
                if (tween.IsActive() && ReferenceEquals(tween.Target, target))
                {
                    tween.Kill(complete);
                    count++;
                }
            }
            _tweens.RemoveAll(x => !x.IsActive());
            return count;
        }

        private void Update()
        {
            foreach (var tween in _tweens.ToArray())
            {
                if (!tween.IsActive() || tween.CreatedFrame == Time.frameCount)
                {
                    continue;
                }
                // A destroyed target ends its tweens quietly.
                var unityTarget = tween.Target as UnityEngine.Object;
                if (!ReferenceEquals(unityTarget, null) && unityTarget == null)
                {
                    tween.Quit();
                    continue;
                }
                try
                {
                    tween.Update(Time.deltaTime);
                }
                catch (Exception ex)
                {
                    tween.Quit();
                    Debug.LogException(ex);
                }
            }
            _tweens.RemoveAll(x => !x.IsActive());
        }
    }
}
