/*
 * Wraps a content-store sync run as an object. The constructor validates the task action, reads
 * the connection string and builds a logger that forwards to the scheduler log callback.
 * DoWorkAsync then passes all of these, with the token, to ContentStoreSync.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Renraro.ContentStore.Sync;
using Renraro.Data;
using Renraro.Lib.Exceptions;
using Serilog;

using LogLevel = Renraro.Scheduling.LogLevel;
using LogMessageKind = Renraro.Scheduling.LogMessageKind;
using TaskAction = Renraro.Scheduling.TaskAction;

namespace ElnoDex.WorkerTasks
{
    internal class WorkerTask_SynchronizeContentStore
    {
        private readonly ILogger _logger;
        private readonly TaskAction _taskAction;
        private readonly CancellationToken _cancellationToken;
        private readonly IRenraroConnectionStringSettings _connectionString;

        public WorkerTask_SynchronizeContentStore(TaskAction taskAction, CancellationToken cancellationToken, Action<LogLevel, LogMessageKind, string, string> doLog)
        {
            // A null taskAction is rejected before the connection string is read.
            ArgumentValidation.ThrowIfNull(taskAction, nameof(taskAction));

            _taskAction = taskAction;
            _cancellationToken = cancellationToken;
            // Read at construction, so a failure to get the connection string surfaces from the
            // constructor rather than from DoWorkAsync.
            _connectionString = ConnectionHelper.GetConnectionString();
            _logger = new SchedulerLogger<WorkerTask_SynchronizeContentStore>(
                LogMessageKind.SynchronizeContentStore, 
                doLog);
        }

        public Task DoWorkAsync()
        {
            // The task's ContentStoreIds are passed as they are; the sync task is returned without
            // awaiting.
            return ContentStoreSync.DoSyncAsync(_taskAction.ContentStoreIds, _connectionString, _logger, _cancellationToken);
        }
    }
}
