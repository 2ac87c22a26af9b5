// Stand-in for UniRx (not the library): a small own implementation written from the game's calls.
// ReactiveProperty and its serialisable subclasses, ReactiveCollection and its change events.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace UniRx
{
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
    }

    // Pushes its current value to each new subscriber; setting an equal value is silent.
    [Serializable]
    public class ReactiveProperty<T> : IReadOnlyReactiveProperty<T>
    {
        [SerializeField]
        private T value;

        // Not serialised: an instantiated copy gets its own subscribers (created on first use).
        [NonSerialized]
        private Subject<T> _subject;

        public ReactiveProperty()
        {
        }

        public ReactiveProperty(T initialValue)
        {
            value = initialValue;
        }

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                {
                    return;
                }
                this.value = value;
                if (_subject != null)
                {
                    _subject.OnNext(value);
                }
            }
        }

        // Sets the value and pushes it even when equal.
        public void SetValueAndForceNotify(T value)
        {
            this.value = value;
            if (_subject != null)
            {
                _subject.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (_subject == null)
            {
                _subject = new Subject<T>();
            }
            var subscription = _subject.Subscribe(observer);
            observer.OnNext(value);
            return subscription;
        }

        public override string ToString()
        {
            return value == null ? "(null)" : value.ToString();
        }
    }

    [Serializable]
    public class IntReactiveProperty : ReactiveProperty<int>
    {
        public IntReactiveProperty()
        {
        }
    }

    [Serializable]
    public class LongReactiveProperty : ReactiveProperty<long>
    {
    }

    [Serializable]
    public class FloatReactiveProperty : ReactiveProperty<float>
    {
        public FloatReactiveProperty()
        {
        }
    }

    [Serializable]
    public class DoubleReactiveProperty : ReactiveProperty<double>
    {
    }

    [Serializable]
    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty()
        {
        }

        public BoolReactiveProperty(bool initialValue) : base(initialValue)
        {
        }
    }

    [Serializable]
    public class StringReactiveProperty : ReactiveProperty<string>
    {
        public StringReactiveProperty()
        {
        }
    }

    /// <summary>
    /// This event type carries no data here, unlike UniRx, whose CollectionAddEvent gives the added
    /// item's Index and Value, so ObserveAdd subscribers learn only that an add happened.
    /// </summary>
    public struct CollectionAddEvent<T>
    {
    }

    /// <summary>
    /// This event type is empty as well, unlike UniRx's CollectionRemoveEvent, which gives the
    /// removed item's Index and Value.
    /// </summary>
    public struct CollectionRemoveEvent<T>
    {
    }

    // A list that reports adds, removes and clears (Clear reports ObserveReset only).
    [Serializable]
    public class ReactiveCollection<T> : Collection<T>
    {
        [NonSerialized]
        private Subject<CollectionAddEvent<T>> _add;
        [NonSerialized]
        private Subject<CollectionRemoveEvent<T>> _remove;
        [NonSerialized]
        private Subject<Unit> _reset;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (_add != null)
            {
                _add.OnNext(new CollectionAddEvent<T>());
            }
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            if (_remove != null)
            {
                _remove.OnNext(new CollectionRemoveEvent<T>());
            }
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            if (_reset != null)
            {
                _reset.OnNext(Unit.Default);
            }
        }

        public IObservable<CollectionAddEvent<T>> ObserveAdd()
        {
            return _add ?? (_add = new Subject<CollectionAddEvent<T>>());
        }

        public IObservable<CollectionRemoveEvent<T>> ObserveRemove()
        {
            return _remove ?? (_remove = new Subject<CollectionRemoveEvent<T>>());
        }

        public IObservable<Unit> ObserveReset()
        {
            return _reset ?? (_reset = new Subject<Unit>());
        }
    }
}
