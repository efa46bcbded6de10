using System;

namespace Common.Client.Controllers
{
    /// <summary>
    /// HTTP client with JSON bodies: success gets the response text, failure an error message.
    /// </summary>
    public interface IHttpConnection
    {
        void SendGet(string url, Action<string> onSuccess, Action<string> onError);
        void SendGet(string url, string headerKey, string headerValue, Action<string> onSuccess, Action<string> onError);
        void SendPost(string url, string body, Action<string> onSuccess, Action<string> onError);
        void SendPost(string url, string body, string headerKey, string headerValue, Action<string> onSuccess, Action<string> onError);
        ServerResponse SendPostSync(string url, string body, string headerKey, string headerValue);
    }
}
