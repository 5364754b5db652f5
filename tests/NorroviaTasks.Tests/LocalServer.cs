// Local HTTP stand-in on 127.0.0.1 for the outside servers the add-ins call (ERP web service,
// OData endpoint, GDSN, IceCat, any URL): answers each request through the test's handler and
// keeps what it was sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace NorroviaTasks.Tests
{
    public sealed class LocalServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public LocalServer(Func<string, string, string, (int Status, string Body)> handler)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }

                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    string path = context.Request.Url.PathAndQuery;
                    lock (Requests)
                    {
                        Requests.Add((context.Request.HttpMethod, path, body, context.Request.Headers["Authorization"] ?? context.Request.Headers["SecurityKey"]));
                    }

                    var (status, answer) = handler(context.Request.HttpMethod, path, body);
                    byte[] bytes = Encoding.UTF8.GetBytes(answer ?? string.Empty);
                    context.Response.StatusCode = status;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }

        public string Url { get; }

        /// <summary>Method, path and query, body, and the Authorization (or SecurityKey) header of each request.</summary>
        public List<(string Method, string Path, string Body, string Auth)> Requests { get; } = new List<(string, string, string, string)>();

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
