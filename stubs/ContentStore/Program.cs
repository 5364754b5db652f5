// Stand-in for the Content Store service: command line start of ContentStoreServer.
using System;
using System.Threading;

namespace ContentStoreStandIn
{
    public static class Program
    {
        /// <summary>
        /// ContentStoreStandIn [prefix] [clientId] [clientSecret]; serves until Ctrl+C.
        /// </summary>
        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            string clientId = args.Length > 1 ? args[1] : "renraro";
            string clientSecret = args.Length > 2 ? args[2] : "secret";

            using ContentStoreServer server = new ContentStoreServer(prefix, clientId, clientSecret);
            server.Start();
            Console.WriteLine("Content Store stand-in listening on " + prefix);

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
        }
    }
}
