// Stand-in for UniRx (not the library): a small own implementation written from the game's calls.
// The hidden DontDestroyOnLoad object whose coroutines drive every frame- and time-based source,
// so they run on the engine's frames and game time. Re-created on next use if it was destroyed.
using System;
using System.Collections;
using UnityEngine;

namespace UniRx
{
    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        private static MainThreadDispatcher _instance;

        internal static MainThreadDispatcher Instance
        {
            get
            {
                if (_instance == null)
                {
                    var go = new GameObject("MainThreadDispatcher");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<MainThreadDispatcher>();
                }
                return _instance;
            }
        }

        // Starts the routine on the dispatcher (its first step runs at once, as StartCoroutine does);
        // disposing the result stops it.
        internal static IDisposable Run(Func<CoroutineSubscription, IEnumerator> routine)
        {
            var dispatcher = Instance;
            var subscription = new CoroutineSubscription(dispatcher);
            var coroutine = dispatcher.StartCoroutine(routine(subscription));
            if (subscription.IsDisposed)
            {
                if (coroutine != null && dispatcher != null)
                {
                    dispatcher.StopCoroutine(coroutine);
                }
            }
            else
            {
                subscription.Coroutine = coroutine;
            }
            return subscription;
        }

        // Calls onFrame once every frame from the next one on, until it returns false or is disposed.
        internal static IDisposable EveryFrame(Func<bool> onFrame)
        {
            return Run(subscription => FrameLoop(subscription, onFrame));
        }

        private static IEnumerator FrameLoop(CoroutineSubscription subscription, Func<bool> onFrame)
        {
            while (true)
            {
                yield return null;
                if (subscription.IsDisposed || !onFrame())
                {
                    subscription.IsDisposed = true;
                    yield break;
                }
            }
        }
    }

    internal class CoroutineSubscription : IDisposable
    {
        private readonly MainThreadDispatcher _owner;
        public Coroutine Coroutine;
        public bool IsDisposed;

        public CoroutineSubscription(MainThreadDispatcher owner)
        {
            _owner = owner;
        }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            IsDisposed = true;
            if (Coroutine != null && _owner != null)
            {
                _owner.StopCoroutine(Coroutine);
            }
            Coroutine = null;
        }
    }
}
