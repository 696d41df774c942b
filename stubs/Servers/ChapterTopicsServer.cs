// Stand-in for the book portal's chapter topics API (a loopback HTTP server): answers
// GET /chaptertopics/list/withindex/by/chapterId?chapterId=N for a Bearer token with that chapter's
// PDF link and topics (title, page, video) from its own data file, chapter-topics.json.
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

namespace Servers
{
    public sealed class ChapterTopicsServer : LoopbackServer
    {
        private const string TopicsPath = "/chaptertopics/list/withindex/by/chapterId";

        private readonly JsonObject chapters;

        /// <summary>The request lines received, each with its Authorization header.</summary>
        public readonly List<string> RequestLines = new List<string>();

        /// <summary>The endpoint as the app saves it: the chapter id is appended as its value.</summary>
        public string EndPoint => Url + TopicsPath.TrimStart('/') + "?chapterId";

        public ChapterTopicsServer()
        {
            using (var data = typeof(ChapterTopicsServer).Assembly.GetManifestResourceStream("Servers.chapter-topics.json"))
            using (var reader = new StreamReader(data))
            {
                chapters = JsonNode.Parse(reader.ReadToEnd()).AsObject();
            }
        }

        protected override void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            string auth = request.Headers["Authorization"] ?? "";
            lock (RequestLines) RequestLines.Add(request.HttpMethod + " " + request.RawUrl + " " + auth);

            string body = "";
            if (!auth.StartsWith("Bearer ") || auth.Length <= "Bearer ".Length)
            {
                context.Response.StatusCode = 401;
            }
            else if (request.Url.AbsolutePath != TopicsPath || !chapters.TryGetPropertyValue(request.QueryString["chapterId"] ?? "", out var chapter))
            {
                context.Response.StatusCode = 404;
            }
            else
            {
                var answer = chapter.DeepClone().AsObject();
                answer["pdfUrl"] = Url + (string)answer["pdfUrl"];
                body = answer.ToJsonString();
            }

            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
