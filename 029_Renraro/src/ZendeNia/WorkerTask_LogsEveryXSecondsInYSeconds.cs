/*
 * A test task that runs for StopAfterYSecs seconds, polling every 100 ms. On each turn it reports
 * progress and lets the shared helper log every LogEveryXSeconds. After the loop it logs once more
 * and returns a success message.
 */
using Renraro.Actions;
using Renraro.Jobs;
using Renraro.Model;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZendeNia
{
    class WorkerTask_LogsEveryXSecondsInYSeconds : IWorkerTask
    {
        public async Task<JobOutputBase> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
        {
            internalLog(LogLevel.Debug, LogMessageKind.Test_LEveryXLeverYSecondsbegin, "LogEveryXSecondsInYSeconds started...");

            var jobActionTyped = jobAction as JobAction_TestJob_LogsEveryXSecondsInYSeconds;

            var startTime = DateTime.UtcNow;
            var endTime = startTime.AddSeconds(jobActionTyped.StopAfterYSecs.Value);
            // The first log falls due one interval after the start.
            var nextLogTime = startTime.AddSeconds(jobActionTyped.LogEveryXSeconds.Value);
            var secondCounter = 0;
            while (DateTime.UtcNow <= endTime)
            {
                // The token is checked here only when CancellationHandling is unset or OnlyBefore.
                // The Task.Delay below still observes it in every case.
                if (!jobActionTyped.CancellationHandling.HasValue || jobActionTyped.CancellationHandling == Renraro.Jobs.CancellationHandling.OnlyBefore)
                {
                    token.ThrowIfCancellationRequested();
                }

                // Progress is passed as a function for the callee to evaluate. For example, a
                // 10-second run with 2.5 s left gives 100 * (1 - 0.25) = 75.
                internalWorkerProgress(job, () => (byte)(100.0 * (1.0 - (endTime - DateTime.UtcNow).TotalSeconds / (endTime - startTime).TotalSeconds)));

                WorkerTaskHelper.DoLogIfNeeded(jobActionTyped.LogEveryXSeconds.Value, internalLog, ref nextLogTime, ref secondCounter);

                await Task.Delay(100, token);
            }

            // Final log
            WorkerTaskHelper.DoLogIfNeeded(jobActionTyped.LogEveryXSeconds.Value, internalLog, ref nextLogTime, ref secondCounter);

            var res = new JobOutput_Message($"Succes: Done logging for {jobActionTyped.StopAfterYSecs.Value} seconds!");

            internalLog(LogLevel.Debug, LogMessageKind.Test_LEveryXLeverYSecondsend, "LogEveryXSecondsInYSeconds completed");

            return res;
        }
    }
}
