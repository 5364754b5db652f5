namespace Renraro.Jobs
{
    public interface IJobLogProxy
    {
        void Log(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details);

        void LogFromMaintenanceTask(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null);
    }
}
