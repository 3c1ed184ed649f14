// Stand-in for the Unity engine's WWW: fetches (GET, or POST when given post data) at once, for real,
// with no outside network. http(s)://127.0.0.1/… and http(s)://localhost/… go over HTTP; file://… is
// read from disk; any other http(s)://HOST/PATH goes where the environment variable WEB_ROOT points:
// a folder (GET reads the file WEB_ROOT/HOST/PATH, query dropped; POST fails, as at a file server),
// or a server http://127.0.0.1:PORT (the request goes to WEB_ROOT/HOST/PATH). Unset, it fails as an
// unreachable host.
using System;
using System.Collections.Generic;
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

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            string failure;
            bytes = WebFetch.Send(url, postData, headers, out failure);
            error = failure;
            if (failure != null) Debug.LogWarning("WWW " + url + ": " + failure);
        }

        public void Dispose() { }
    }

    /// <summary>The fetch behind WWW (not a Unity type).</summary>
    internal static class WebFetch
    {
        static readonly HttpClient client = new HttpClient();

        internal static byte[] Send(string url, byte[] postData, Dictionary<string, string> headers, out string error)
        {
            error = null;
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                error = "Malformed URL";
                return new byte[0];
            }
            if (uri.IsFile && postData == null) return ReadFile(uri.LocalPath, out error);
            if (uri.Scheme != "http" && uri.Scheme != "https")
            {
                error = "Unsupported protocol";
                return new byte[0];
            }
            if (uri.IsLoopback) return Http(uri, postData, headers, out error);
            string root = Environment.GetEnvironmentVariable("WEB_ROOT");
            if (string.IsNullOrEmpty(root))
            {
                error = "Cannot resolve destination host (no network; set WEB_ROOT to serve " + uri.Host + ")";
                return new byte[0];
            }
            if (root.StartsWith("http://", StringComparison.Ordinal))
                return Http(new Uri(root.TrimEnd('/') + "/" + uri.Host + uri.PathAndQuery), postData, headers, out error);
            if (postData != null)
            {
                error = "405 Method Not Allowed";
                return new byte[0];
            }
            return ReadFile(Path.Combine(root, uri.Host, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/')), out error);
        }

        static byte[] Http(Uri uri, byte[] postData, Dictionary<string, string> headers, out string error)
        {
            error = null;
            if (!uri.IsLoopback)
            {
                error = "Cannot resolve destination host (no network)";
                return new byte[0];
            }
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (var header in headers)
                        if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                            request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            try
            {
                using (HttpResponseMessage response = client.Send(request))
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

        static byte[] ReadFile(string path, out string error)
        {
            error = null;
            if (File.Exists(path)) return File.ReadAllBytes(path);
            error = "404 Not Found";
            return new byte[0];
        }
    }
}
