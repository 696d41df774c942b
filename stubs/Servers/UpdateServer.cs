// Stand-in for the desktop app's update host: serves the files of one folder (the version
// manifest and the installer) by name; the query string is ignored, a missing file is a 404.
using System.IO;
using System.Net;

namespace Servers
{
    public sealed class UpdateServer : LoopbackServer
    {
        private readonly string folder;

        public UpdateServer(string folder)
        {
            this.folder = folder;
        }

        public string ManifestUrl => Url + "version.json";

        protected override void Handle(HttpListenerContext context)
        {
            string path = Path.Combine(folder, Path.GetFileName(context.Request.Url.AbsolutePath));
            if (!File.Exists(path))
            {
                context.Response.StatusCode = 404;
                return;
            }
            byte[] body = File.ReadAllBytes(path);
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
        }
    }
}
