using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace AppServer.Tests
{
    /// <summary>An SMTP server on 127.0.0.1 that accepts every message and keeps it (envelope and data).</summary>
    public class SmtpSink : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public SmtpSink()
        {
            listener.Start();
            _ = acceptAsync();
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public BlockingCollection<string> Messages { get; } = new BlockingCollection<string>();

        async Task acceptAsync()
        {
            try
            {
                while (true)
                {
                    var client = await listener.AcceptTcpClientAsync();
                    _ = Task.Run(() => serve(client));
                }
            }
            catch (ObjectDisposedException) { }
            catch (SocketException) { }
        }

        void serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            using (var reader = new StreamReader(stream, Encoding.ASCII))
            using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                writer.WriteLine("220 localhost SMTP");
                var message = new StringBuilder();
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string command = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line.ToUpperInvariant();
                    if (command == "DATA")
                    {
                        writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
                        while ((line = reader.ReadLine()) != null && line != ".")
                            message.AppendLine(line);
                        Messages.Add(message.ToString());
                        message.Clear();
                        writer.WriteLine("250 OK");
                    }
                    else if (command == "QUIT")
                    {
                        writer.WriteLine("221 Bye");
                        return;
                    }
                    else
                    {
                        if (command == "MAIL" || command == "RCPT")
                            message.AppendLine(line);
                        writer.WriteLine("250 OK");
                    }
                }
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
