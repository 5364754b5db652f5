using Serilog;
using Serilog.Core;

namespace Renraro.Logging
{
    /// <summary>
    /// Hands out Serilog loggers tagged with the class they log for. Until the program configures
    /// Serilog's global logger, information and above go to the console.
    /// </summary>
    public sealed class LoggerFactory
    {
        public static LoggerFactory Instance { get; } = new LoggerFactory();

        private LoggerFactory()
        {
            if (Log.Logger == Logger.None)
            {
                Log.Logger = new LoggerConfiguration()
                    .MinimumLevel.Information()
                    .WriteTo.Console()
                    .CreateLogger();
            }
        }

        public ILogger CreateLogger<T>()
        {
            return Log.Logger.ForContext<T>();
        }
    }
}
