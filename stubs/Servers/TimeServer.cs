// Loopback stand-in for any web server read for its clock: answers every request with 204 and an
// HTTP Date header holding the machine's current UTC time.
using System;
using System.Net;
using System.Threading;

namespace Servers
{
    public sealed class TimeServer : LoopbackServer
    {
        private int requests;

        /// <summary>How many requests it has answered.</summary>
        public int Requests => Volatile.Read(ref requests);

        protected override void Handle(HttpListenerContext context)
        {
            Interlocked.Increment(ref requests);
            context.Response.StatusCode = 204;
            context.Response.Headers["Date"] = DateTime.UtcNow.ToString("r");
        }
    }
}
