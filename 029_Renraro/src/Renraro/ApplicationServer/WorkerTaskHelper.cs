/*
 * Lets test workers emit a log line at a fixed interval while they run.
 */
using Renraro.JobsUtil;
using System;

namespace Renraro.ApplicationServer
{
    public static class WorkerTaskHelper
    {
        public static void DoLogIfNeeded(int logEveryXSeconds, InternalDoLog doLog, ref DateTime nextLogTime , ref int secondCounter)
        {
            if (DateTime.UtcNow >= nextLogTime)
            {
                // Advances from the previous scheduled time rather than from now, so each call
                // after a delay catches up by one interval.
                nextLogTime = nextLogTime.AddSeconds(logEveryXSeconds);
                secondCounter += logEveryXSeconds;
                doLog(Renraro.Jobs.LogLevel.Information, Renraro.Jobs.LogMessageKind.TEST_LogLine, $"Logged line ({secondCounter} sec)", null);
            }
        }
    }
}
