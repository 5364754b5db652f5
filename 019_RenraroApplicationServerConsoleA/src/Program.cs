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
                // On exit the runtime gives this handler limited time, so the stop and log steps
                // after the await may not finish.
                _taskCompletionSource.TrySetResult(0);
            };

            // Waiting for Ctrl+C or service stop signal.
            await _taskCompletionSource.Task.ConfigureAwait(false);

            _logger.Information("Stopping Application Server");
            ZendeNia.Stop();
            _logger.Information("Application Server ended!");
        }

        private static ILogger _logger = LoggerFactory.Instance.CreateLogger<Program>();
        private static TaskCompletionSource<int> _taskCompletionSource = new TaskCompletionSource<int>();
    }
}
