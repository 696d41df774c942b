// Loopback stand-in for any web server read for its clock: answers every request with 204 and an
// HTTP Date header holding the machine's current UTC time.
using System;
using System.Net;

namespace Servers
{
    public sealed class TimeServer : LoopbackServer
    {
        protected override void Handle(HttpListenerContext context)
        {
            context.Response.StatusCode = 204;
            context.Response.Headers["Date"] = DateTime.UtcNow.ToString("r");
        }
    }
}
