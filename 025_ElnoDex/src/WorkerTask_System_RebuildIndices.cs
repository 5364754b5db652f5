/*
 * Checks every index of every TableEnums table and chooses to skip, reorganize or rebuild it,
 * using page count and fragmentation thresholds from the task. Each result, including a per-index
 * exception, is recorded in SuccesTracker and the loop continues. Cancellation is rethrown at once
 * and ends the whole run. At the end, any failed reorganize or rebuild turns into one summarising
 * exception; otherwise a success summary is logged. SuccesTracker keeps one list per
 * IndexOperation, and TableWithIndexWithException pairs each index with its optional error.
 */
using Pims;
using Pims.Dal;
using Renraro.Scheduling;
using static Renraro.Scheduling.TaskActionDefaults;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ElnoDex
{
    public static class WorkerTask_System_RebuildIndices
    {
        public static void DoWork(TaskAction taskAction, int attemptNo, CancellationToken token, Action<LogLevel, LogMessageKind, string, string> doLog)
        {
            doLog(LogLevel.Debug, LogMessageKind.RebuildIndex_GetingConnectionString, "Getting Connection String", null);
            string connectionString = ConnectionHelper.GetConnectionString();

            // The task's timeout, or the default, is used both to fetch index information and for
            // every reorganize or rebuild call.
            var reorgTimout = taskAction.ReworkIndexCommandTimeout ?? Renraro.Scheduling.TaskActionDefaults.ReworkIndexCommandTimeout;
            doLog(LogLevel.Debug, LogMessageKind.RebuildIndex_ConnectingToDb, "Connecting to Database", null);
            var sesInfo = new SesInfo(useRenewableConnections: false);
            sesInfo.Connect(connectionString);
            token.ThrowIfCancellationRequested();

            // Successtracker til at holde udgangspunktet til at returnere status
            var successTracker = new SuccesTracker();

            // Iterates every TableEnums value, so a new member automatically has its indices
            // examined.
            foreach (var tableEnum in Enum.GetValues(typeof(TableEnums)).Cast<TableEnums>())
            {
                doLog(LogLevel.Debug, LogMessageKind.RebuildIndex_LookingUpIndicesForTable, $"Getting index information for table {tableEnum}.", null);

                var tablesWithIndices = sesInfo.DAL.SystemTasks.GetTableWithIndex(tableEnum, reorgTimout);
                foreach (var tableWithIndice in tablesWithIndices)
                {
                    var indexTableDescription = "INDEX " + tableWithIndice.IndexName + " ON TABLE " + tableWithIndice.TableName;
                    // Set to DoNothing before the try so the catch has a value to register; if
                    // determineIndexOperation itself throws, the failure is filed under DoNothing,
                    // which GetFailedCount ignores.
                    IndexOperation indexOperation = IndexOperation.DoNothing;

                    string indexOperationDescription = string.Empty;
                    try
                    {
                        indexOperation = determineIndexOperation(tableWithIndice, taskAction, doLog);
                        // If determineIndexOperation throws, this stays empty and the error
                        // message reads "Error calling  for ...".
                        indexOperationDescription = indexOperation.ToString().ToUpper();

                        var details = $"Index fragmentation is {tableWithIndice.Fragmentation:0.00}% and it consists of {tableWithIndice.PageCount} pages."; ;
                        // Checked before any database change to this index, so a cancel never
                        // starts a new operation.
                        token.ThrowIfCancellationRequested();

                        switch (indexOperation)
                        {
                            case IndexOperation.DoNothing:
                                doLog(LogLevel.Debug, LogMessageKind.RebuildIndex_IndexIsBellowBothThresholds, $"No need to REBUILD/REORGANIZE {indexTableDescription}.", details);
                                break;
                            case IndexOperation.Reorganize:
                                doLog(LogLevel.Information, LogMessageKind.RebuildIndex_IndexReorganize, $"Calling {indexOperationDescription} ON {indexTableDescription} (Timeout {reorgTimout})", details);
                                sesInfo.DAL.SystemTasks.ReorganizeIndex(tableWithIndice, reorgTimout);
                                break;
                            case IndexOperation.Rebuild:
                                doLog(LogLevel.Information, LogMessageKind.RebuildIndex_IndexRebuild, $"Calling {indexOperationDescription} ON {indexTableDescription} (Timeout {reorgTimout})", details);
                                sesInfo.DAL.SystemTasks.RebuildIndex(tableWithIndice, reorgTimout);
                                break;
                        }
                        // DoNothing outcomes are registered too; they become the "not handled"
                        // count in the final details.
                        successTracker.RegisterOperation(indexOperation, tableWithIndice);
                    }
                    catch (Exception exception)
                    {
                        // Cancellation is rethrown rather than recorded, so the run stops without
                        // a summary; TaskCanceledException also matches, being a subclass.
                        if (exception is OperationCanceledException)
                        {
                            throw;
                        }
                        else
                        {
                            successTracker.RegisterOperation(indexOperation, tableWithIndice, exception);
                            // Every operation other than Reorganize, including DoNothing, is
                            // logged with the rebuild error kind.
                            var logMessageKind = (indexOperation == IndexOperation.Reorganize) ? LogMessageKind.RebuildIndex_IndexReorganizeError : LogMessageKind.RebuildIndex_IndexRebuildError;
                            doLog(LogLevel.Error, logMessageKind, $"Error calling {indexOperationDescription} for {indexTableDescription}.", $"Exception message was: '{exception}'");
                        }
                    }
                }
            }

            // Only failed Reorganize or Rebuild entries count, so errors filed under DoNothing
            // still yield the Information path.
            var logLevel = successTracker.GetFailedCount() == 0 ? LogLevel.Information : LogLevel.Error;
            if (logLevel == LogLevel.Information)
            {
                // For example, 3 reorganized, 2 rebuilt and 10 skipped give "5 indices", with
                // details 3, 2 and 10.
                var shortMessage = $"Successfully REORGANIZED/REBUILT {successTracker.GetSuccesCount()} indices.";
                var fullMessage = $" - REORGANIZED {successTracker.GetSuccesCountForOperation(IndexOperation.Reorganize)} indices.\r\n" +
                $" - REBUILT {successTracker.GetSuccesCountForOperation(IndexOperation.Rebuild)} indices.\r\n" +
                $" - {successTracker.GetSuccesCountForOperation(IndexOperation.DoNothing)} indices were not handled.";

                doLog(logLevel, LogMessageKind.RebuildIndex_IndexReorganizeOrRebuildDone, shortMessage, fullMessage);
            }
            else
            {
                var totalSucces = successTracker.GetSuccesCount();
                var totalFailed = successTracker.GetFailedCount();
                var totalCount = totalSucces + totalFailed;
                // For example, 1 failure and 4 successes give "1 out of 5"; skipped indices are
                // not in the total, and the throw makes the whole run fail for its caller.
                throw new Exception($"{totalFailed} out of {totalCount} indices failed to be REBUILD or REORGANIZED. Check log for details.");
            }
        }

        /// <summary>
        /// Determines which IndexOperation is to be used to repair the index based on fragmentationwhich are passed in
        /// </summary>
        private static IndexOperation determineIndexOperation(TableWithIndex tableWithIndex, TaskAction taskAction, Action<LogLevel, LogMessageKind, string, string> doLog)
        {
            var indexTableDescription = "INDEX " + tableWithIndex.IndexName + " ON TABLE " + tableWithIndex.TableName;
            var pageCount = tableWithIndex.PageCount;
            // With LeastPageCount 1000, Reorganize 10 and Rebuild 30: 800 pages gives DoNothing;
            // 5000 pages at 5% gives DoNothing; 20% gives Reorganize; exactly 30% gives Rebuild,
            // and exactly 1000 pages gives DoNothing.
            IndexOperation retval = pageCount <= taskAction.LeastPageCount ? IndexOperation.DoNothing :
                (tableWithIndex.Fragmentation < taskAction.ReorganizeFragmentationPercentage ? IndexOperation.DoNothing :
                (tableWithIndex.Fragmentation < taskAction.RebuildFragmentationPercentage ? IndexOperation.Reorganize : IndexOperation.Rebuild));
            doLog(LogLevel.Debug, LogMessageKind.RebuildIndex_IndexOperationEvaluated, $"For {indexTableDescription} operation selected is {retval}", $"{indexTableDescription} has a fragmentation level of {tableWithIndex.Fragmentation} and a page count of {tableWithIndex.PageCount}.");
            return retval;
        }
    }

    /// <summary>
    /// This class holds information about how many indices where handled and the success of that  
    /// </summary>
    public class SuccesTracker
    {
        /// <summary>
        /// One list per IndexOperation value, each filled with indices and their exception or null.
        /// </summary>
        private readonly Dictionary<IndexOperation, List<TableWithIndexWithException>> dictionary;
        public SuccesTracker()
        {
            this.dictionary = new Dictionary<IndexOperation, List<TableWithIndexWithException>>();
            var values = GetIndexOperationValues();
            foreach (var value in values)
            {
                // Every enum value gets a list up front, so RegisterOperation and GetByOperation
                // never miss a key.
                dictionary.Add(value, new List<TableWithIndexWithException>());
            }
        }

        private static IEnumerable<IndexOperation> GetIndexOperationValues()
        {
            return Enum.GetValues(typeof(IndexOperation)).Cast<IndexOperation>();
        }

        /// <summary>
        /// A null exception marks the operation as successful in the count methods.
        /// </summary>
        public void RegisterOperation(IndexOperation indexOperation, TableWithIndex tableWithIndex, Exception exception = null)
        {
            dictionary[indexOperation].Add(new TableWithIndexWithException(tableWithIndex, exception));
        }

        public List<TableWithIndexWithException> GetByOperation(IndexOperation indexOperation)
        {
            // Returns the stored list itself, so changes made by a caller alter later counts.
            return dictionary[indexOperation];
        }

        public int GetSuccesCountForOperation(IndexOperation indexOperation)
        {
            return GetByOperation(indexOperation).Where(twe => twe.Exception == null).Count();
        }
        public int GetFailedCountForOperation(IndexOperation indexOperation) {
            return GetByOperation(indexOperation).Where(twe => twe.Exception != null).Count();
        }

        public int GetSuccesCount() {
            int retval = 0;
            // DoNothing is excluded, so only indices that were actually reorganized or rebuilt are
            // counted.
            var handeledIndexOperations = GetIndexOperationValues().Where(io => io != IndexOperation.DoNothing);
            foreach (var handeledIndexOperation in handeledIndexOperations) {
                retval += GetSuccesCountForOperation(handeledIndexOperation);
            }
            return retval;
        }
        public int GetFailedCount() {
            int retval = 0;
            // The same exclusion applies, so failures registered under DoNothing never count as
            // failures.
            var handeledIndexOperations = GetIndexOperationValues().Where(io => io != IndexOperation.DoNothing);
            foreach (var handeledIndexOperation in handeledIndexOperations) {
                retval += GetFailedCountForOperation(handeledIndexOperation);
            }
            return retval;
        }
    }

    /// <summary>
    /// Immutable pair of an index and the exception raised while handling it, or null when handling
    /// succeeded.
    /// </summary>
    public class TableWithIndexWithException
    {
        public readonly TableWithIndex TableWithIndex;
        public readonly Exception Exception;

        public TableWithIndexWithException(TableWithIndex tableWithIndex, Exception exception)
        {
            TableWithIndex = tableWithIndex;
            Exception = exception;
        }
    }

}
