// Example host: a local stand-in for a remote site's cache service on 127.0.0.1: answers the SOAP
// Remove(type, id) call and reports which cache entry ("type/id") it was told to drop.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;

namespace EPiServerHost
{
    public sealed class RemoteSiteStandIn : IDisposable
    {
        private const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string Service = "http://schemas.episerver.com/WebServices/v4/";

        private readonly HttpListener _listener = new HttpListener();
        private readonly ManualResetEvent _removed = new ManualResetEvent(false);
        private string _lastRemoved;

        /// <summary>The stand-in on 127.0.0.1; host is the name its URL gives (127.0.0.1, localhost).</summary>
        public RemoteSiteStandIn(string host)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://" + host + ":" + port;
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get; private set; }

        /// <summary>The "type/id at path" of the first Remove call, or null on timeout.</summary>
        public string WaitForRemove(TimeSpan timeout)
        {
            return _removed.WaitOne(timeout) ? _lastRemoved : null;
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }

                XmlDocument request = new XmlDocument();
                using (StreamReader reader = new StreamReader(context.Request.InputStream))
                    request.LoadXml(reader.ReadToEnd());
                XmlNamespaceManager ns = new XmlNamespaceManager(request.NameTable);
                ns.AddNamespace("s", Soap);
                ns.AddNamespace("c", Service);
                XmlNode remove = request.SelectSingleNode("/s:Envelope/s:Body/c:Remove", ns);
                string key = remove.SelectSingleNode("c:type", ns).InnerText + "/" + remove.SelectSingleNode("c:id", ns).InnerText;

                byte[] response = System.Text.Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + Soap + "\"><soap:Body><RemoveResponse xmlns=\"" + Service + "\" /></soap:Body></soap:Envelope>");
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(response, 0, response.Length);
                context.Response.Close();

                _lastRemoved = key + " at " + context.Request.Url.AbsolutePath;
                _removed.Set();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
