/*
 * Wraps UnityWebRequest for GET and JSON POST calls. The asynchronous calls attach a completion
 * handler that routes the outcome to one of two string callbacks and then disposes the request.
 * The synchronous POST polls until the operation is done and wraps the request in a ServerResponse
 * before disposing it.
 */
using System;
using System.Text;
using UnityEngine.Networking;

namespace Common.Client.Controllers
{
    /// <summary>
    /// IHttpConnection over UnityWebRequest. Callbacks run when the request completes, on the main
    /// loop. An HTTP error code or a network error goes to onError.
    /// </summary>
    public class HttpConnection : IHttpConnection
    {
        public void SendGet(string url, Action<string> onSuccess, Action<string> onError)
        {
            Send(UnityWebRequest.Get(url), onSuccess, onError);
        }

        public void SendGet(string url, string headerKey, string headerValue, Action<string> onSuccess, Action<string> onError)
        {
            var request = UnityWebRequest.Get(url);
            // The header must be set before Send, because SendWebRequest starts the request.
            request.SetRequestHeader(headerKey, headerValue);
            Send(request, onSuccess, onError);
        }

        public void SendPost(string url, string body, Action<string> onSuccess, Action<string> onError)
        {
            Send(MakePost(url, body), onSuccess, onError);
        }

        public void SendPost(string url, string body, string headerKey, string headerValue, Action<string> onSuccess, Action<string> onError)
        {
            var request = MakePost(url, body);
            request.SetRequestHeader(headerKey, headerValue);
            Send(request, onSuccess, onError);
        }

        /// <summary>
        /// Blocks until the request is done; HTTP error codes come back in the response, not as
        /// a network failure.
        /// </summary>
        public ServerResponse SendPostSync(string url, string body, string headerKey, string headerValue)
        {
            var request = MakePost(url, body);
            request.SetRequestHeader(headerKey, headerValue);
            var operation = request.SendWebRequest();
            // Polls every millisecond, so the calling thread is held for the whole round trip.
            while (!operation.isDone)
            {
                System.Threading.Thread.Sleep(1);
            }
            var response = new ServerResponse(request);
            request.Dispose();
            return response;
        }

        private static UnityWebRequest MakePost(string url, string body)
        {
            var request = new UnityWebRequest(url, "POST");
            // A null body is sent as an empty payload.
            request.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(body ?? ""));
            // The (url, method) constructor attaches no download handler, and without this buffer
            // downloadHandler.text would have nothing to read.
            request.downloadHandler = new DownloadHandlerBuffer();
            // Every POST is labelled as JSON, including those with an empty body.
            request.SetRequestHeader("Content-Type", "application/json");
            return request;
        }

        private static void Send(UnityWebRequest request, Action<string> onSuccess, Action<string> onError)
        {
            request.SendWebRequest().completed += operation =>
            {
                // A network error is checked first and passes request.error. An HTTP error passes
                // the code, a space and the body, for example a 404 with body {} gives "404 {}".
                if (request.isNetworkError)
                    onError?.Invoke(request.error);
                else if (request.isHttpError)
                    onError?.Invoke(request.responseCode + " " + request.downloadHandler.text);
                else
                    onSuccess?.Invoke(request.downloadHandler.text);
                // Disposed after the callbacks return, and they receive only strings, so nothing
                // they keep refers to the request.
                request.Dispose();
            };
        }
    }
}
