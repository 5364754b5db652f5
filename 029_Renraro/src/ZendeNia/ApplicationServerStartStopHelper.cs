/*
 * Creates, starts and stops the job application server against the configured database. Start
 * reads the connection string, connects a SesInfo session, and takes the DAL objects, cache and
 * settings from it. It then runs the single-instance check. Next it wraps each job-related DAL
 * operation in a delegate that forwards to JobsDALApplicationServerHelper. Those delegates, the
 * remaining DAL objects and the settings go to a new ApplicationServer, which is then started.
 * Stop cancels that server, waits only until a timeout, and logs rather than rethrows any failure.
 */
using Renraro.Api;
using Renraro.Data;
using Renraro.JobsUtil;
using Renraro.Logging;
using Renraro.Model;
using Pims;
using Pims.Bnd;
using Pims.Dal;
using Pims.Dal.Admin;
using System;
using Renraro.Jobs;
using Serilog;
using Pims.Dal.JobsHelper;

namespace ZendeNia
{
    /// <summary>
    /// Has only static members and is abstract, so it is never instantiated; callers use Start and
    /// Stop directly.
    /// </summary>
    public abstract class ApplicationServerStartStopHelper
    {
        /// <summary>
        /// Returns a server whose internal processes are already running. onLogEntry is optional
        /// and is passed unchanged to the ApplicationServer constructor, so it may reach it as
        /// null.
        /// </summary>
        public static ApplicationServer Start(DoLogEntry onLogEntry = null)
        {
            ILogger logger = LoggerFactory.Instance.CreateLogger<ApplicationServerStartStopHelper>();
            logger.Information(" - Starting Application Server Instance");

            logger.Information("   - Getting Connection String");
            IRenraroConnectionStringSettings renraroConnectionStringSettings = ConnectionHelper.GetConnectionString();
            logger.Information("   - Connecting to database " + renraroConnectionStringSettings.RenraroConnectionParameters.InitialCatalog + " on server " + renraroConnectionStringSettings.RenraroConnectionParameters.DataSource);
            var sesInfo = new SesInfo();
            // Every DAL object, the cache and the settings below are read from this session after
            // Connect, so they all work against the database named in the log line above.
            sesInfo.Connect(renraroConnectionStringSettings);

            logger.Information("   - Getting DAL Classes");
            Pims.Dal.Jobs dalJobs =
                sesInfo.DAL.Jobs;
            Pims.Dal.JobOperations dalJobOperations =
                sesInfo.DAL.JobOperations;
            Pims.Dal.IJobGlobalSettings dalJobGlobalSettings =
                sesInfo.DAL.JobGlobalSettings;
            Pims.Dal.JobLog dalJobLog =
                sesInfo.DAL.JobLog;
            Pims.Dal.IBinaries dalBinaries =
                sesInfo.DAL.Binaries;
            Pims.Dal.INotificationCommentsDb notoficationDb =
                sesInfo.DAL.NotificationCommentsDb;
            Pims.Dal.INotificationMentionsDb notoficationMentionsDb=
                sesInfo.DAL.NotificationMentionsDb;
            Pims.Dal.SupplierPortalMailTemplateDb smtpdb=
                sesInfo.DAL.SupplierPortalMailTemplates;
            Renraro.Api.ICache cache = sesInfo.Cache;
            Pims.Dal.ITable table = sesInfo.DAL.Table;
            Pims.Dal.SupplierPortalDb spdb = sesInfo.DAL.SupplierPortal;
            Pims.Dal.IMultiFactorAuthentications dalMultiFactorAuthentication =
                sesInfo.DAL.MultiFactorAuthentications;
            Pims.Dal.Admin.MultiFactorAuthenticationSettings multiFactorAuthenticationSettings =
                sesInfo.Settings.ADIntegration.MultiFactorAuthentication;

            logger.Information("   - Check that this is only instance running");
            // Runs before any delegate or server exists. If it throws, Start ends here and no
            // second server is created or started.
            JobsDALApplicationServerHelper.ThrowIfAnotherApplicationServerIsWorking(
                dalJobGlobalSettings,
                ApplicationServerInstanceId.InstanceId,
                ApplicationServerConstants.TimeBetweenAliveMarks
                );

            logger.Information("   - Assigning Database events");            
            // Each delegate below captures one or more of the DAL objects above and only forwards
            // to the matching JobsDALApplicationServerHelper method. The server reaches jobs, job
            // operations, job logs, binaries and global settings through these callbacks rather
            // than holding those DAL objects itself.
            Initialize onApplicationInitialize = () =>
            {
                JobsDALApplicationServerHelper.Initialize(dalJobs, dalJobOperations);
            };

            GetJobGlobalSetting onGetJobGlobalSetting = () =>
            {
                return JobsDALApplicationServerHelper.GetGlobalSettings(dalJobGlobalSettings);
            };

            GetPendingJobOperations onGetPendingJobOperations = () =>
            {
                return JobsDALApplicationServerHelper.GetPendingJobOperations(dalJobOperations);
            };

            GetJobById onGetJobById = (jobId) =>
            {
                return JobsDALApplicationServerHelper.GetJobByID(dalJobs, jobId);
            };

            // Receives the failed operation, its job and the exception, and passes both the
            // operations and the jobs DAL objects so the helper can update the operation and the
            // job together.
            FailedToHandleJobOperation onFailedToHandleJobOperation = (jobOperation, job, jobException) =>
            {
                JobsDALApplicationServerHelper.FailJobAndJobOperation(dalJobOperations, dalJobs, jobOperation, job, jobException);
            };

            CompletedJobOperation onCompletedJobOperation = (JobOperation) =>
            {
                JobsDALApplicationServerHelper.CompleteJobOperation(dalJobOperations, JobOperation);
            };

            WorkerStarted onWorkerStarted = (job) =>
            {
                JobsDALApplicationServerHelper.WorkerStarted(dalJobs, job);
            };

            WorkerProgress onWorkerProgress = (job, progress) =>
            {
                JobsDALApplicationServerHelper.WorkerProgress(dalJobs, job, progress);
            };

            WorkerPersistBinary onWorkerPersistBinary = (fileName, guid, data) =>
            {
                JobsDALApplicationServerHelper.WorkerPersistBinary(dalBinaries, fileName, guid, data);
            };

            WorkerCompleted onWorkerCompleted = (job, jobResult, exception, jobStatus, completed, duration) =>
            {
                JobsDALApplicationServerHelper.WorkerCompleted(dalJobs, job, jobResult, exception, jobStatus, completed, duration);
            };

            // Writes the alive marker through the same global settings DAL object that the
            // single-instance check above was given, keyed by the instance id the server supplies.
            SetAliveMarker setAliveMarker = (instanceId) =>
            {
                JobsDALApplicationServerHelper.SetAliveMarker(dalJobGlobalSettings, instanceId);
            };

            FlushLogEntries onFlushLogEntries = (jobLogEntryList) =>
            {
                JobsDALApplicationServerHelper.FlushLogEntries(dalJobLog, jobLogEntryList);
            };

            // Each of the three clean-up delegates takes a chunk size and returns what that one
            // call deleted; MaintenanceTask repeats each call while a full chunk comes back.
            CleanUpCompletedJobOperations onCleanUpCompletedJobOperations = (chunkSize) =>
            {
                return JobsDALApplicationServerHelper.CleanUpCompletedJobOperations(dalJobOperations, chunkSize);
            };

            CleanUpLogEntries onCleanUpLogEntries = (maxDays, chunkSize) =>
            {
                return JobsDALApplicationServerHelper.CleanUpSystemLogEntries(dalJobLog, maxDays, chunkSize);
            };

            CleanUpJobs onCleanUpJobs = (maxDays, chunkSize) =>
            {
                return JobsDALApplicationServerHelper.CleanUpJobs(dalJobs, maxDays, chunkSize);
            };

            logger.Information("   - Instantiating Application Server");
            // Besides the callbacks, the server receives the multi-factor, notification, supplier
            // portal, cache, table and mail template objects directly, the same kinds of objects
            // that NotificationMentionsTask's constructor takes.
            ApplicationServer applicationServer = new ApplicationServer(
                onApplicationInitialize, onGetJobGlobalSetting,
                onGetPendingJobOperations, onGetJobById,
                onFailedToHandleJobOperation, onCompletedJobOperation,
                onWorkerStarted, onWorkerProgress,
                onWorkerPersistBinary, onWorkerCompleted,
                setAliveMarker, onFlushLogEntries,
                onCleanUpCompletedJobOperations,
                onCleanUpLogEntries,
                onCleanUpJobs,
                dalMultiFactorAuthentication,
                notoficationDb,
                notoficationMentionsDb,
                multiFactorAuthenticationSettings,
                spdb,
                cache,
                table, 
                smtpdb,
                onLogEntry
                );

            logger.Information("   - Starting internal processes");
            // Construction only wires the callbacks; work begins with this call, and the returned
            // instance is what Stop expects.
            applicationServer.Start();

            logger.Information(" - Application Server Instance started");
            return applicationServer;
        }

        /// <summary>
        /// Blocks until the server's workers end or the wait times out, then logs the stopped
        /// message whether or not cancellation threw.
        /// </summary>
        public static void Stop(ApplicationServer applicationServer)
        {
            ILogger logger = LoggerFactory.Instance.CreateLogger<ApplicationServerStartStopHelper>();

            logger.Information(" - Stopping Application Server Instance...");
            try
            {
                applicationServer.CancelAndWaitFor(WorkerWaitKind.WaitOnlyUntilTimeout);
            }
            catch (Exception exception)
            {
                // Any exception, including the one a null applicationServer would cause, becomes a
                // warning, so the caller's shutdown continues.
                logger.Warning(" - Application Server Instance excepted trying to stop. Exception message was '" + exception.Message + "'");
            }

            logger.Information(" - Application Server Instance stopped");
        }
    }
}
