/*
 * Shows UniRx HTTP requests as observables inside Start. The examples are a single GET that logs
 * the first 100 characters of the reply, two requests chained with query syntax, three requests
 * combined with WhenAll, a request that reports its progress, and a failing request whose error is
 * logged and then dropped. Each request is made when it is subscribed to.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using UniRx;

namespace UniRx.Examples
{
    public class Sample01_ObservableWWW : MonoBehaviour
    {
        // NOTE : Can't use try-catch block to catch OnError
        // http://forum.unity3d.com/threads/331502-CastException-when-trying-to-catch-an-UnityWebRequest-exception
        void Start()
        {
            // Simple Download and Debug.Log
            ObservableWWW.Get("http://google.co.jp/")
                .Subscribe(
                    x => Debug.Log(x.Substring(0, 100)), // onSuccess
                    ex => Debug.LogException(ex)); // onError

            // The second from runs only after the first request emits, so the two requests are
            // sequential, not concurrent.
            var query = from google in ObservableWWW.Get("http://google.com/")
                        from bing in ObservableWWW.Get("http://bing.com/")
                        select new { google, bing };

            var d = query.Subscribe(x =>
            {
                Debug.Log(x.google.Substring(0, 100) + ":" + x.bing.Substring(0, 100));
            });

            // Disposing right after subscribing unsubscribes at once, cancelling the chained
            // requests.
            d.Dispose();

            // concurrent All
            var parallel =
                Observable.WhenAll(
                    ObservableWWW.Get("http://google.com/"),
                    ObservableWWW.Get("http://bing.com/"),
                    ObservableWWW.Get("http://unity3d.com/"));

            // WhenAll emits once with an array ordered like its arguments, whatever order the
            // requests finish in.
            parallel.Subscribe(xs =>
            {
                Debug.Log(xs[0].Substring(0, 100));
                Debug.Log(xs[1].Substring(0, 100));
                Debug.Log(xs[2].Substring(0, 100));
            });

            // more practical operators...
            var reporter = new ScheduledNotifier<float>();

            reporter.Subscribe(x => Debug.Log(x)); // x is 0.0f - 1.0f(finished)

            // An empty Subscribe is enough to start the request, and progress values go to
            // reporter.
            ObservableWWW.Get("http://google.com/", progress: reporter)
                .Subscribe();

            // empty catch and ignore error
            ObservableWWW.Get("http://www.google.com/404")
                .CatchIgnore((WWWErrorException ex) =>
                {
                    // CatchIgnore calls this handler only for WWWErrorException, then ends the
                    // sequence without passing the error on.
                    Debug.Log(ex.RawErrorMessage);
                    // StatusCode is read only when a response was received.
                    if (ex.HasResponse)
                    {
                        Debug.Log(ex.StatusCode);
                    }
                    foreach (var item in ex.ResponseHeaders)
                    {
                        Debug.Log(item.Key + ":" + item.Value);
                    }
                })
                .Subscribe();
        }
    }
}
