// Stand-in for UniRx (not the library): a small own implementation written from the game's calls.
// Core pieces: Unit, observers, disposables, Subject, ScheduledNotifier and the Subscribe / AddTo extensions.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace UniRx
{
    [Serializable]
    public struct Unit : IEquatable<Unit>
    {
        public static readonly Unit Default = new Unit();

        public bool Equals(Unit other)
        {
            return true;
        }

        public override bool Equals(object obj)
        {
            return obj is Unit;
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public override string ToString()
        {
            return "()";
        }
    }

    public static class Observer
    {
        internal static readonly Action<Exception> Throw = ex => ExceptionDispatchInfo.Capture(ex).Throw();

        public static IObserver<T> Create<T>(Action<T> onNext, Action<Exception> onError = null, Action onCompleted = null)
        {
            return new AnonymousObserver<T>(onNext, onError ?? Throw, onCompleted);
        }
    }

    // Forwards to the given actions and ignores everything after the first OnError / OnCompleted.
    internal class AnonymousObserver<T> : IObserver<T>
    {
        private readonly Action<T> _onNext;
        private readonly Action<Exception> _onError;
        private readonly Action _onCompleted;
        private bool _stopped;

        public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            _onNext = onNext;
            _onError = onError;
            _onCompleted = onCompleted;
        }

        public void OnNext(T value)
        {
            if (!_stopped && _onNext != null)
            {
                _onNext(value);
            }
        }

        public void OnError(Exception error)
        {
            if (_stopped)
            {
                return;
            }
            _stopped = true;
            _onError(error);
        }

        public void OnCompleted()
        {
            if (_stopped)
            {
                return;
            }
            _stopped = true;
            if (_onCompleted != null)
            {
                _onCompleted();
            }
        }
    }

    public static class Disposable
    {
        public static readonly IDisposable Empty = new AnonymousDisposable(null);

        public static IDisposable Create(Action dispose)
        {
            return new AnonymousDisposable(dispose);
        }

        private class AnonymousDisposable : IDisposable
        {
            private Action _dispose;

            public AnonymousDisposable(Action dispose)
            {
                _dispose = dispose;
            }

            public void Dispose()
            {
                var d = _dispose;
                _dispose = null;
                if (d != null)
                {
                    d();
                }
            }
        }
    }

    // Holds a subscription that may be handed over after Dispose was already asked for
    // (a source can finish while it is still being subscribed to).
    internal class DisposableHolder : IDisposable
    {
        private IDisposable _inner;
        public bool IsDisposed;

        public void Set(IDisposable inner)
        {
            if (IsDisposed)
            {
                if (inner != null)
                {
                    inner.Dispose();
                }
                return;
            }
            _inner = inner;
        }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            IsDisposed = true;
            var d = _inner;
            _inner = null;
            if (d != null)
            {
                d.Dispose();
            }
        }
    }

    public class CompositeDisposable : IDisposable
    {
        private readonly List<IDisposable> _items = new List<IDisposable>();
        private bool _disposed;

        public void Add(IDisposable item)
        {
            if (_disposed)
            {
                item.Dispose();
                return;
            }
            _items.Add(item);
        }

        // Disposes every item; the collection stays usable.
        public void Clear()
        {
            var items = _items.ToArray();
            _items.Clear();
            foreach (var item in items)
            {
                item.Dispose();
            }
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            Clear();
        }
    }

    /// <summary>
    /// Unlike UniRx's Subject, this one has no Dispose, HasObservers or IsDisposed members, and
    /// Subscribe does not check for a null observer before using it.
    /// </summary>
    public class Subject<T> : IObservable<T>, IObserver<T>
    {
        private IObserver<T>[] _observers = new IObserver<T>[0];
        private bool _stopped;
        private Exception _error;

        public void OnNext(T value)
        {
            if (_stopped)
            {
                return;
            }
            foreach (var observer in _observers)
            {
                observer.OnNext(value);
            }
        }

        public void OnError(Exception error)
        {
            if (_stopped)
            {
                return;
            }
            _stopped = true;
            _error = error;
            var observers = _observers;
            _observers = new IObserver<T>[0];
            foreach (var observer in observers)
            {
                observer.OnError(error);
            }
        }

        public void OnCompleted()
        {
            if (_stopped)
            {
                return;
            }
            _stopped = true;
            var observers = _observers;
            _observers = new IObserver<T>[0];
            foreach (var observer in observers)
            {
                observer.OnCompleted();
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (_stopped)
            {
                if (_error != null)
                {
                    observer.OnError(_error);
                }
                else
                {
                    observer.OnCompleted();
                }
                return Disposable.Empty;
            }
            var list = new List<IObserver<T>>(_observers) { observer };
            _observers = list.ToArray();
            return Disposable.Create(() =>
            {
                var rest = new List<IObserver<T>>(_observers);
                rest.Remove(observer);
                _observers = rest.ToArray();
            });
        }
    }

    // Progress reporter: Report passes the value to the subscribers at once.
    public class ScheduledNotifier<T> : IObservable<T>, IProgress<T>
    {
        private readonly Subject<T> _subject = new Subject<T>();

        /// <summary>
        /// UniRx's ScheduledNotifier can take an IScheduler in its constructor and sends each
        /// Report through it; this stub has no scheduler and always calls the subscribers directly
        /// on the reporting thread.
        /// </summary>
        public void Report(T value)
        {
            _subject.OnNext(value);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return _subject.Subscribe(observer);
        }
    }

    public static class ObservableExtensions
    {
        // Keep these two first and in this order: OnEventComponentBase invokes GetMethods()[1].
        public static IDisposable Subscribe<T>(this IObservable<T> source)
        {
            return source.Subscribe(Observer.Create<T>(null));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(Observer.Create(onNext));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
        {
            return source.Subscribe(Observer.Create(onNext, onError));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted)
        {
            return source.Subscribe(Observer.Create(onNext, null, onCompleted));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            return source.Subscribe(Observer.Create(onNext, onError, onCompleted));
        }
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }
    }
}
