using Renraro.Jobs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.ApplicationServer {
    class WorkerTask_LogsEveryXSecondsInYSeconds : IWorkerTask {

        public async Task<List<JobOutputBase>> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog) {

            List<JobOutputBase> jobOutputs = new();

            internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_LogEveryXSecondsInYSeconds_Start, "LogEveryXSecondsInYSeconds started...");

            var jobActionTyped = jobAction as JobAction_TestJob_LogsEveryXSecondsInYSeconds;
            var startTime = DateTime.UtcNow;
            var endTime = startTime.AddSeconds(jobActionTyped.StopAfterYSecs!.Value);

            var nextLogTime = startTime.AddSeconds(jobActionTyped.LogEveryXSeconds!.Value);
            int secondCounter = 0;

            // An action that can be cancelled checks and waits on the job's token; any other
            // waits on no token, so neither the check nor the delay below ends it.
            var loopToken = (jobActionTyped.CancellationHandling == null || jobActionTyped.CancellationHandling == CancellationHandling.CanBeCanceled) ? token : CancellationToken.None;

            // Progress is 100 times the elapsed fraction. For example, in a 30 s run with 12 s
            // left it is 100 * (1 - 12/30) = 60. The loop runs while now <= endTime.
            while (DateTime.UtcNow <= endTime) {

                loopToken.ThrowIfCancellationRequested();

                // Close your eyes now!!!! we are exposing a nullable struct (Nullable<byte>) to trick scheduler into using it.
                internalWorkerProgress(job, 
                    () => ((byte)(100 * (1d - ((endTime - DateTime.UtcNow).TotalSeconds / (endTime - startTime).TotalSeconds))))
                    );

                WorkerTaskHelper.DoLogIfNeeded(jobActionTyped.LogEveryXSeconds.Value, internalLog, ref nextLogTime, ref secondCounter);

                // With CancellationToken.None this wait cannot be cut short, so only the end time
                // stops the loop.
                await Task.Delay(100, loopToken);
            }

            // Finish with a log to make up for cancellation
            WorkerTaskHelper.DoLogIfNeeded(jobActionTyped.LogEveryXSeconds.Value, internalLog, ref nextLogTime, ref secondCounter);

            // The message reports the configured duration, not the measured one.
            jobOutputs.Add(new JobOutput_Message($"Succes: Done logging for {jobActionTyped.StopAfterYSecs.Value} seconds!"));

            internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_LogEveryXSecondsInYSeconds_Completed, "LogEveryXSecondsInYSeconds completed");

            return jobOutputs;
        }
    }
}
