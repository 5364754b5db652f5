/*
 * Deletes log entries older than a cutoff in days and logs how many were removed. The DAL reports
 * progress through a callback. That callback logs each message and checks for cancellation, so a
 * cancel can stop the deletion from inside the DAL call. The per-table results are summed for the
 * summary and listed per table in the details.
 */
using Pims;
using Renraro.Scheduling;
using System;
using System.Linq;
using System.Threading;
using static Renraro.Scheduling.TaskActionDefaults;

namespace ElnoDex
{
    class WorkerTask_System_DeleteOldLogEntries
    {
        public static void DoWork(TaskAction taskAction, int attemptNo, CancellationToken token, Action<LogLevel, LogMessageKind, string, string> doLog)
        {
            doLog(LogLevel.Debug, LogMessageKind.DeleteLog_GettingConnectionString, "Getting Connection String", null);
            var connectionString = ConnectionHelper.GetConnectionString();

            doLog(LogLevel.Debug, LogMessageKind.DeleteLog_ConnectingToDb, "Connecting to Database", null);
            var sesInfo = new SesInfo(useRenewableConnections: false);
            sesInfo.Connect(connectionString);
            token.ThrowIfCancellationRequested();

            // Falls back to TaskActionDefaults.DaysOld when the task sets no value; with DaysOld =
            // 30, entries before local now minus 30 days are targeted.
            var logEntriesOld = taskAction.DaysOld ?? Renraro.Scheduling.TaskActionDefaults.DaysOld;
            doLog(LogLevel.Debug, LogMessageKind.DeleteLog_DeleteLogEntries, $"Deleting all entries more than {logEntriesOld} days old", null);
            // DateTime.Now is local time, so the cutoff follows the server's local clock.
            var beforeDate = DateTime.Now.AddDays(-logEntriesOld);
            var tableInfos = sesInfo.DAL.Log.DoDeleteLogEntriesBeforeDate(beforeDate, (s) => {
                doLog(LogLevel.Debug, LogMessageKind.DeleteLog_DeletingLogEntries, s, null);
                // Throwing here, inside the DAL's progress callback, aborts the deletion midway;
                // the cancellation then propagates out of DoWork.
                token.ThrowIfCancellationRequested();
            });

            // The total sums every table info returned, so it covers any table the DAL reports,
            // not only the three named below.
            var totalDeleted = tableInfos.Sum(ti => ti.TotalEntriesDeleted);
            // Each log table is looked up by its TableInfoType so its own count can be listed in
            // the details text.
            var itemLogTable = tableInfos.FirstOrDefault(ti => ti.TableInfoType == Pims.Dal.TableInfoType.ItemLog);
            var specLogTable = tableInfos.FirstOrDefault(ti => ti.TableInfoType == Pims.Dal.TableInfoType.SpecLog);
            var binaryLogTable = tableInfos.FirstOrDefault(ti => ti.TableInfoType == Pims.Dal.TableInfoType.BinaryLog);
            doLog(LogLevel.Information, LogMessageKind.DeleteLog_DeletedSuccesfully, $"Successfully deleted {totalDeleted} entries from log tables", $" - {itemLogTable.TotalEntriesDeleted} deleted from ItemsLog-table,\r\n" +
                $" - {specLogTable.TotalEntriesDeleted} deleted from SpecsLog-table, \r\n" +
                $" - {binaryLogTable.TotalEntriesDeleted} deleted from BinariesLog-table");
        }
    }
}
