/*
 * Connects to the database and runs the cleanup of invalid binaries. It passes a LogInformer, so
 * the data layer's progress descriptions become log lines and its cancellation checks read this
 * task's token. A non-blank error string from the cleanup is turned into an exception. Otherwise
 * the returned message is logged as success.
 */
using System;
using System.Threading;
using Renraro.Data;
using Pims;

using LogLevel = Renraro.Scheduling.LogLevel;
using LogMessageKind = Renraro.Scheduling.LogMessageKind;
using TaskAction = Renraro.Scheduling.TaskAction;
using TaskActionDefaults = Renraro.Scheduling.TaskActionDefaults;

namespace ElnoDex.WorkerTasks
{
    internal static class WorkerTask_System_DeleteBinaries
    {
        public static void DoWork(TaskAction taskAction, CancellationToken cancellationToken, Action<LogLevel, LogMessageKind, string, string> doLog)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Get Connectionstring info
            doLog(LogLevel.Debug, LogMessageKind.DeleteBinaries, $"Getting Connection String", null);
            IRenraroConnectionStringSettings connectionString = ConnectionHelper.GetConnectionString();

            // Login
            doLog(LogLevel.Debug, LogMessageKind.DeleteBinariesConnecting, $"Connecting to Database", null);
            ISesInfo ses = SesInfoFactory.CreateSesInfo(connectionString);
           
            string error;
            string msg;
            // Uses the task's own timeout when set, else the shared default.
            int timeout = taskAction.DeleteLogEntriesCommandTimeout ?? TaskActionDefaults.DeleteLogEntriesCommandTimeout;
            // The informer turns each description the data layer reports into an Info line with
            // the CleanupInvalidBinaries kind.
            using (var longJobInformer = new LogInformer(doLog, LogMessageKind.CleanupInvalidBinaries, cancellationToken))
            {
                ses.DAL.Binaries.CleanupInvalidBinaries(longJobInformer, out error, out msg, timeout);
            }

            // An error that is null, empty or whitespace-only counts as success.
            if (!string.IsNullOrWhiteSpace(error))
            {
                throw new Exception(error);
            }

            // msg is logged as returned; a null msg leaves just the "Success - " prefix.
            doLog(LogLevel.Info, LogMessageKind.DeleteBinariesSuccess, "Success - " + msg, null);
        }
    }
}
