// Plain stand-in for the server that receives corrupt-save reports: an HTTP server on 127.0.0.1 that
// keeps the body of each POST as a file in a folder, named by the last part of its path (the report's
// id). Point the report address's host at it with WEB_ROOT=<the address Start returns>; with nothing
// listening the post fails.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;

namespace PlatformServices
{
    public class SaveReportServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string folder;

        /// <summary>The server's address, http://127.0.0.1:PORT.</summary>
        public string Address { get; }

        /// <summary>Starts a server on a free port of 127.0.0.1 that keeps the reports in folder.</summary>
        public SaveReportServer(string folder)
        {
            this.folder = folder;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Address = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Address + "/");
            listener.Start();
            listener.BeginGetContext(Receive, null);
        }

        void Receive(IAsyncResult result)
        {
            HttpListenerContext context;
            try { context = listener.EndGetContext(result); }
            catch (Exception) { return; } // stopped
            listener.BeginGetContext(Receive, null);
            string id = Path.GetFileName(context.Request.Url.AbsolutePath.TrimEnd('/'));
            foreach (char c in Path.GetInvalidFileNameChars()) id = id.Replace(c, '_');
            Directory.CreateDirectory(folder);
            using (FileStream file = File.Create(Path.Combine(folder, id + ".json")))
                context.Request.InputStream.CopyTo(file);
            Debug.LogFormat("SaveReportServer: received report {0} ({1} bytes)", id, context.Request.ContentLength64);
            context.Response.StatusCode = 200;
            context.Response.Close();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
