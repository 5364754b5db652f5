using System;
using System.Threading.Tasks;
using Renraro.ApplicationServer;
using Renraro.Logging;
using Serilog;

namespace Renraro.ApplicationServer.ConsoleApp
{
    class Program
    {
        static async Task Main(string[] args)
        {
            // Start runs before the handlers are attached, so Ctrl+C during startup ends the
            // process at once.
            ZendeNia.Start();
            _logger.Information("Application Server running!");
            Console.WriteLine("Press Ctrl+C to stop.");
            Console.CancelKeyPress += (_, eventArgs) =>
            {
                // Prevent process from terminating when Ctrl+C is pressed.
                eventArgs.Cancel = true;
                // TrySetResult rather than SetResult, because Ctrl+C can fire more than once and
                // ProcessExit can also fire; a second SetResult would throw.
                _taskCompletionSource.TrySetResult(0);
            };
            AppDomain.CurrentDomain.ProcessExit += (_, eventArgs) =>
            {
                // The process exits once this handler returns, so wait here until the stop and
                // log steps after the await have finished.
                _taskCompletionSource.TrySetResult(0);
                _stoppedCompletionSource.Task.Wait();
            };

            // Waiting for Ctrl+C or service stop signal.
            await _taskCompletionSource.Task.ConfigureAwait(false);

            try
            {
                _logger.Information("Stopping Application Server");
                ZendeNia.Stop();
                _logger.Information("Application Server ended!");
            }
            finally
            {
                _stoppedCompletionSource.TrySetResult(0);
            }
        }

        private static ILogger _logger = LoggerFactory.Instance.CreateLogger<Program>();
        private static TaskCompletionSource<int> _taskCompletionSource = new TaskCompletionSource<int>();
        private static TaskCompletionSource<int> _stoppedCompletionSource = new TaskCompletionSource<int>();
    }
}
