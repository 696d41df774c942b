// Stand-in for UnityEngine.Networking.UnityWebRequest (Unity's engine API): real HTTP requests
// through System.Net.Http, finished on the engine's main thread as Unity finishes them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Sends each request on the thread pool through one shared HttpClient with no proxy and no
    /// client timeout, streams the body into the download handler's stream, and then posts isDone
    /// and completion to the caller's synchronization context.
    /// </summary>
    public class DownloadHandler : IDisposable
    {
        internal MemoryStream buffer = new MemoryStream();

        public string text => Encoding.UTF8.GetString(buffer.ToArray());

        internal virtual Stream Open() => buffer;

        internal virtual void Close(bool aborted) { }

        public void Dispose() { }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>
    /// The bytes go to the file and not to buffer, so text is empty here, while Unity's
    /// DownloadHandlerFile offers no text at all.
    /// </summary>
    public sealed class DownloadHandlerFile : DownloadHandler
    {
        private readonly string path;
        private FileStream file;

        public DownloadHandlerFile(string path)
        {
            this.path = path;
        }

        public bool removeFileOnAbort { get; set; }

        internal override Stream Open()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            file = new FileStream(path, FileMode.Create, FileAccess.Write);
            return file;
        }

        internal override void Close(bool aborted)
        {
            file?.Dispose();
            file = null;
            if (aborted && removeFileOnAbort && File.Exists(path)) File.Delete(path);
        }
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError
        }

        private static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = Timeout.InfiniteTimeSpan };

        private readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        private readonly Dictionary<string, string> responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private long received;
        private long expected = -1;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public static UnityWebRequest Head(string uri) => new UnityWebRequest(uri, "HEAD");

        public string url { get; set; }

        public string method { get; set; }

        /// <summary>Seconds; 0 waits without limit.</summary>
        public int timeout { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public Result result { get; private set; } = Result.InProgress;

        public string error { get; private set; }

        public long responseCode { get; private set; }

        public bool isDone { get; private set; }

        public ulong downloadedBytes => (ulong)Interlocked.Read(ref received);

        public float downloadProgress
        {
            get
            {
                if (isDone) return 1f;
                long total = Interlocked.Read(ref expected);
                return total > 0 ? Mathf.Clamp01((float)Interlocked.Read(ref received) / total) : 0f;
            }
        }

        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;

        public string GetResponseHeader(string name) => responseHeaders.TryGetValue(name, out var v) ? v : null;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Calling this again sends the request a second time in this stub, whereas Unity
            // throws InvalidOperationException once a request has been sent.
            var op = new UnityWebRequestAsyncOperation();
            var main = SynchronizationContext.Current;
            Task.Run(() => SendAsync()).ContinueWith(t =>
            {
                void Finish(object _)
                {
                    isDone = true;
                    op.Complete();
                }
                // With no SynchronizationContext on the calling thread, isDone and completion are
                // set on a thread-pool thread, unlike Unity, which completes requests on its main
                // thread.
                if (main != null) main.Post(Finish, null);
                else Finish(null);
            });
            return op;
        }

        private async Task SendAsync()
        {
            bool aborted = true;
            using var cts = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            try
            {
                using var message = new HttpRequestMessage(new HttpMethod(method), url);
                foreach (var h in requestHeaders)
                {
                    if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value))
                    {
                        message.Content ??= new ByteArrayContent(Array.Empty<byte>());
                        message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                using var response = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, cts.Token);
                responseCode = (int)response.StatusCode;
                foreach (var h in response.Headers) responseHeaders[h.Key] = string.Join(", ", h.Value);
                foreach (var h in response.Content.Headers) responseHeaders[h.Key] = string.Join(", ", h.Value);
                Interlocked.Exchange(ref expected, response.Content.Headers.ContentLength ?? -1);
                if (downloadHandler != null)
                {
                    Stream target = downloadHandler.Open();
                    using (var source = await response.Content.ReadAsStreamAsync(cts.Token))
                    {
                        var chunk = new byte[81920];
                        int n;
                        while ((n = await source.ReadAsync(chunk, 0, chunk.Length, cts.Token)) > 0)
                        {
                            await target.WriteAsync(chunk, 0, n, cts.Token);
                            Interlocked.Add(ref received, n);
                        }
                    }
                }
                if (responseCode >= 400)
                {
                    result = Result.ProtocolError;
                    error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
                else
                {
                    result = Result.Success;
                    aborted = false;
                }
            }
            catch (OperationCanceledException)
            {
                result = Result.ConnectionError;
                error = "Request timeout";
            }
            catch (Exception e) when (e is HttpRequestException || e is IOException)
            {
                result = Result.ConnectionError;
                error = "Cannot connect to destination host";
            }
            finally
            {
                downloadHandler?.Close(aborted);
            }
        }

        public void Dispose() => downloadHandler?.Dispose();
    }
}
