using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ObvoTra.Kernel
{
    /// <summary>
    /// Base of the framework's components: registers once (from Awake, or earlier through
    /// CheckRegister) and talks to the rest of the game through the kernel's event hub.
    /// Subscriptions made through OnEvent end when the component is destroyed.
    /// </summary>
    public class FenraroComponent : MonoBehaviour
    {
        private bool _registered;
        private bool _destroyed;
        private List<IDisposable> _eventSubscriptions;

        protected virtual void Awake()
        {
            CheckRegister();
        }

        /// <summary>
        /// Runs Register the first time only; pools and animators call it before Awake may have run.
        /// </summary>
        public void CheckRegister()
        {
            if (_registered)
            {
                return;
            }

            _registered = true;
            Register();
        }

        protected virtual void Register()
        {
        }

        protected virtual IEnumerator Start()
        {
            yield break;
        }

        /// <summary>
        /// Every published event that is a T, from the moment of subscribing until the subscription
        /// is disposed or this component is destroyed.
        /// </summary>
        public IObservable<T> OnEvent<T>()
        {
            return new ComponentEventStream<T>(this);
        }

        public void Publish<T>(T data)
        {
            ObvoTraKernel.EventAggregator.Publish(data);
        }

        protected virtual void OnDestroy()
        {
            _destroyed = true;
            if (_eventSubscriptions == null)
            {
                return;
            }

            var subscriptions = _eventSubscriptions.ToArray();
            _eventSubscriptions.Clear();
            foreach (var subscription in subscriptions)
            {
                subscription.Dispose();
            }
        }

        private IDisposable Track(IDisposable inner)
        {
            if (_destroyed)
            {
                inner.Dispose();
                return inner;
            }

            if (_eventSubscriptions == null)
            {
                _eventSubscriptions = new List<IDisposable>();
            }

            var tracked = new TrackedSubscription(this, inner);
            _eventSubscriptions.Add(tracked);
            return tracked;
        }

        private void Untrack(IDisposable subscription)
        {
            if (_eventSubscriptions != null)
            {
                _eventSubscriptions.Remove(subscription);
            }
        }

        private class ComponentEventStream<T> : IObservable<T>
        {
            private readonly FenraroComponent _owner;

            public ComponentEventStream(FenraroComponent owner)
            {
                _owner = owner;
            }

            public IDisposable Subscribe(IObserver<T> observer)
            {
                // The hub is looked up at subscribe time, so a hub replaced later (tests) is used.
                var inner = ObvoTraKernel.EventAggregator.GetEvent<T>().Subscribe(observer);
                return _owner.Track(inner);
            }
        }

        private class TrackedSubscription : IDisposable
        {
            private FenraroComponent _owner;
            private IDisposable _inner;

            public TrackedSubscription(FenraroComponent owner, IDisposable inner)
            {
                _owner = owner;
                _inner = inner;
            }

            public void Dispose()
            {
                if (_inner == null)
                {
                    return;
                }

                _inner.Dispose();
                _inner = null;
                _owner.Untrack(this);
                _owner = null;
            }
        }
    }
}
