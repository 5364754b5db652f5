/*
 * Writes a counter line once the scheduled time has passed, moving the schedule and running
 * counter forward through ref parameters.
 */
using System;
using Renraro.Jobs;

namespace ZendeNia {
	public static class WorkerTaskHelper {
		public static void DoLogIfNeeded(int logEveryXSeconds, InternalDoLog doLog, ref DateTime nextLogTime, ref int secondCounter) {
			if (DateTime.UtcNow >= nextLogTime) {
				// Adding to the previous time, not to now, keeps lines on a fixed schedule.
				nextLogTime = nextLogTime.AddSeconds(logEveryXSeconds);
				secondCounter += logEveryXSeconds;
				doLog(LogLevel.Information, LogMessageKind.Debug_WorkerTask_LogLine, $"Logged line ({secondCounter} sec)");

			}

		}
	}

}
