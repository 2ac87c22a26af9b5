// Stand-in for UniRx (not the library): a small own implementation written from the game's calls.
// Observable factories and operators. Time and frame sources run on MainThreadDispatcher's coroutines,
// so they count the engine's frames and game time (Time.deltaTime).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public static class Observable
    {
        private class AnonymousObservable<T> : IObservable<T>
        {
            private readonly Func<IObserver<T>, IDisposable> _subscribe;

            public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe)
            {
                _subscribe = subscribe;
            }

            public IDisposable Subscribe(IObserver<T> observer)
            {
                // The guard stops everything after the first OnError / OnCompleted.
                var guarded = new AnonymousObserver<T>(observer.OnNext, observer.OnError, observer.OnCompleted);
                return _subscribe(guarded) ?? Disposable.Empty;
            }
        }

        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            return new AnonymousObservable<T>(subscribe);
        }

        // ---- frame and time sources ----

        // Runs the coroutine on the dispatcher; OnNext(Unit) + OnCompleted when it ends, OnError if it
        // throws. Disposing stops it.
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine)
        {
            return Create<Unit>(observer => MainThreadDispatcher.Run(subscription => WrapCoroutine(coroutine(), observer, subscription)));
        }

        private static IEnumerator WrapCoroutine(IEnumerator routine, IObserver<Unit> observer, CoroutineSubscription subscription)
        {
            while (true)
            {
                if (subscription.IsDisposed)
                {
                    yield break;
                }
                bool moved;
                try
                {
                    moved = routine.MoveNext();
                }
                catch (Exception ex)
                {
                    subscription.IsDisposed = true;
                    observer.OnError(ex);
                    yield break;
                }
                if (!moved)
                {
                    break;
                }
                // Yielded to the engine, so nested IEnumerators, WaitForSeconds and AsyncOperation work as it runs them.
                yield return routine.Current;
            }
            subscription.IsDisposed = true;
            observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }

        // Emits 0 once dueTime of game time has passed (counted from the next frame), then completes.
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            // UniRx also has Timer and Interval overloads that take an IScheduler; this stub has
            // none of them, so both always count game time on the dispatcher's coroutine.
            return Create<long>(observer =>
            {
                var due = dueTime.TotalSeconds;
                var elapsed = 0.0;
                return MainThreadDispatcher.EveryFrame(() =>
                {
                    elapsed += Time.deltaTime;
                    if (elapsed < due)
                    {
                        return true;
                    }
                    observer.OnNext(0L);
                    observer.OnCompleted();
                    return false;
                });
            });
        }

        // Emits 0, 1, 2, ... each time period of game time has passed (at most once a frame).
        public static IObservable<long> Interval(TimeSpan period)
        {
            return Create<long>(observer =>
            {
                var seconds = period.TotalSeconds;
                var elapsed = 0.0;
                var count = 0L;
                return MainThreadDispatcher.EveryFrame(() =>
                {
                    elapsed += Time.deltaTime;
                    if (elapsed >= seconds)
                    {
                        elapsed -= seconds;
                        observer.OnNext(count++);
                    }
                    return true;
                });
            });
        }

        // Passes the latest value (if a new one came) once every frameCount frames.
        public static IObservable<T> SampleFrame<T>(this IObservable<T> source, int frameCount)
        {
            // UniRx's SampleFrame also takes a FrameCountType to choose which frame loop it
            // counts; this stub has no such parameter and counts one step each time the
            // dispatcher's coroutine resumes.
            return Create<T>(observer =>
            {
                var latest = default(T);
                var hasValue = false;
                var frames = 0;
                var ticker = MainThreadDispatcher.EveryFrame(() =>
                {
                    if (++frames < frameCount)
                    {
                        return true;
                    }
                    frames = 0;
                    if (hasValue)
                    {
                        hasValue = false;
                        observer.OnNext(latest);
                    }
                    return true;
                });
                var upstream = source.Subscribe(
                    x =>
                    {
                        latest = x;
                        hasValue = true;
                    },
                    ex =>
                    {
                        ticker.Dispose();
                        observer.OnError(ex);
                    },
                    () =>
                    {
                        ticker.Dispose();
                        observer.OnCompleted();
                    });
                return Disposable.Create(() =>
                {
                    ticker.Dispose();
                    upstream.Dispose();
                });
            });
        }

        // ---- combining ----

        // Completes with every source's last value once all of them completed.
        public static IObservable<T[]> WhenAll<T>(params IObservable<T>[] sources)
        {
            return Create<T[]>(observer =>
            {
                var values = new T[sources.Length];
                var remaining = sources.Length;
                if (remaining == 0)
                {
                    observer.OnNext(values);
                    observer.OnCompleted();
                    return Disposable.Empty;
                }
                var group = new CompositeDisposable();
                for (var i = 0; i < sources.Length; i++)
                {
                    var index = i;
                    group.Add(sources[i].Subscribe(
                        x => values[index] = x,
                        ex =>
                        {
                            group.Dispose();
                            observer.OnError(ex);
                        },
                        () =>
                        {
                            if (--remaining == 0)
                            {
                                observer.OnNext(values);
                                observer.OnCompleted();
                            }
                        }));
                }
                return group;
            });
        }

        public static IObservable<Unit> WhenAll(params IObservable<Unit>[] sources)
        {
            return WhenAll<Unit>(sources).Select(_ => Unit.Default);
        }

        public static IObservable<Unit> WhenAll(this IEnumerable<IObservable<Unit>> sources)
        {
            return WhenAll(new List<IObservable<Unit>>(sources).ToArray());
        }

        // Each value's observable is subscribed when the value arrives; completes when the source
        // and every inner observable completed.
        public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, Func<T, IObservable<TR>> selector)
        {
            return Create<TR>(observer =>
            {
                var group = new CompositeDisposable();
                var active = 1;
                Action completeOne = () =>
                {
                    if (--active == 0)
                    {
                        observer.OnCompleted();
                    }
                };
                Action<Exception> fail = ex =>
                {
                    group.Dispose();
                    observer.OnError(ex);
                };
                var outer = new DisposableHolder();
                group.Add(outer);
                outer.Set(source.Subscribe(
                    x =>
                    {
                        active++;
                        var inner = new DisposableHolder();
                        group.Add(inner);
                        inner.Set(selector(x).Subscribe(observer.OnNext, fail, completeOne));
                    },
                    fail,
                    completeOne));
                return group;
            });
        }

        public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, IObservable<TR> other)
        {
            return source.SelectMany(_ => other);
        }

        public static IObservable<Unit> SelectMany<T>(this IObservable<T> source, Func<IEnumerator> coroutine)
        {
            return source.SelectMany(_ => FromCoroutine(coroutine));
        }

        // Query syntax: from x in a from y in b(x) select f(x, y).
        public static IObservable<TR> SelectMany<T, TC, TR>(this IObservable<T> source, Func<T, IObservable<TC>> collectionSelector, Func<T, TC, TR> resultSelector)
        {
            return source.SelectMany(x => collectionSelector(x).Select(y => resultSelector(x, y)));
        }

        // ---- filtering and shaping ----

        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector)
        {
            return Create<TR>(observer => source.Subscribe(x => observer.OnNext(selector(x)), observer.OnError, observer.OnCompleted));
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Create<T>(observer => source.Subscribe(
                x =>
                {
                    if (predicate(x))
                    {
                        observer.OnNext(x);
                    }
                },
                observer.OnError,
                observer.OnCompleted));
        }

        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source)
        {
            return Create<T>(observer =>
            {
                var hasLast = false;
                var last = default(T);
                return source.Subscribe(
                    x =>
                    {
                        if (hasLast && EqualityComparer<T>.Default.Equals(last, x))
                        {
                            return;
                        }
                        hasLast = true;
                        last = x;
                        observer.OnNext(x);
                    },
                    observer.OnError,
                    observer.OnCompleted);
            });
        }

        // Passes the first count values, then completes and lets go of the source.
        public static IObservable<T> Take<T>(this IObservable<T> source, int count)
        {
            return Create<T>(observer =>
            {
                if (count <= 0)
                {
                    observer.OnCompleted();
                    return Disposable.Empty;
                }
                var left = count;
                var upstream = new DisposableHolder();
                upstream.Set(source.Subscribe(
                    x =>
                    {
                        if (left <= 0)
                        {
                            return;
                        }
                        left--;
                        observer.OnNext(x);
                        if (left == 0)
                        {
                            observer.OnCompleted();
                            upstream.Dispose();
                        }
                    },
                    observer.OnError,
                    observer.OnCompleted));
                return upstream;
            });
        }

        // An error of type TException is handed to errorAction and ends the sequence quietly.
        public static IObservable<T> CatchIgnore<T, TException>(this IObservable<T> source, Action<TException> errorAction) where TException : Exception
        {
            return Create<T>(observer => source.Subscribe(
                observer.OnNext,
                ex =>
                {
                    var typed = ex as TException;
                    if (typed == null)
                    {
                        observer.OnError(ex);
                        return;
                    }
                    errorAction(typed);
                    observer.OnCompleted();
                },
                observer.OnCompleted));
        }
    }
}
