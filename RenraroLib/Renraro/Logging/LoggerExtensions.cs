using Serilog;

namespace Renraro.Logging
{
    /// <summary>
    /// The Microsoft.Extensions.Logging call form on the factory's Serilog loggers.
    /// </summary>
    public static class LoggerExtensions
    {
        public static void LogInformation(this ILogger logger, string message)
        {
            logger.Information("{Message:l}", message);
        }
    }
}
