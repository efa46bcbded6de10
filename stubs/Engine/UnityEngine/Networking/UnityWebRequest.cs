// Stands in for UnityEngine.Networking.UnityWebRequest: real HTTP through one shared HttpClient, run on a background task.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";

        private static readonly HttpClient Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
        private readonly CancellationTokenSource _abort = new CancellationTokenSource();
        private UnityWebRequestAsyncOperation _operation;
        private volatile bool _done;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
            : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }

        public string method { get; set; }

        public UploadHandler uploadHandler { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public int timeout { get; set; }

        public bool isNetworkError { get; private set; }

        public bool isHttpError { get; private set; }

        public string error { get; private set; }

        public long responseCode { get; private set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        /// <summary>
        /// Unity throws if a header is set after sending; here it is accepted, and reaches the
        /// request only if set before the background task builds it.
        /// </summary>
        public void SetRequestHeader(string name, string value)
        {
            _headers[name] = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call returns the same operation, where Unity throws
            // InvalidOperationException for a request already sent.
            if (_operation != null)
            {
                return _operation;
            }
            _operation = new UnityWebRequestAsyncOperation();
            int generation = EngineHost.Generation;
            EngineHost.BeginBackground();
            Task.Run(async () =>
            {
                try
                {
                    await Run();
                }
                finally
                {
                    _done = true;
                    _operation.MarkDone();
                    EngineHost.Post(_operation.RaiseCompleted, generation);
                    EngineHost.EndBackground();
                }
            });
            return _operation;
        }

        public void Dispose()
        {
            // Only cancels a running request; the handlers are left alone, while Unity by default
            // disposes them too.
            if (!_done)
            {
                _abort.Cancel();
            }
        }

        private HttpRequestMessage BuildMessage()
        {
            var message = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data ?? Array.Empty<byte>());
                message.Content.Headers.ContentType =
                    MediaTypeHeaderValue.Parse(uploadHandler.contentType ?? "application/octet-stream");
            }
            foreach (var header in _headers)
            {
                if (message.Content != null && header.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                {
                    message.Content.Headers.Remove(header.Key);
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                else
                {
                    message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            return message;
        }

        private async Task Run()
        {
            using (var cancel = CancellationTokenSource.CreateLinkedTokenSource(_abort.Token))
            {
                if (timeout > 0)
                {
                    cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
                }
                try
                {
                    using (var message = BuildMessage())
                    using (var response = await Client.SendAsync(message, cancel.Token))
                    {
                        var body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                        responseCode = (long)response.StatusCode;
                        downloadHandler?.ReceiveData(body);
                        if (responseCode >= 400)
                        {
                            isHttpError = true;
                            error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    isNetworkError = true;
                    error = _abort.IsCancellationRequested ? "Request aborted" : "Request timeout";
                }
                catch (Exception e)
                {
                    isNetworkError = true;
                    error = e.Message;
                }
            }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }
}
