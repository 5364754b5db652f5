/*
 * Purges log entries older than a configured age through the data layer, then reports how many
 * rows were removed from each log table. It first resolves a connection string and builds a
 * session from it. It then reads the age and command timeout from the task action, falling back to
 * defaults when they are unset. Progress messages from the delete call are forwarded to the
 * supplied logger.
 */
using Pims;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pims.Dal;
using Renraro.Scheduling;
using Renraro.Data;

namespace ElnoDex.WorkerTasks
{
    static class WorkerTask_System_DeleteOldLogEntries
    {
        public static void DoWork(TaskAction taskAction, int attemptNo, CancellationToken cancellationToken, Action<LogLevel, LogMessageKind, string, string> doLog)
        {
            // Stops before any database work if cancellation has already been requested.
            cancellationToken.ThrowIfCancellationRequested();
            doLog(LogLevel.Debug, LogMessageKind.WorkerTask_System_DeleteOldLogEntries_GettingConnectionString, "Getting Connection String", null);
            IRenraroConnectionStringSettings connectionString = ConnectionHelper.GetConnectionString();

            doLog(LogLevel.Debug, LogMessageKind.WorkerTask_System_DeleteOldLogEntries_ConnectingToDatabase, $"Connecting to Database", null);
            ISesInfo sesInfo = SesInfoFactory.CreateSesInfo(connectionString);

            // Only a missing value takes the default, so an explicit zero from the task action is
            // kept.
            int daysOld = taskAction.DaysOld ?? TaskActionDefaults.DaysOld;
            int deleteLogEntriesCommandTimeout = taskAction.DeleteLogEntriesCommandTimeout ?? TaskActionDefaults.DeleteLogEntriesCommandTimeout;
            doLog(LogLevel.Debug, LogMessageKind.WorkerTask_System_DeleteOldLogEntries_DeletingAllEntriesOlderThanDaysOld, $"Deleting all entries more than {daysOld} days old", null);
            // The cutoff uses local time; for example, daysOld 30 run on the 31st removes entries
            // before the 1st at the same time of day.
            DateTime deleteAllLogEntriesBeforeDate = DateTime.Now.AddDays(-daysOld);
            // The callback relays each message the data layer reports while sending delete
            // commands, and the token is passed on so a long delete can be cancelled.
            List<TableInfo> deleteInfo = sesInfo.DAL.Log.DoDeleteLogEntriesBeforeDate(deleteAllLogEntriesBeforeDate, deleteLogEntriesCommandTimeout, s =>
            {
                doLog(LogLevel.Debug, LogMessageKind.WorkerTask_System_DeleteOldLogEntries_DeleteCommandSent, s, null);
            }, cancellationToken);
            // The total sums every table returned, not only the three that are itemised below.
            int totalEntriesDeleted = deleteInfo.Sum(ti => ti.TotalEntriesDeleted);
            TableInfo logTableInfo = deleteInfo.FirstOrDefault(ti => ti.TableInfoType == TableInfoType.Logs);
            TableInfo specsTableInfo = deleteInfo.FirstOrDefault(ti => ti.TableInfoType == TableInfoType.Specs);
            TableInfo binariesTableInfo = deleteInfo.FirstOrDefault(ti => ti.TableInfoType == TableInfoType.Binaries);
            doLog(LogLevel.Info, LogMessageKind.WorkerTask_System_DeleteOldLogEntries_SucessfullyDeletedEntriesFromLogTables, $"Successfully deleted {totalEntriesDeleted} entries from log tables",
                $" - {logTableInfo.TotalEntriesDeleted} deleted from ItemsLog table,\r\n" +
                $" - {specsTableInfo.TotalEntriesDeleted} deleted from SpecsLog table, \r\n" +
                $" - {binariesTableInfo.TotalEntriesDeleted} deleted from Binaries table");
        }
    }
}
