// Stand-in for UnityEngine.WWW and WWWForm (not Unity's code). It reads file paths (file:// or plain, relative
// ones from the player's folder, a query after '?' ignored) and HTTP on this machine (127.0.0.1, localhost); any other host gives an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }

        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => EscapeField(f.Key) + "=" + EscapeField(f.Value)))); } }

        static string EscapeField(string s) { return Uri.EscapeDataString(s); }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task<byte[]> task;
        string _error;
        byte[] _bytes;

        public WWW(string url) : this(url, (byte[])null) { }

        public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data) { }

        public WWW(string url, byte[] postData)
        {
            Uri uri;
            string path = url.Split('?')[0];
            if (url.StartsWith("file://")) path = path.Substring("file://".Length);
            else if (!url.Contains("://")) path = Path.Combine(AppContext.BaseDirectory, path);
            if (!url.Contains("://") || url.StartsWith("file://"))
            {
                if (File.Exists(path)) _bytes = File.ReadAllBytes(path);
                else _error = "Couldn't open file " + path;
            }
            else if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == "http" || uri.Scheme == "https")
                     && (uri.Host == "127.0.0.1" || uri.Host == "localhost"))
                task = Fetch(uri, postData);
            else _error = "Cannot resolve destination host";
        }

        async Task<byte[]> Fetch(Uri uri, byte[] postData)
        {
            HttpResponseMessage r;
            if (postData == null) r = await http.GetAsync(uri);
            else
            {
                ByteArrayContent body = new ByteArrayContent(postData);
                body.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                r = await http.PostAsync(uri, body);
            }
            if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
            return await r.Content.ReadAsByteArrayAsync();
        }

        public bool isDone { get { return task == null || task.IsCompleted; } }

        public string error
        {
            get
            {
                if (task != null && task.IsFaulted && _error == null) _error = task.Exception.GetBaseException().Message;
                return isDone ? _error : null;
            }
        }

        public byte[] bytes
        {
            get
            {
                if (task != null && task.IsCompletedSuccessfully) return task.Result;
                return _bytes ?? new byte[0];
            }
        }

        public string text { get { return isDone ? Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF') : string.Empty; } }

        /// <summary>
        /// Gives a new empty Texture2D whatever the bytes hold, unlike Unity, which decodes the
        /// downloaded image.
        /// </summary>
        public Texture2D texture { get { return isDone && error == null ? new Texture2D() : null; } }

        public void Dispose() { }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? string.Empty).Replace("%20", "+"); }

        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? string.Empty).Replace("+", " ")); }
    }
}
