// Loopback HTTP server under the stand-ins of outside services: bound to 127.0.0.1 on a free port,
// it answers each request with the derived server's Handle.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Servers
{
    public abstract class LoopbackServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private int requests;

        protected LoopbackServer()
        {
            Url = "http://127.0.0.1:" + FreePort() + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
        }

        /// <summary>The base address, ending in a slash.</summary>
        public string Url { get; }

        /// <summary>How many requests it has answered.</summary>
        public int Requests => Volatile.Read(ref requests);

        /// <summary>A loopback port that nothing listens on: requests to it fail to connect.</summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Answers one request, on a worker thread; the response is closed after it.</summary>
        protected abstract void Handle(HttpListenerContext context);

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
                try
                {
                    Handle(context);
                }
                catch (Exception)
                {
                    context.Response.StatusCode = 500;
                }
                Interlocked.Increment(ref requests);
                context.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }
}
