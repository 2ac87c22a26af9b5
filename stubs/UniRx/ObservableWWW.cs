// Stand-in for UniRx (not the library): a small own implementation written from the game's calls.
// ObservableWWW.Get does a real HTTP GET with HttpClient. The request runs asynchronously; the dispatcher
// looks at it once a frame and delivers the result on the engine's frames, so no frame ever waits for it.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UniRx
{
    public static class ObservableWWW
    {
        private static readonly HttpClient Client = new HttpClient();

        private class Response
        {
            public HttpStatusCode StatusCode;
            public string ReasonPhrase;
            public string Text;
            public Dictionary<string, string> Headers;
        }

        // Emits the body text and completes; a non-success status or a failed request gives WWWErrorException.
        // progress gets 0 when the request starts and 1 when it has finished.
        public static IObservable<string> Get(string url, Dictionary<string, string> headers = null, IProgress<float> progress = null)
        {
            return Observable.Create<string>(observer =>
            {
                var cancel = new CancellationTokenSource();
                var request = Fetch(url, headers, cancel.Token);
                if (progress != null)
                {
                    progress.Report(0f);
                }
                var poll = MainThreadDispatcher.EveryFrame(() =>
                {
                    if (!request.IsCompleted)
                    {
                        return true;
                    }
                    if (request.IsCanceled)
                    {
                        return false;
                    }
                    if (request.IsFaulted)
                    {
                        var error = request.Exception.GetBaseException();
                        observer.OnError(new WWWErrorException(error.Message, false, 0, new Dictionary<string, string>()));
                        return false;
                    }
                    var response = request.Result;
                    if (progress != null)
                    {
                        // UniRx reports the download's progress every frame while the request
                        // runs; this stub sends only the 0 at the start and this 1 at the end, so
                        // a progress bar jumps straight from empty to full.
                        progress.Report(1f);
                    }
                    var code = (int)response.StatusCode;
                    if (code >= 200 && code < 300)
                    {
                        observer.OnNext(response.Text);
                        observer.OnCompleted();
                    }
                    else
                    {
                        observer.OnError(new WWWErrorException(code + " " + response.ReasonPhrase, true, response.StatusCode, response.Headers));
                    }
                    return false;
                });
                return Disposable.Create(() =>
                {
                    poll.Dispose();
                    cancel.Cancel();
                });
            });
        }

        private static async Task<Response> Fetch(string url, Dictionary<string, string> headers, CancellationToken cancel)
        {
            using (var message = new HttpRequestMessage(HttpMethod.Get, url))
            {
                if (headers != null)
                {
                    foreach (var header in headers)
                    {
                        message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                using (var answer = await Client.SendAsync(message, cancel).ConfigureAwait(false))
                {
                    var response = new Response
                    {
                        StatusCode = answer.StatusCode,
                        ReasonPhrase = answer.ReasonPhrase,
                        Text = await answer.Content.ReadAsStringAsync(cancel).ConfigureAwait(false),
                        Headers = new Dictionary<string, string>()
                    };
                    foreach (var header in answer.Headers)
                    {
                        response.Headers[header.Key] = string.Join(", ", header.Value);
                    }
                    foreach (var header in answer.Content.Headers)
                    {
                        response.Headers[header.Key] = string.Join(", ", header.Value);
                    }
                    return response;
                }
            }
        }
    }

    public class WWWErrorException : Exception
    {
        public string RawErrorMessage { get; private set; }
        public bool HasResponse { get; private set; }
        public HttpStatusCode StatusCode { get; private set; }
        public Dictionary<string, string> ResponseHeaders { get; private set; }

        public WWWErrorException(string rawErrorMessage, bool hasResponse, HttpStatusCode statusCode, Dictionary<string, string> responseHeaders)
            : base(rawErrorMessage)
        {
            RawErrorMessage = rawErrorMessage;
            HasResponse = hasResponse;
            StatusCode = statusCode;
            ResponseHeaders = responseHeaders;
        }
    }
}
