// Stand-in for the game's customer-service web (webgm of StreamingAssets/sdk/comm.ini; not its code, a GM
// service is not rebuilt): keeps the questions players send, per account, in memory. `send` opens a question
// (or adds to one, with pid), `query/.../type/deal|close/p/N` lists open or closed questions five a page,
// `query/.../pid/P/type/dealinfo|closeinfo` gives a question's messages newest first, `execute/.../pid/P/type/1`
// closes it and type 2 removes it. Reply(pid, text) is the GM answering.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace GameServerStandIn
{
    public class CustomerServiceWeb : IDisposable
    {
        const int PageSize = 5;

        class Question
        {
            public int pid, type;
            public string account, title;
            public bool closed, replied;
            public List<Dictionary<string, object>> messages = new List<Dictionary<string, object>>();
        }

        readonly HttpListener listener = new HttpListener();
        readonly List<Question> questions = new List<Question>();
        int lastPid; // a removed question's pid is not given again

        public CustomerServiceWeb(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>The GM answers question pid.</summary>
        public void Reply(int pid, string content)
        {
            lock (questions)
            {
                Question q = questions.First(x => x.pid == pid);
                Add(q, content, 1);
                q.replied = true;
            }
        }

        /// <summary>Titles of an account's questions, open (or closed) ones.</summary>
        public List<string> Titles(string account, bool closed)
        {
            lock (questions) return questions.Where(q => q.account == account && q.closed == closed).Select(q => q.title).ToList();
        }

        static void Add(Question q, string content, int isGm)
        {
            q.messages.Insert(0, new Dictionary<string, object> { { "pid", q.pid }, { "content", content },
                { "posttime", DateTimeOffset.UtcNow.ToUnixTimeSeconds() }, { "is_gm", isGm } });
        }

        // path segments name/value/name/value ... after the action
        static Dictionary<string, string> Args(string[] parts)
        {
            Dictionary<string, string> args = new Dictionary<string, string>();
            for (int i = 1; i + 1 < parts.Length; i += 2) args[parts[i]] = Uri.UnescapeDataString(parts[i + 1]);
            return args;
        }

        object Answer(HttpListenerRequest request)
        {
            string[] parts = request.Url.AbsolutePath.Trim('/').Split('/');
            lock (questions)
            {
                if (parts[0] == "send")
                {
                    Dictionary<string, string> form = new Dictionary<string, string>();
                    foreach (string pair in new StreamReader(request.InputStream).ReadToEnd().Split('&'))
                    {
                        string[] kv = pair.Split('=');
                        if (kv.Length == 2) form[Uri.UnescapeDataString(kv[0].Replace('+', ' '))] = Uri.UnescapeDataString(kv[1].Replace('+', ' '));
                    }
                    Question q;
                    if (form.ContainsKey("pid"))
                        q = questions.First(x => x.pid.ToString() == form["pid"]);
                    else
                    {
                        q = new Question { pid = ++lastPid, account = form["account"], title = form["title"], type = int.Parse(form["type"]) };
                        questions.Add(q);
                    }
                    Add(q, form["desc"], 0);
                    return new { ret = 1 };
                }
                Dictionary<string, string> args = Args(parts);
                Question one = args.ContainsKey("pid") ? questions.FirstOrDefault(x => x.pid.ToString() == args["pid"] && x.account == args["account"]) : null;
                if (parts[0] == "execute")
                {
                    if (one == null) return new { ret = 0 };
                    if (args["type"] == "1") one.closed = true;
                    else questions.Remove(one);
                    return new { ret = 1 };
                }
                if (args.ContainsKey("pid"))
                    return one == null ? (object)new { ret = 0 } : one.messages;
                List<Question> list = questions.Where(q => q.account == args["account"] && q.closed == (args["type"] == "close")).ToList();
                int page = int.Parse(args["p"]) - 1;
                return new
                {
                    ret = 1,
                    count = list.Count,
                    reply = list.Count(q => q.replied),
                    desc = list.Skip(page * PageSize).Take(PageSize).Select(q => new { q.pid, q.type, q.title, is_reply = q.replied ? 1 : 0 }),
                };
            }
        }

        void Serve()
        {
            AccountWeb.Serve(listener, request => JsonConvert.SerializeObject(Answer(request)));
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
