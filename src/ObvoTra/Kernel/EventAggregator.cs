using System;
using System.Collections.Generic;
using UnityEngine;

namespace ObvoTra.Kernel
{
    /// <summary>
    /// Synchronous event hub. Publish dispatches on the event's runtime type, so a subscriber of a
    /// base type (or of object) also receives every subclass event, whatever static type the
    /// publisher used. Subscribers are called in the order they subscribed; one that throws is
    /// logged and the others still get the event.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public IObservable<TEvent> GetEvent<TEvent>()
        {
            return new EventStream<TEvent>(this);
        }

        public void Publish<TEvent>(TEvent evt)
        {
            if (evt == null)
            {
                return;
            }

            var eventType = evt.GetType();
            // A snapshot: subscribers added while this event is being handled wait for the next one.
            var subscriptions = _subscriptions.ToArray();
            foreach (var subscription in subscriptions)
            {
                if (subscription.IsDisposed || !subscription.EventType.IsAssignableFrom(eventType))
                {
                    continue;
                }

                try
                {
                    subscription.Deliver(evt);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private abstract class Subscription : IDisposable
        {
            public EventAggregator Owner;
            public bool IsDisposed;
            public abstract Type EventType { get; }
            public abstract void Deliver(object evt);

            public void Dispose()
            {
                if (IsDisposed)
                {
                    return;
                }

                IsDisposed = true;
                Owner._subscriptions.Remove(this);
            }
        }

        private class Subscription<TEvent> : Subscription
        {
            private readonly IObserver<TEvent> _observer;

            public Subscription(EventAggregator owner, IObserver<TEvent> observer)
            {
                Owner = owner;
                _observer = observer;
            }

            public override Type EventType => typeof(TEvent);

            public override void Deliver(object evt)
            {
                _observer.OnNext((TEvent) evt);
            }
        }

        private class EventStream<TEvent> : IObservable<TEvent>
        {
            private readonly EventAggregator _owner;

            public EventStream(EventAggregator owner)
            {
                _owner = owner;
            }

            public IDisposable Subscribe(IObserver<TEvent> observer)
            {
                var subscription = new Subscription<TEvent>(_owner, observer);
                _owner._subscriptions.Add(subscription);
                return subscription;
            }
        }
    }
}
