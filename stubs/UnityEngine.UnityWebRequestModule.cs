// Stand-in for the Unity engine's UnityWebRequest and WWWForm, handing on to HttpClient: real
// HTTP requests whose results a coroutine waits for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        /// <summary>
        /// Every request times out after ten seconds here, whereas a UnityWebRequest has no timeout
        /// by default.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly string url;
        readonly HttpMethod method;
        readonly byte[] body;
        readonly string contentType;
        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

        public DownloadHandler downloadHandler = new DownloadHandler();
        public bool chunkedTransfer, useHttpContinue;
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public bool isNetworkError { get { return result == Result.ConnectionError; } }
        public bool isHttpError { get { return result == Result.ProtocolError; } }

        UnityWebRequest(string url, HttpMethod method, byte[] body, string contentType)
        {
            this.url = url;
            this.method = method;
            this.body = body;
            this.contentType = contentType;
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, HttpMethod.Get, null, null); }
        public static UnityWebRequest Post(string uri, WWWForm form) { return new UnityWebRequest(uri, HttpMethod.Post, form.Encode(), "application/x-www-form-urlencoded"); }
        public static UnityWebRequest Put(string uri, byte[] bodyData) { return new UnityWebRequest(uri, HttpMethod.Put, bodyData, "application/octet-stream"); }

        public void SetRequestHeader(string name, string value) { headers.Add(new KeyValuePair<string, string>(name, value)); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            Task.Run(async () =>
            {
                try
                {
                    var message = new HttpRequestMessage(method, url);
                    if (body != null)
                    {
                        message.Content = new ByteArrayContent(body);
                        message.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                    }
                    foreach (var h in headers) message.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    HttpResponseMessage response = await client.SendAsync(message);
                    downloadHandler.text = await response.Content.ReadAsStringAsync();
                    if (response.IsSuccessStatusCode) result = Result.Success;
                    else
                    {
                        error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                        result = Result.ProtocolError;
                    }
                }
                catch (Exception e)
                {
                    error = "Cannot connect to destination host (" + e.Message + ")";
                    result = Result.ConnectionError;
                }
                op.finished = true;
            });
            return op;
        }

        /// <summary>
        /// Disposing does nothing and does not cancel a request still in flight, whereas Unity's
        /// Dispose aborts it and frees its native resources.
        /// </summary>
        public void Dispose() { }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        internal byte[] Encode()
        {
            return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
        }
    }
}
