/*
 * Rebuilds or reorganizes database indexes through a shared maintenance utility. It passes
 * fragmentation thresholds, a minimum page count and a command timeout from the task action, and
 * routes log messages through a scheduler logger.
 */
using Pims.DbMaintenanceUtility;
using System;
using System.Threading;
using Renraro.Scheduling;

namespace ElnoDex.WorkerTasks
{
    class WorkerTask_System_RebuildIndices
    {
        public static void DoWork(TaskAction taskAction, int attemptNo, CancellationToken token, Action<LogLevel, LogMessageKind, string, string> doLog)
        {
            var logger = new SchedulerLogger<WorkerTask_System_RebuildIndices>(LogMessageKind.WorkerTask_System_RebuildIndices,doLog);
            logger.Debug("Getting Connection String");
            var connectionString = ConnectionHelper.GetConnectionString();
            // All four settings are read with .Value, so the task action is expected to supply
            // every one of them.
            var parameters = new RebuildIndexParameters(taskAction.ReorganizeFragmentationPercentage.Value, taskAction.RebuildFragmentationPercentage.Value, taskAction.LeastPageCount.Value, taskAction.ReworkIndexCommandTimeout.Value);
            RebuildIndicesUtility.RebuildIndices(parameters, logger, connectionString, token);
        }
    }
}
