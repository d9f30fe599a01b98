// Stand-in for the game's account web service (not its code; an account service is not rebuilt): listens on
// 127.0.0.1 at the port of config.txt's BindAccountURL, QuickGameLoginURL and ModifyPwdURL, records each request's query
// and answers {"result":"ok","msg":"ok"}, as a bind, a quick-game account or a change of password that went through.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServerStandIn
{
    public class AccountWeb : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly List<string> requests = new List<string>();

        public AccountWeb(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>The path and query of each request so far.</summary>
        public List<string> Requests
        {
            get { lock (requests) return new List<string>(requests); }
        }

        void Serve()
        {
            Serve(listener, delegate(HttpListenerRequest request)
            {
                lock (requests) requests.Add(request.Url.PathAndQuery);
                return "{\"result\":\"ok\",\"msg\":\"ok\"}";
            });
        }

        // answers each request on this thread with the JSON text answer gives, until the listener closes
        internal static void Serve(HttpListener listener, Func<HttpListenerRequest, string> answer)
        {
            try
            {
                while (true)
                {
                    HttpListenerContext ctx = listener.GetContext();
                    byte[] body = Encoding.UTF8.GetBytes(answer(ctx.Request));
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                }
            }
            catch (HttpListenerException) { }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
