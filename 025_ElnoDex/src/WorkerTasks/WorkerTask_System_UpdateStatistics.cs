/*
 * Refreshes database statistics by passing the task action's command timeout and sample
 * percentage, a connection string and the cancellation token to a shared maintenance utility,
 * logging through a scheduler logger.
 */
using Pims.DbMaintenanceUtility;
using Renraro.Scheduling;
using System;

namespace ElnoDex.WorkerTasks
{
    class WorkerTask_System_UpdateStatistics
    {
        public static void DoWork(TaskAction taskAction, int attemptNo, System.Threading.CancellationToken token, Action<LogLevel, LogMessageKind, string, string> doLog)
        {
            SchedulerLogger<WorkerTask_System_UpdateStatistics> logger = new SchedulerLogger<WorkerTask_System_UpdateStatistics>(LogMessageKind.WorkerTask_System_UpdateStatistics, doLog);
            logger.Debug("Getting Connection String");
            var connectionString = ConnectionHelper.GetConnectionString();
            // Unlike the index rebuild, these settings are passed as they stand, without .Value.
            var parameters = new UpdateStatisticsParameters(taskAction.UpdateStatsCommandTimeout, taskAction.SamplePercentage);
            UpdateStatisticsUtility.UpdateStatistics(parameters, logger, connectionString, token);
        }
    }
}
