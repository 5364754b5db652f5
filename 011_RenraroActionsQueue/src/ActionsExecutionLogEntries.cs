/*
 * Collects log entries from concurrent callers in an in-memory list, keeping only entries whose
 * level is at or above the master level held in the global settings singleton. A consumer drains
 * the list with CloneAndClear and can hand entries back with ReenterLogEntries. All three
 * operations take the same lock, so adding, draining and re-adding never interleave.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pims.Dal.ActionsQueue;

namespace Renraro.ActionsQueue
{
    public class ActionsExecutionLogEntries
    {
        private object locker = new object();

        private List<ActionsExecutionQueueLog> ActionsExecutionQueueLogs { get; } =
            new List<ActionsExecutionQueueLog>();

        public LogLevel MasterLogLevel =>
            (LogLevel)SingletonJobGlobalSetting.Instance.Log_MasterLogLevel;

        public void AddIfLogLevelFulfilled(
            LogLevel logLevel,
            Func<ActionsExecutionQueueLog> createLogEntryFunc)
        {
            lock (locker)
            {
                // The factory is invoked only after this check passes, so entries below the master
                // level are never built. The master level is re-read from the singleton on every
                // call, so a settings change applies to the next entry.
                if (logLevel >= MasterLogLevel)
                {
                    this.ActionsExecutionQueueLogs.Add(createLogEntryFunc());
                }
            }
        }

        public List<ActionsExecutionQueueLog> CloneAndClear()
        {
            var clone =
                new List<ActionsExecutionQueueLog>();
            // Copying and clearing under one lock means an entry added concurrently lands either
            // in the returned copy or in the emptied buffer, never in both or neither.
            lock (locker)
            {
                clone.AddRange(
                    this.ActionsExecutionQueueLogs.Select(x =>
                        x.Clone()));
                ActionsExecutionQueueLogs.Clear();
            }

            return clone;
        }

        public void ReenterLogEntries(
            List<ActionsExecutionQueueLog> logEntriesToReenter)
        {
            lock (locker)
            {
                // Re-entered entries are appended after any added since the drain, so they no
                // longer keep their original order relative to newer ones.
                this.ActionsExecutionQueueLogs.AddRange(
                    logEntriesToReenter.Select(x => x.Clone()));
            }
        }
    }
}
