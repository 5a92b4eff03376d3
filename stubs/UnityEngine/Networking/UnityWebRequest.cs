// Stand-in for UnityEngine.Networking's UnityWebRequest: a real HTTP POST of a form, or a GET of a
// texture, through HttpClient. Reading isDone waits for the answer, so a request takes one frame of
// simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly string _url;
        private readonly Dictionary<string, string> _form;
        private readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
        private Task _task;

        public int timeout;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; }

        internal UnityWebRequest(string url, Dictionary<string, string> form, DownloadHandler handler = null)
        {
            _url = url;
            _form = form;
            downloadHandler = handler ?? new DownloadHandler();
        }

        public static UnityWebRequest Post(string url, Dictionary<string, string> formFields)
        {
            return new UnityWebRequest(url, formFields);
        }

        public void SetRequestHeader(string name, string value)
        {
            _headers[name] = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Calling this again starts a second request here; Unity throws if the same request is
            // sent twice.
            _task = Send();
            return new UnityWebRequestAsyncOperation(this);
        }

        private async Task Send()
        {
            try
            {
                var message = _form == null ? new HttpRequestMessage(HttpMethod.Get, _url)
                    : new HttpRequestMessage(HttpMethod.Post, _url) { Content = new FormUrlEncodedContent(_form) };
                // The server stand-in runs on the game's simulated clock, which it reads from here.
                message.Headers.TryAddWithoutValidation("X-Client-Time", EngineHost.utcNow.ToString("o"));
                foreach (var header in _headers)
                    message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                // A timeout of 0 means 30 seconds here; in Unity, 0 means no timeout.
                var cancel = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(timeout > 0 ? timeout : 30));
                var response = await client.SendAsync(message, cancel.Token).ConfigureAwait(false);
                responseCode = (long) response.StatusCode;
                downloadHandler.data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                downloadHandler.text = System.Text.Encoding.UTF8.GetString(downloadHandler.data);
                if (!response.IsSuccessStatusCode)
                    error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e is TaskCanceledException ? "Request timeout" : e.Message;
            }
        }

        public bool isDone
        {
            get
            {
                if (_task == null) return false;
                try { _task.Wait(); } catch (AggregateException) { }
                return true;
            }
        }

        /// <summary>
        /// Does nothing here; Unity's Dispose frees the request's native resources.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : IEnumerator
    {
        public UnityWebRequest webRequest { get; }

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public bool isDone { get { return webRequest.isDone; } }

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return !isDone;
        }

        public void Reset()
        {
        }
    }
}
