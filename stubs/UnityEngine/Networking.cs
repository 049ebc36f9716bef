// Stand-in for UnityEngine.Networking.UnityWebRequest: a GET through HttpClient.
// The player loop waits for the answers in flight before it advances game time.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }

        public string text
        {
            get { return data == null ? null : System.Text.Encoding.UTF8.GetString(data); }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal bool finished;

        public override bool isDone
        {
            get { return finished; }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// The fixed ten-second timeout differs from Unity, whose default timeout of zero sets no
        /// limit.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        static readonly List<UnityWebRequest> inFlight = new List<UnityWebRequest>();

        readonly string url;
        Task<HttpResponseMessage> task;
        readonly UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation();

        public DownloadHandler downloadHandler = new DownloadHandler();
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        UnityWebRequest(string url)
        {
            this.url = url;
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            task = client.GetAsync(url);
            inFlight.Add(this);
            return operation;
        }

        // 通信中のリクエストの応答を待つ
        internal static void WaitAll()
        {
            foreach (var request in inFlight.ToArray())
            {
                try
                {
                    var response = request.task.GetAwaiter().GetResult();
                    request.downloadHandler.data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    request.isHttpError = !response.IsSuccessStatusCode;
                    if (request.isHttpError) request.error = "HTTP/1.1 " + (int)response.StatusCode;
                }
                catch (Exception e)
                {
                    request.isNetworkError = true;
                    request.error = e.Message;
                }
                request.operation.finished = true;
                inFlight.Remove(request);
            }
        }

        /// <summary>
        /// The body is empty in this stub, while Unity's Dispose releases the request's native
        /// resources.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
