// Stand-in for UniRx (not the library): a small own implementation written from the game's calls.
// Component triggers: a GameObject's Update as an observable (completes when it is destroyed), and the
// trigger behind AddTo(gameObject) that disposes on OnDestroy.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx.Triggers
{
    public class ObservableUpdateTrigger : MonoBehaviour
    {
        private Subject<Unit> _update;

        private void Update()
        {
            if (_update != null)
            {
                _update.OnNext(Unit.Default);
            }
        }

        private void OnDestroy()
        {
            if (_update != null)
            {
                _update.OnCompleted();
            }
        }

        public IObservable<Unit> UpdateAsObservable()
        {
            return _update ?? (_update = new Subject<Unit>());
        }
    }

    public class ObservableDestroyTrigger : MonoBehaviour
    {
        private bool _disposedAll;
        private readonly List<IDisposable> _disposeOnDestroy = new List<IDisposable>();

        private void OnDestroy()
        {
            if (_disposedAll)
            {
                return;
            }
            _disposedAll = true;
            foreach (var disposable in _disposeOnDestroy)
            {
                disposable.Dispose();
            }
            _disposeOnDestroy.Clear();
        }

        public void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (_disposedAll)
            {
                disposable.Dispose();
                return;
            }
            _disposeOnDestroy.Add(disposable);
        }
    }

    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> UpdateAsObservable(this Component component)
        {
            return GetOrAdd<ObservableUpdateTrigger>(component.gameObject).UpdateAsObservable();
        }

        private static T GetOrAdd<T>(GameObject gameObject) where T : Component
        {
            var trigger = gameObject.GetComponent<T>();
            return trigger != null ? trigger : gameObject.AddComponent<T>();
        }
    }
}
