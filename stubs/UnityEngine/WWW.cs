// Stand-in for UnityEngine.WWW: a real HTTP request (HttpClient) for http(s) URLs, and a file read
// for file:// URLs, and for jar:file:// URLs on Android, the one player that reads them. While a request is in flight Host paces frames to real time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task task;
        byte[] data = new byte[0];
        string failure;

        public string url { get; }
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                task = Request(postData, headers);
                Host.pendingRequests.Add(task);
            }
            else if (url.StartsWith("jar:file://") && Application.platform != RuntimePlatform.Android)
            {
                failure = "Unsupported URL " + url;
                task = Task.CompletedTask;
            }
            else
            {
                string path = url.StartsWith("jar:file://") ? url.Substring("jar:file://".Length)
                    : url.StartsWith("file://") ? url.Substring("file://".Length) : url;
                // A file URL is read at once, so isDone is already true when the constructor
                // returns, where Unity loads it over later frames.
                try { data = File.ReadAllBytes(path); }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException) { failure = "Couldn't open file " + path; }
                task = Task.CompletedTask;
            }
        }

        async Task Request(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
                if (postData != null) request.Content = new ByteArrayContent(postData);
                foreach (var h in headers ?? new Dictionary<string, string>())
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using HttpResponseMessage response = await client.SendAsync(request);
                foreach (var h in response.Headers.Concat(response.Content.Headers))
                    responseHeaders[h.Key] = string.Join(", ", h.Value);
                responseHeaders["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                data = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is ObjectDisposedException)
            {
                failure = e.Message;
            }
        }

        public bool isDone => task.IsCompleted;
        public override bool keepWaiting => !isDone;
        public string error => isDone ? failure : null;
        public byte[] bytes => isDone ? data : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                if (isDone) t.LoadImage(data);
                return t;
            }
        }
        /// <summary>
        /// Dispose does nothing here, so a request in flight runs on, where Unity's Dispose aborts
        /// it.
        /// </summary>
        public void Dispose() { }
    }
}
