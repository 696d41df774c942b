// Stand-in for the book portal's chapter topics API (a loopback HTTP server): answers
// GET /chaptertopics/list/withindex/by/chapterId?chapterId=N for a Bearer token with that chapter's
// PDF link and topics (title, page, video) from its own data file, chapter-topics.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Servers
{
    public sealed class ChapterTopicsServer : IDisposable
    {
        private const string TopicsPath = "/chaptertopics/list/withindex/by/chapterId";

        private readonly HttpListener listener = new HttpListener();
        private readonly JsonObject chapters;

        /// <summary>The request lines received, each with its Authorization header.</summary>
        public readonly List<string> Requests = new List<string>();

        public string BaseUrl { get; }

        /// <summary>The endpoint as the app saves it: the chapter id is appended as its value.</summary>
        public string EndPoint => BaseUrl + TopicsPath.TrimStart('/') + "?chapterId";

        public ChapterTopicsServer()
        {
            using (var data = typeof(ChapterTopicsServer).Assembly.GetManifestResourceStream("Servers.chapter-topics.json"))
            using (var reader = new StreamReader(data))
            {
                chapters = JsonNode.Parse(reader.ReadToEnd()).AsObject();
            }

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            BaseUrl = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                var request = context.Request;
                string auth = request.Headers["Authorization"] ?? "";
                lock (Requests) Requests.Add(request.HttpMethod + " " + request.RawUrl + " " + auth);

                int status = 200;
                string body = "";
                if (!auth.StartsWith("Bearer ") || auth.Length <= "Bearer ".Length)
                {
                    status = 401;
                }
                else if (request.Url.AbsolutePath != TopicsPath || !chapters.TryGetPropertyValue(request.QueryString["chapterId"] ?? "", out var chapter))
                {
                    status = 404;
                }
                else
                {
                    var answer = chapter.DeepClone().AsObject();
                    answer["pdfUrl"] = BaseUrl + (string)answer["pdfUrl"];
                    body = answer.ToJsonString();
                }

                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
