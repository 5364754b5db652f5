/*
 * Opens its own non-renewable database session, checks for cancellation once, and then runs the
 * Active Directory inactive-user update to completion on the calling thread. After the connection
 * is made, cancellation is no longer observed, because the token is not passed on.
 */
using Pims;
using Renraro.Logic;
using Renraro.Scheduling;
using System;
using System.Threading;

namespace ElnoDex
{
    class WorkerTask_SyncActiveDirectory
    {
        /// <summary>
        /// Runs synchronously: anything thrown, including a failure of
        /// UpdateInactiveUsersAsync, reaches the caller.
        /// </summary>
        public static void DoWork(TaskAction taskAction, CancellationToken token, Action<LogLevel, LogMessageKind, string, string> doLog)
        {
            doLog(LogLevel.Debug, LogMessageKind.ActiveDirectorySynchronization_GetingConnectionString, "Getting Connection String", null);
            string connectionString = ConnectionHelper.GetConnectionString();

            doLog(LogLevel.Debug, LogMessageKind.ActiveDirectorySynchronization_ConnectingToDb, "Connecting to Database", null);
            SesInfo sesInfo = new SesInfo(useRenewableConnections: false);
            sesInfo.Connect(connectionString);
            token.ThrowIfCancellationRequested();

            doLog(LogLevel.Debug, LogMessageKind.ActiveDirectorySynchronization_SynchronizingActiveDirectory, "Syncronizing Active Directory users", null);
            ActiveDirectoryService activeDirectoryService = new ActiveDirectoryService(sesInfo);
            // GetAwaiter().GetResult() blocks until the update finishes and rethrows its exception
            // directly, not wrapped in an AggregateException.
            activeDirectoryService.UpdateInactiveUsersAsync(null).GetAwaiter().GetResult();
        }
    }
}
