// Stand-in for UniRx (not the library): a small own implementation written from the game's calls.
// Component triggers: a GameObject's Update as an observable (completes when it is destroyed).
using System;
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
