// Stands in for the engine: web requests, made for real (HttpClient for http(s), the file system for file:///) on a task, finished on the frame loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }

        internal sealed class Response
        {
            internal Result result;
            internal long code;
            internal string error;
            internal byte[] data;
            internal Dictionary<string, string> headers;
        }

        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private CancellationTokenSource cancel;
        private Dictionary<string, string> headers;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }
        /// <summary>Seconds; 0 waits for ever.</summary>
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }

        public Dictionary<string, string> GetResponseHeaders() => headers;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (cancel != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its request cannot be changed");
            cancel = new CancellationTokenSource();
            if (timeout > 0) cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            var token = cancel.Token;
            return new UnityWebRequestAsyncOperation(this, Task.Run(() => Fetch(token)));
        }

        private async Task<Response> Fetch(CancellationToken token)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile)
                    return new Response { result = Result.Success, code = 200, data = await File.ReadAllBytesAsync(uri.LocalPath, token), headers = new Dictionary<string, string>() };
                // No request body or custom request headers are sent here, since this stub has no
                // upload handler or SetRequestHeader, whereas Unity sends both.
                using var request = new HttpRequestMessage(new HttpMethod(method), uri);
                using var response = await client.SendAsync(request, token);
                var r = new Response { code = (int)response.StatusCode, data = await response.Content.ReadAsByteArrayAsync(token), headers = new Dictionary<string, string>() };
                foreach (var h in response.Headers) r.headers[h.Key] = string.Join(", ", h.Value);
                foreach (var h in response.Content.Headers) r.headers[h.Key] = string.Join(", ", h.Value);
                r.result = r.code >= 400 ? Result.ProtocolError : Result.Success;
                if (r.code >= 400) r.error = "HTTP/1.1 " + r.code + " " + response.ReasonPhrase;
                return r;
            }
            catch (OperationCanceledException)
            {
                return new Response { result = Result.ConnectionError, error = "Request timeout" };
            }
            catch (Exception e)
            {
                return new Response { result = Result.ConnectionError, error = e.Message };
            }
        }

        /// <summary>On the main thread, once the task is done.</summary>
        internal void Finish(Response r)
        {
            result = r.result;
            responseCode = r.code;
            error = r.error;
            headers = r.headers;
            if (downloadHandler == null) return;
            downloadHandler.data = r.data;
            if (result == Result.Success && downloadHandler is DownloadHandlerAssetBundle ab && (ab.bundle = AssetBundle.LoadFromMemory(r.data)) == null)
            {
                result = Result.DataProcessingError;
                error = "The AssetBundle could not be read.";
            }
        }

        public void Dispose()
        {
            cancel?.Cancel();
            cancel?.Dispose();
            downloadHandler?.Dispose();
        }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private readonly Task<UnityWebRequest.Response> task;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request, Task<UnityWebRequest.Response> task)
        {
            webRequest = request;
            this.task = task;
        }

        public UnityWebRequest webRequest { get; }

        internal override bool IsDoneNow()
        {
            if (!task.IsCompleted) return false;
            webRequest.Finish(task.Result);
            Complete();
            return true;
        }
    }

    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; internal set; }
        /// <summary>
        /// Disposing releases nothing here, whereas Unity's download handler frees the native
        /// memory behind its data.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        internal AssetBundle bundle;

        public static AssetBundle GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAssetBundle)?.bundle;
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerAssetBundle() };
    }
}
