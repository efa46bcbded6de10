// Stands in for UnityEngine.Networking's upload and download handlers (raw bytes up, a buffer down).
using System;
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler : IDisposable
    {
        private volatile byte[] _data;

        public string text => _data == null ? "" : Encoding.UTF8.GetString(_data);

        internal void ReceiveData(byte[] received)
        {
            _data = received;
        }

        public void Dispose()
        {
            _data = null;
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public abstract class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }

        public string contentType { get; set; }

        public void Dispose()
        {
            data = null;
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        /// <summary>
        /// Keeps the caller's array, where Unity copies it, so later edits alter the body.
        /// </summary>
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }
}
