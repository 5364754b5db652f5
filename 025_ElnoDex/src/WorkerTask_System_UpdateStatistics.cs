/*
 * Refreshes index statistics for every index of every table listed in TableEnums, over one
 * database session opened up front. Each table's indices are fetched, then each index gets UPDATE
 * STATISTICS with the task's sample percentage and command timeout, or their defaults when the
 * task leaves them null. A failure on one index is recorded and the loop moves on, while
 * cancellation is rethrown and stops the run. After the loop a single summary entry lists the
 * succeeded and failed indices. If any index failed, an AggregateException holding every collected
 * exception is thrown, so the caller sees the run as failed.
 */
using Renraro.Scheduling;
using Pims;
using Pims.Dal;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using static ElnoDex.TaskActionExtension;
using static Renraro.Scheduling.TaskExtensions;

namespace ElnoDex
{
	public static class WorkerTask_System_UpdateStatistics
	{
        public static void DoWork(
            TaskAction taskAction,
            int attemptNo,
            CancellationToken token,
            Action<LogLevel, LogMessageKind, string, string> doLog)
        {
            // Results are kept per index so the summary can name each one; listOfExceptions is
            // filled alongside failedIndices, in the same order.
            List<TableWithIndex> updatedIndices = new List<TableWithIndex>();
            List<TableWithIndex> failedIndices = new List<TableWithIndex>();
            List<Exception> listOfExceptions = new List<Exception>();

            doLog(LogLevel.Debug, LogMessageKind.GettingConnectionString_1000, "Getting Connection String", null);

            var connectionString = ConnectionHelper.GetConnectionString();

            // The same timeout is used for the index lookup and for each statistics update.
            int commandTimeout = taskAction.UpdateStatsCommandTimeout ?? TaskActionDefaults.UpdateStatsCommandTimeout;
            
            doLog(LogLevel.Debug, LogMessageKind.ConnectToDb_1002, "Connecting to Database", null);

            var sesInfo = new SesInfo(runAsTest: false);
            sesInfo.Connect(connectionString);

            token.ThrowIfCancellationRequested();

            foreach (TableEnums theTableEnum in Enum.GetValues(typeof(TableEnums)).Cast<TableEnums>())
            {
                doLog(LogLevel.Debug, LogMessageKind.Determining_1004,
                     $"Getting index information for table {theTableEnum}.", null);

                // This call is outside the try, so a failure here aborts the whole run instead of
                // counting as a failed index.
                TablesWithIndices tablesWithIndices = sesInfo.DAL.SystemTasks.GetTableWithIndex(theTableEnum, commandTimeout);

                foreach (var indexInfo in tablesWithIndices)
                {
                    string indexAndTable = $"INDEX {indexInfo.IndexName} ON TABLE {indexInfo.TableName}";

                    try
                    {
                        // Checked before each index, inside the try, so the catch below must let
                        // it through.
                        token.ThrowIfCancellationRequested();
                        doLog(LogLevel.Info, LogMessageKind.UpdateStatistics_1006,
                            $"Calling UPDATE STATISTICS for {indexAndTable} (Timeout {commandTimeout})", null);

                        sesInfo.DAL.SystemTasks.UpdateStatisticsForIndex(indexInfo,
                            taskAction.SamplePercentage ?? TaskActionDefaults.SamplePercentage,
                            commandTimeout);

                        updatedIndices.Add(indexInfo);
                    }
                    catch (Exception ex)
                    {
                        // Cancellation must not be counted as an ordinary index failure;
                        // rethrowing it ends the run without the summary log.
                        if (ex is OperationCanceledException)
                            throw;

                        listOfExceptions.Add(ex);
                        failedIndices.Add(indexInfo);

                        // Log exception
                        doLog(LogLevel.Warn, LogMessageKind.UpdateStatistics_1008,
                            $"Error calling Update Statistics for {indexAndTable}.",
                            $"Exception message was: '{ex}'");
                    }
                }
            }

            // Log what went OK.
            string succeededIndices = string.Join(", ", updatedIndices.Select(twi => $"{twi.IndexName} (Table {twi.TableName})"));


            string notUpdatedIndices = string.Join(", ", failedIndices.Select(twi => $"{twi.IndexName} (Table {twi.TableName})"));
            int countSucceeded = updatedIndices.Count;
            int countFailed = failedIndices.Count;
            int countTotal = countSucceeded + countFailed;


            // The level acts as the success flag for the message, the details and the final throw.
            // Example: 8 updated and 2 failed gives Warn and "Updated Statistics for 8 out of 10
            // indices."
            LogLevel logLevel = failedIndices.Count == 0 ? LogLevel.Info : LogLevel.Warn;

            string message = logLevel == LogLevel.Info
                ? $"Successfully Updated Statistics for all {updatedIndices.Count} indices."
                : $"Updated Statistics for {countSucceeded} out of {countTotal} indices.";

            // The failed list is added only on Warn; if no table returned any index, both lists
            // are empty and the Info message reports all 0 indices.
            string details =
                $"Successfully completed: {succeededIndices}"
                + (logLevel == LogLevel.Warn ? $"\r\nFailed to complete: {notUpdatedIndices}" : "");


            doLog(logLevel, LogMessageKind.UpdateStatisticsCompleted_1009, message, details);


            // Thrown after the summary is logged, so the log is written even when the run ends as
            // failed.
            if (logLevel == LogLevel.Warn)
            {
                throw new AggregateException(
                    $"{countFailed} out of {countTotal} indices failed to have their statistics updated. Check log for details.",
                    listOfExceptions);
            }
        }

    }
}
