// Stand-in for the Unity engine: WWW, real HTTP to the stand-in server (STANDIN_HOST, STANDIN_HTTP_PORT).
// Addresses in the code are hidden tokens, so the code's URL text is kept as the request's path
// (an absolute http(s) address keeps its own path and query). POST when there is data, else GET.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        static readonly List<Task> s_Pending = new List<Task>();

        readonly Task m_Task;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Dictionary<string, string> m_Headers = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, ServerUri(url));
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            if (headers != null)
                foreach (KeyValuePair<string, string> header in headers)
                    if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                    {
                        request.Content.Headers.Remove(header.Key);
                        request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
            m_Task = Send(request);
            lock (s_Pending) s_Pending.Add(m_Task);
        }

        // the frame waits (in real time, up to the client's timeout) for the requests under way, so that
        // on the deterministic clock a request is answered by the next frame, however long the server takes
        internal static void WaitPending()
        {
            Task[] pending;
            lock (s_Pending)
            {
                pending = s_Pending.ToArray();
                s_Pending.Clear();
            }
            if (pending.Length > 0) Task.WaitAll(pending, s_Client.Timeout + TimeSpan.FromSeconds(1));
        }

        internal static Uri ServerUri(string url)
        {
            string host = Environment.GetEnvironmentVariable("STANDIN_HOST") ?? "127.0.0.1";
            string port = Environment.GetEnvironmentVariable("STANDIN_HTTP_PORT") ?? "18080";
            string path;
            Uri absolute;
            if (Uri.TryCreate(url, UriKind.Absolute, out absolute) && (absolute.Scheme == "http" || absolute.Scheme == "https"))
                path = absolute.PathAndQuery;
            else
                path = "/" + url.TrimStart('/');
            return new Uri("http://" + host + ":" + port + path);
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
                {
                    Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    headers["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers.Concat(response.Content.Headers))
                        headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    m_Headers = headers;
                    if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_Error = e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message;
            }
        }

        public string url { get; private set; }
        public bool isDone { get { return m_Task.IsCompleted; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? m_Error : null; } }
        public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }
        public string text { get { return isDone ? System.Text.Encoding.UTF8.GetString(m_Bytes) : string.Empty; } }
        public Dictionary<string, string> responseHeaders { get { return isDone ? m_Headers : new Dictionary<string, string>(); } }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? string.Empty).Replace("%20", "+"); }

        public void Dispose() { }
    }
}
