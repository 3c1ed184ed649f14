// Stand-in for the Unity engine's WWW: fetches at once, for real, with no outside network.
// http(s)://127.0.0.1/… and http(s)://localhost/… are fetched over HTTP; file://… is read from disk;
// any other http(s)://HOST/PATH is read from the file $WEB_ROOT/HOST/PATH (query dropped) when the
// environment variable WEB_ROOT is set, and otherwise fails as an unreachable host.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public string url { get; }
        public byte[] bytes { get; }
        /// <summary>Null on success, else the failure text.</summary>
        public string error { get; }
        public bool isDone { get { return true; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public override bool keepWaiting { get { return !isDone; } }

        public WWW(string url)
        {
            this.url = url;
            string failure;
            bytes = WebFetch.Get(url, out failure);
            error = failure;
            if (failure != null) Debug.LogWarning("WWW " + url + ": " + failure);
        }

        public void Dispose() { }
    }

    /// <summary>The fetch behind WWW (not a Unity type).</summary>
    internal static class WebFetch
    {
        static readonly HttpClient client = new HttpClient();

        internal static byte[] Get(string url, out string error)
        {
            error = null;
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                error = "Malformed URL";
                return new byte[0];
            }
            if (uri.IsFile) return ReadFile(uri.LocalPath, out error);
            if (uri.Scheme != "http" && uri.Scheme != "https")
            {
                error = "Unsupported protocol";
                return new byte[0];
            }
            if (uri.IsLoopback)
            {
                try
                {
                    using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, uri)))
                    using (var body = new MemoryStream())
                    {
                        response.Content.ReadAsStream().CopyTo(body);
                        if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        return body.ToArray();
                    }
                }
                catch (HttpRequestException e)
                {
                    error = e.Message;
                    return new byte[0];
                }
            }
            string root = Environment.GetEnvironmentVariable("WEB_ROOT");
            if (string.IsNullOrEmpty(root))
            {
                error = "Cannot resolve destination host (no network; set WEB_ROOT to serve " + uri.Host + ")";
                return new byte[0];
            }
            return ReadFile(Path.Combine(root, uri.Host, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/')), out error);
        }

        static byte[] ReadFile(string path, out string error)
        {
            error = null;
            if (File.Exists(path)) return File.ReadAllBytes(path);
            error = "404 Not Found";
            return new byte[0];
        }
    }
}
