/*
 * Test task that waits FailsAfterXSeconds while logging once a second, then either throws or
 * completes depending on the attempt number, so that retry handling can be exercised. It polls
 * every 100 ms and honours cancellation at each poll and during each delay.
 */
using Renraro.Jobs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.ApplicationServer {
    class WorkerTask_FailsAfterXSec_OnlyFirstYAttempts : IWorkerTask {

        public async Task<List<JobOutputBase>> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog) { 

            List<JobOutputBase> jobOutputs = new();

            internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_LogEveryXSecondsInYSeconds_Start, "LogEveryXSecondsInYSeconds Started");

            var jobActionTyped = jobAction as JobAction_TestJob_FailsAfterXSec;
            var startTime = DateTime.UtcNow;

            int logEveryXSeconds = 1; // hardcoded until we ever wat a faster logging
            var nextLogTime = startTime.AddSeconds(logEveryXSeconds);
            int secondCounter = 0;
            var failAtTime = startTime.AddSeconds(jobActionTyped.FailsAfterXSeconds!.Value);
            // Example: with OnlyFailFirstYAttempts 2, attempts 1 and 2 throw and attempt 3
            // succeeds with 'Did it in 3 attempt(s)!'; when it is null, every attempt throws.
            var doFailInThisAttempt =  jobActionTyped.OnlyFailFirstYAttempts == null ? true : attemptNo <= jobActionTyped.OnlyFailFirstYAttempts.Value;
            
            bool succeeded = false;
            while (!succeeded) {
                token.ThrowIfCancellationRequested();

                // These are passed by ref so the helper can advance the next log time and the
                // second counter across polls.
                WorkerTaskHelper.DoLogIfNeeded(logEveryXSeconds, internalLog, ref nextLogTime, ref secondCounter);

                if (DateTime.UtcNow >= failAtTime) {
                    if (doFailInThisAttempt) {
                        throw new Exception("Test intentionally excepted with this exception!");
                    } else {
                        // Don't fail this attempt, but get out of while loop to complete the job.
                        succeeded = true;
                    }
                }

                // This delay also runs once after succeeded is set, before the loop re-checks it.
                await Task.Delay(100, token);
            }
            
            jobOutputs.Add(new JobOutput_Message($"Did it in {attemptNo} attempt(s)!"));

            internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_LogEveryXSecondsInYSeconds_Completed, "LogEveryXSecondsInYSeconds completed");

            return jobOutputs;
        }
    }
}
