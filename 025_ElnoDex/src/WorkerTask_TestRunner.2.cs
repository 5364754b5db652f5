/*
 * Test task bodies that share the worker task signature, used to exercise scheduling, retries and
 * cancellation. One logs on a fixed interval until a time limit, one logs each second and throws
 * after a delay only on early attempts, and one logs every second without end. The first two poll
 * every 100 ms, check the token on each pass and compare times rounded to whole seconds.
 */
using Renraro.DateTimeUtil;
using Renraro.Scheduling;
using Pims.Dal;
using System;
using System.Threading;
using static ElnoDex.TaskActionExtension;

namespace ElnoDex
{
	public static class WorkerTask_TestRunner
	{
        public static void LogsEveryXSecondsInYSeconds(
            TaskAction taskAction,
            int attemptNo,
            CancellationToken token,
            Action<LogLevel, LogMessageKind, string, string> doLog)
        {
            DateTime startedAt =
                DateTimeHelper.RoundToSeconds(TaskHelper.GetUtcNow(), DateTimeKind.Utc);

            // Both settings are read with .Value, so a null value throws here. Example: X = 3 and
            // Y = 10 logs at 3, 6 and 9 seconds; the next target, 12, lies past the stop time.
            DateTime hardStopAt = startedAt.AddSeconds(taskAction.StopAfterYSecs.Value);
            DateTime nextLogAt = startedAt.AddSeconds(taskAction.LogEveryXSeconds.Value);

            int secondsLogged = 0;

            while (DateTimeHelper.RoundToSeconds(TaskHelper.GetUtcNow(), DateTimeKind.Utc) <= hardStopAt)
            {
                token.ThrowIfCancellationRequested();

                if (DateTimeHelper.RoundToSeconds(TaskHelper.GetUtcNow(), DateTimeKind.Utc) >= nextLogAt)
                {
                    // Counts scheduled seconds, not measured elapsed time.
                    secondsLogged += taskAction.LogEveryXSeconds.Value;

                    doLog(LogLevel.Info, LogMessageKind.QueryDetail_900,
                        $"Logged line ({secondsLogged} sec)", null);

                    // Advancing from the previous target rather than from now keeps the schedule
                    // fixed; after a stall, successive passes log one line each until it catches
                    // up.
                    nextLogAt = nextLogAt.AddSeconds(taskAction.LogEveryXSeconds.Value);
                }

                Thread.Sleep(100);
            }
        }

        public static void FailsAfterXSec_OnlyFirstYAttempts(
            TaskAction taskAction,
            int attemptNo,
            CancellationToken token,
            Action<LogLevel, LogMessageKind, string, string> doLog)
        {
            DateTime startedAt =
                DateTimeHelper.RoundToSeconds(TaskHelper.GetUtcNow(), DateTimeKind.Utc);

            DateTime nextLogAt = startedAt.AddSeconds(1);

            int secondsLogged = 0;

            // Unlike the log schedule, the failure deadline uses unrounded time.
            DateTime failureTime = TaskHelper.GetUtcNow().AddSeconds(taskAction.FailsAfterXSeconds.Value);
            // A null limit fails every attempt; a limit of 2 fails attempts 1 and 2, and attempt 3
            // returns normally once the delay has passed.
            bool shouldFail = taskAction.OnlyFailFirstYAttempts == null || attemptNo <= taskAction.OnlyFailFirstYAttempts.Value;


            bool finished = false;
            while (!finished)
            {
                token.ThrowIfCancellationRequested();

                if (DateTimeHelper.RoundToSeconds(TaskHelper.GetUtcNow(), DateTimeKind.Utc) >= nextLogAt)
                {
                    secondsLogged++;

                    doLog(LogLevel.Info, LogMessageKind.QueryDetail_900,
                        $"Logged line ({secondsLogged} sec)", null);

                    nextLogAt = nextLogAt.AddSeconds(1);
                }

                if (TaskHelper.GetUtcNow() >= failureTime)
                {
                    if (shouldFail)
                    {
                        throw new Exception($"Test intentionally excepted with this exception!");
                    }

                    // The deadline was reached on an attempt that should not fail, so the method
                    // returns normally.
                    finished = true;
                }

                Thread.Sleep(100);
            }
        }

        public static void RunsIndefinitely(
            TaskAction taskAction,
            int attemptNo,
            CancellationToken token,
            Action<LogLevel, LogMessageKind, string, string> doLog)
        {
            int secondsLogged = 0;

            // The loop has no exit condition and no token check, so it never returns normally.
            while (true)
            {
                secondsLogged++;

                doLog(LogLevel.Info, LogMessageKind.QueryDetail_900,
                    $"Logged line ({secondsLogged} sec)", "");

                Thread.Sleep(1000);
            }
        }

    }
}
