// Stand-in for the game's account web service (not its code; an account service is not rebuilt): listens on
// 127.0.0.1 at the port of config.txt's BindAccountURL, records each request's query and answers
// {"result":"ok"}, as a bind that went through.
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
            try
            {
                while (true)
                {
                    HttpListenerContext ctx = listener.GetContext();
                    lock (requests) requests.Add(ctx.Request.Url.PathAndQuery);
                    byte[] body = Encoding.UTF8.GetBytes("{\"result\":\"ok\"}");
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
