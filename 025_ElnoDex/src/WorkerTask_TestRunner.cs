using System;
using System.Threading;
using Renraro.DateTimeUtil;

using LogLevel = Renraro.Scheduling.LogLevel;
using LogMessageKind = Renraro.Scheduling.LogMessageKind;
using TaskAction = Renraro.Scheduling.TaskAction;
using TaskHelper = Renraro.Scheduling.TaskHelper;

namespace ElnoDex
{
    /// <summary>
    /// Test job bodies selected by task configuration; each logs through doLog and honours the
    /// token only where it checks it.
    /// </summary>
    internal static class WorkerTask_TestRunner
    {
        public static void LogsEveryXSecondsInYSeconds(TaskAction taskAction, int attemptNo, CancellationToken token, Action<LogLevel, LogMessageKind, string,
            string> doLog)
        {
                //// Log every X seconds, total for Y seconds
                //Type = "WrkTestRunner", LogEveryXSeconds = 5, StopAfterYSecs = 20
            var startTime = TaskHelper.GetUtcNow().RoundToSeconds(DateTimeKind.Utc);
            // StopAfterYSecs and LogEveryXSeconds must be set; a null value throws
            // InvalidOperationException here.
            var stopAtTime = startTime.AddSeconds(taskAction.StopAfterYSecs!.Value);
            // With LogEveryXSeconds = 5 and StopAfterYSecs = 20, lines are logged at 5, 10, 15 and
            // 20 seconds.
            var nextLogTime = startTime.AddSeconds(taskAction.LogEveryXSeconds!.Value);
            int sumSeconds = 0;
            // Comparison is inclusive, so the line due exactly at stopAtTime is still logged.
            while (TaskHelper.GetUtcNow().RoundToSeconds(DateTimeKind.Utc) <= stopAtTime)
            {
                token.ThrowIfCancellationRequested();

                // Times are rounded to whole seconds, so a line fires within about 100 ms of its
                // due second.
                if (TaskHelper.GetUtcNow().RoundToSeconds(DateTimeKind.Utc) >= nextLogTime)
                {
                    sumSeconds += taskAction.LogEveryXSeconds.Value;
                    doLog(LogLevel.Info, LogMessageKind.ManualTaskRunOnly, $"Logged line ({sumSeconds} sec)", null);
                    // Advancing from the previous due time rather than from now keeps the schedule
                    // from drifting.
                    nextLogTime = nextLogTime.AddSeconds(taskAction.LogEveryXSeconds.Value);
                }
                
                // Short sleep keeps the loop responsive to cancellation while still polling the
                // clock.
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Fails with an exception after FailsAfterXSeconds, but only while attemptNo is within
        /// OnlyFailFirstYAttempts; later attempts return normally.
        /// </summary>
        public static void FailsAfterXSec_OnlyFirstYAttempts(TaskAction taskAction, int attemptNo, CancellationToken token, Action<LogLevel, LogMessageKind, 
		    string, string> doLog)
        {
			//// Log every 1 seconds, until fail after X seconds, if attempt <= Y
			/// Type = "WrkTestRunner", UseSilentException = 1, OnlyFailFirstYAttempt = 2, FailsAfterXSeconds = 3

                var startTime = TaskHelper.GetUtcNow().RoundToSeconds(DateTimeKind.Utc);
                var nextLogTime = startTime.AddSeconds(1);
                int sumSeconds = 0;

                // Not rounded, unlike nextLogTime, so the failure happens at the exact offset from
                // start.
                DateTime failAtTime = TaskHelper.GetUtcNow().AddSeconds(taskAction.FailsAfterXSeconds!.Value);
                // A null OnlyFailFirstYAttempts means every attempt fails; with 2, attempts 1 and
                // 2 throw and attempt 3 completes.
                bool shouldFail = taskAction.OnlyFailFirstYAttempts == null || attemptNo <= taskAction.OnlyFailFirstYAttempts.Value; // Check if we are to fail only on the first Y attempts
                bool failed = false;

                while (!failed)
                {
                    token.ThrowIfCancellationRequested();
                    
                    if (TaskHelper.GetUtcNow().RoundToSeconds(DateTimeKind.Utc) >= nextLogTime)
                    {
                        sumSeconds += 1;
                        doLog(LogLevel.Info, LogMessageKind.ManualTaskRunOnly, $"Logged line ({sumSeconds} sec)", null);
                        nextLogTime = nextLogTime.AddSeconds(1);
                    }

                    if (TaskHelper.GetUtcNow() >= failAtTime) // We are to fail
                    {
                        if (shouldFail)
                        {
                            throw new Exception("Test intentionally excepted with this exception!");
                        }
                        else
                        {
                            // We failed, but since shouldFail is false, we just exit now instead
                            // This is to simulate a task that fails for the X first attempt, but not later on AND next test run will exit naturally
                            failed = true;
                        }
                    }
                    
                    Thread.Sleep(100);
                }            
        }

        /// <summary>
        /// Never returns on its own and never checks the token; it ends only when the thread
        /// running it is stopped from outside.
        /// </summary>
        public static void RunsIndefinitely(TaskAction taskAction, int attemptNo, CancellationToken token, Action<LogLevel, LogMessageKind, string,
		    string> doLog)
        {
            //// Log every 1 second, until cancelled from outside (using cancellation token/exception)
            /// Type = "WrkTestRunner"
            int sumSeconds = 0;
            while (true)
            {
                sumSeconds += 1;
                doLog(LogLevel.Info, LogMessageKind.ManualTaskRunOnly, $"Logged line ({sumSeconds} sec)", "");
                Thread.Sleep(1000);
            }
        }
    }
}
