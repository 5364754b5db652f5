/*
 * A test task that polls every 100 ms and logs through the shared helper. Once FailsAfterXSeconds
 * have passed since start, it either throws or finishes. Early attempts throw, and later ones
 * return a message naming the attempt number.
 */
using Renraro.Jobs;
using Renraro.Model;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZendeNia
{
    class WorkerTask_FailsAfterXSec_OnlyFirstYAttempts : IWorkerTask
    {
        public async Task<JobOutputBase> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
        {
            internalLog(LogLevel.Debug, LogMessageKind.Test_LEveryXLeverYSecondsbegin, "LogEveryXSecondsInYSeconds Started");

            var jobActionTyped = jobAction as JobAction_TestJob_FailsAfterXSec;

            var startTime = DateTime.UtcNow;
            var logEveryXSeconds = 1;
            var nextLogTime = startTime.AddSeconds(logEveryXSeconds);
            var secondCounter = 0;
            // FailsAfterXSeconds must be set; reading .Value on a null nullable throws
            // InvalidOperationException.
            var failAtTime = startTime.AddSeconds(jobActionTyped.FailsAfterXSeconds.Value);

            // With OnlyFailFirstYAttempts = 2, attempts 1 and 2 throw and attempt 3 succeeds; when
            // it is null, every attempt fails.
            var doFailInThisAttempt = jobActionTyped.OnlyFailFirstYAttempts == null || attemptNo <= jobActionTyped.OnlyFailFirstYAttempts;

            var succeeded = false;

            while (!succeeded)
            {
                token.ThrowIfCancellationRequested();

                // nextLogTime and secondCounter are passed by ref so the helper's schedule carries
                // over between loop turns.
                WorkerTaskHelper.DoLogIfNeeded(logEveryXSeconds, internalLog, ref nextLogTime, ref secondCounter);
                if (DateTime.UtcNow >= failAtTime)
                {
                    if (doFailInThisAttempt)
                    {
                        throw new Exception("Test intentionally excepted with this exception!");
                    }
                    else
                    {
                        succeeded = true;
                    }
                }

                // The delay also observes the token, so cancellation during the wait ends the task
                // with a TaskCanceledException.
                await Task.Delay(100, token);
            }

            var res = new JobOutput_Message($"Did it in {attemptNo} attempt(s)!");

            internalLog(LogLevel.Debug, LogMessageKind.Test_LEveryXLeverYSecondsend, "LogEveryXSecondsInYSeconds completed");

            return res;
        }
    }
}
