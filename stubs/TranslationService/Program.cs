// Stand-in for the DeepL translation service: command line start of TranslationServer.
using System;
using System.Threading;

namespace TranslationServiceStandIn
{
    public static class Program
    {
        /// <summary>TranslationServiceStandIn [prefix] [authKey]; serves until Ctrl+C.</summary>
        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:5081/";
            string authKey = args.Length > 1 ? args[1] : "deepl-key";
            using TranslationServer server = new TranslationServer(prefix, authKey);
            server.Start();
            Console.WriteLine("Translation service stand-in listening on " + prefix);
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
        }
    }
}
