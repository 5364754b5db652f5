using System;
using System.Threading;

namespace Renraro.ApiHost
{
    public static class Program
    {
        /// <summary>
        /// Serves the client API on RENRARO_API_URL (default http://127.0.0.1:5090/) until Ctrl+C.
        /// The database is the one RENRARO_CONN names.
        /// </summary>
        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("RENRARO_API_URL") ?? "http://127.0.0.1:5090/";
            using ApiServer server = new ApiServer(prefix);
            server.Start();
            Console.WriteLine("Renraro client API listening on " + prefix);

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            stop.WaitOne();
        }
    }
}
