/*
 * Connects to the database and hands the inactive-user update to ActiveDirectoryService, returning
 * its task.
 */
using Pims;
using Pims.Dal;
using Pims.Dal.Admin;
using Renraro.Data;
using Renraro.Logic;
using System;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Model.AuditLog;

using LogLevel = Renraro.Scheduling.LogLevel;
using LogMessageKind = Renraro.Scheduling.LogMessageKind;
using TaskAction = Renraro.Scheduling.TaskAction;

namespace ElnoDex.WorkerTasks
{
    internal static class WorkerTask_SyncActiveDirectory
    {
    /// <summary>
        /// Syncronizes the users from the Active Directory with the users in the database
        /// </summary>
        public static Task DoWorkAsync(TaskAction taskAction, CancellationToken token, Action<LogLevel, LogMessageKind, string, string> doLog)
        {
            // This is the only cancellation check; the token is not passed to the service call.
            token.ThrowIfCancellationRequested();

            // Get Connectionstring info
            doLog(LogLevel.Debug, LogMessageKind.SyncActiveDirectoryForUsersAsync, $"Getting Connection String", null);
            IRenraroConnectionStringSettings connectionString = ConnectionHelper.GetConnectionString();

            // Login
            doLog(LogLevel.Debug, LogMessageKind.SyncActiveDirectoryConnecting, $"Connecting to Database", null);
            ISesInfo ses = SesInfoFactory.CreateSesInfo(connectionString);

            doLog(LogLevel.Debug, LogMessageKind.SyncActiveDirectoryUsers, $"Syncronizing Active Directory users", null);
            ActiveDirectoryService adAgent = new ActiveDirectoryService(ses);
            // Returned without awaiting, so failures in the setup steps throw synchronously, while
            // failures inside the update surface when the caller awaits the task.
            return adAgent.UpdateInactiveUsersAsync("System", AuditSource.System, Environment.MachineName);
        }
    }
}
