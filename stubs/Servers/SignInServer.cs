// Stand-in for the sign-in service's user view (GET with a Bearer token): answers the user it was
// given for that token, and 401 for any other token.
using System.Collections.Concurrent;
using System.Net;
using System.Text;

namespace Servers
{
    public sealed class SignInServer : LoopbackServer
    {
        private readonly ConcurrentDictionary<string, string> users = new ConcurrentDictionary<string, string>();

        public string UserViewUrl => Url + "user/view";

        /// <summary>Signs a user in: the token now stands for that user.</summary>
        public void AddUser(string token, string userName) => users[token] = userName;

        protected override void Handle(HttpListenerContext context)
        {
            string auth = context.Request.Headers["Authorization"] ?? "";
            if (context.Request.Url.AbsolutePath != "/user/view" || !auth.StartsWith("Bearer ") || !users.TryGetValue(auth.Substring(7), out string user))
            {
                context.Response.StatusCode = 401;
                return;
            }
            byte[] body = Encoding.UTF8.GetBytes("{\"message\":\"OK\",\"messageType\":1,\"responseCode\":200,\"item\":{\"userName\":\"" + user + "\"}}");
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(body, 0, body.Length);
        }
    }
}
