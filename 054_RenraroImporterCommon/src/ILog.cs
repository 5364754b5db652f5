/*
 * Log sink that takes entries per session with level, phase, time, optional duration and
 * exception, then completes.
 */
using System;

namespace Renraro.ImporterCommon
{
    public interface ILog
    {
        void Log(int sessionId, LogLevel logLevel, ImportPhase phase, DateTime entryAdded, TimeSpan? duration, string message, Exception exception = null);
        void Complete(Exception exception);
    }
}
