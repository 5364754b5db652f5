// Stand-in for the OpenAI HTTP API: runs OpenAiStandInServer on 127.0.0.1 until Ctrl+C.
using System;
using System.Threading;

namespace OpenAiStandIn
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 0;
			using (OpenAiStandInServer server = new OpenAiStandInServer(port))
			{
				Console.WriteLine("OpenAI stand-in listening on " + server.BaseUrl);
				ManualResetEventSlim stop = new ManualResetEventSlim();
				Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
				stop.Wait();
			}
		}
	}
}
