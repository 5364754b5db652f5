/*
 * Builds and starts an application server instance, stops it, and checks the license before
 * start-up. Start resolves the connection string and creates one session whose DAL, cache and
 * settings supply every dependency. It then runs the single-instance check, wraps each job-store
 * operation in a delegate bound to its DAL object, and passes delegates and services to the
 * ApplicationServer constructor before calling its Start. Stop cancels the instance and logs,
 * rather than throws, any failure. RenewLicenseIfExpired attempts a renewal first and then opens a
 * session, which is where a license failure is reported.
 */
using Renraro.Api;
using Renraro.Data;
using Renraro.Jobs;
using Renraro.JobsUtil;
using Renraro.Logging;
using Pims;
using Pims.Dal.JobsHelper;
using Serilog;
using System;
using System.Threading;

namespace Renraro.ApplicationServer
{
    /// <summary>
    /// Holds only static members and, being abstract, is never instantiated directly.
    /// </summary>
    public abstract class ApplicationServerStartStopHelper
    {
        /// <summary>
        /// Runs synchronously and returns the server only after its internal processes have been
        /// started. An exception from the connection lookup, session creation or single-instance
        /// check reaches the caller before any server is constructed; onLogEntry, when given, is
        /// handed on unchanged.
        /// </summary>
        public static ApplicationServer Start(DoLogEntry? onLogEntry = null)
        {
            var logger = LoggerFactory.Instance.CreateLogger<ApplicationServerStartStopHelper>();

            logger.Information("Starting Application Server Instance");


            logger.Information("Getting Connection String");
            IRenraroConnectionStringSettings connectionString = ConnectionHelper.GetConnectionString();
            logger.Information($"Connecting to database {connectionString.RenraroConnectionParameters.InitialCatalog} on server {connectionString.RenraroConnectionParameters.DataSource}");
            // Every DAL object, the cache, the table and the multi-factor settings below are taken
            // from this one session.
            ISesInfo sesInfo = SesInfoFactory.CreateSesInfo(connectionString);

            logger.Information("Getting DAL Classes");
            Pims.Dal.Jobs jobsDAL = sesInfo.DAL.Jobs;
            Pims.Dal.JobOperations jobOperationsDAL = sesInfo.DAL.JobOperations;
            Pims.Dal.IJobGlobalSettings jobGlobalSettingsDal = sesInfo.DAL.JobGlobalSettings;
            Pims.Dal.JobLog jobLogDAL = sesInfo.DAL.JobLog;
            var binariesDAL = sesInfo.DAL.Binaries;
            var notificationMentionsDb = sesInfo.DAL.NotificationMentionsDb;
            var usersDb = sesInfo.DAL.Users;
            var templatesDb = sesInfo.DAL.SupplierPortalMailTemplates;
            ICache cache = sesInfo.Cache;
            Pims.Dal.ITable table = sesInfo.DAL.Table;

            Pims.Dal.IMultiFactorAuthentications multiFAuthenticationDAL = sesInfo.DAL.MultiFactorAuthentications;
            Pims.Dal.Admin.MultiFactorAuthenticationSettings multifactorsettings = sesInfo.Settings.ADIntegration.MultiFactorAuthentication;

            logger.Information("Check that this is only instance running");
            // Must run before the server is built: it reads the same global-settings DAL that the
            // setAliveMarker callback later writes to, and throwing here leaves no server created.
            JobsDALApplicationServerHelper.ThrowIfAnotherApplicationServerIsWorking(jobGlobalSettingsDal, ApplicationServerInstanceId.InstanceId, ApplicationServerConstants.TimeBetweenAliveMarks);

            logger.Information("Assigning Database events");
            // Each delegate closes over the DAL objects fetched above and forwards its arguments
            // to the matching JobsDALApplicationServerHelper method, so the server receives
            // job-store operations as callbacks. The lambdas run only when the server invokes
            // them, not here.
            var initialize = new Initialize(() => JobsDALApplicationServerHelper.Initialize(jobsDAL, jobOperationsDAL));
            var getJobGlobalSetting = new GetJobGlobalSetting(() => JobsDALApplicationServerHelper.GetGlobalSettings(jobGlobalSettingsDal));
            var getPendingJobOperations = new GetPendingJobOperations(() => JobsDALApplicationServerHelper.GetPendingJobOperations(jobOperationsDAL));
            var getJobById = new GetJobById((int jobId) => JobsDALApplicationServerHelper.GetJobByID(jobsDAL, jobId));
            var failedToHandleJobOperation = new FailedToHandleJobOperation((jobOperation, job, jobException) => JobsDALApplicationServerHelper.FailJobAndJobOperation(jobOperationsDAL, jobsDAL, jobOperation, job, jobException));
            var completedJobOperation = new CompletedJobOperation((JobOperation) => JobsDALApplicationServerHelper.CompleteJobOperation(jobOperationsDAL, JobOperation));
            var workerStarted = new WorkerStarted((job) => JobsDALApplicationServerHelper.WorkerStarted(jobsDAL, job));
            var workerProgress = new WorkerProgress((job, progress) => JobsDALApplicationServerHelper.WorkerProgress(jobsDAL, job, progress));
            var workerPersistBinary = new WorkerPersistBinary((fileName, guid, data) => JobsDALApplicationServerHelper.WorkerPersistBinary(binariesDAL, fileName, guid, data));
            var workerCompleted = new WorkerCompleted((job, jobResult, exception, jobStatus, completed, duration) => JobsDALApplicationServerHelper.WorkerCompleted(jobsDAL, job, jobResult, exception, jobStatus, completed, duration));
            var setAliveMarker = new SetAliveMarker((instanceId) => JobsDALApplicationServerHelper.SetAliveMarker(jobGlobalSettingsDal, instanceId));
            var flushLogEntries = new FlushLogEntries((jobLogEntryList) => JobsDALApplicationServerHelper.FlushLogEntries(jobLogDAL, jobLogEntryList));
            var cleanUpCompletedJobOperations = new CleanUpCompletedJobOperations((chunkSize) => JobsDALApplicationServerHelper.CleanUpCompletedJobOperations(jobOperationsDAL, chunkSize));
            var cleanUpLogEntries = new CleanUpLogEntries((maxDays, chunkSize) => JobsDALApplicationServerHelper.CleanUpSystemLogEntries(jobLogDAL, maxDays, chunkSize));
            var cleanUpJobs = new CleanUpJobs((maxDays, chunkSize) => JobsDALApplicationServerHelper.CleanUpJobs(jobsDAL, maxDays, chunkSize));

            logger.Information("Instantiating Application Server");
            var applicationServer = new ApplicationServer(
                initialize,
                getJobGlobalSetting,
                getPendingJobOperations,
                getJobById,
                failedToHandleJobOperation,
                completedJobOperation,
                workerStarted,
                workerProgress,
                workerPersistBinary,
                workerCompleted,
                setAliveMarker,
                flushLogEntries,
                cleanUpCompletedJobOperations,
                cleanUpLogEntries,
                cleanUpJobs,
                multiFAuthenticationDAL,
                notificationMentionsDb,
                usersDb,
                multifactorsettings,
                cache,
                table,
                templatesDb,
                binariesDAL,
                onLogEntry);

            logger.Information("Starting internal processes");
            applicationServer.Start();

            logger.Information("Application Server Instance started");

            return applicationServer;
        }

        /// <summary>
        /// Any exception from cancelling or waiting is logged as a warning and swallowed, so the
        /// caller always continues and the final 'stopped' line is written even after a failure.
        /// </summary>
        public static void Stop(ApplicationServer applicationServer)
        {
            var logger = LoggerFactory.Instance.CreateLogger<ApplicationServerStartStopHelper>();

            logger.Information("Stopping Application Server Instance...");

            try
            {
                // Asks the server to cancel in the WaitOnlyUntilTimeout mode, so stopping is
                // bounded by a timeout rather than by the slowest worker.
                applicationServer.CancelAndWaitFor(WorkerWaitKind.WaitOnlyUntilTimeout);
            }
            catch (Exception ex)
            {
                logger.Warning($"Application Server Instance excepted trying to stop. Exception message was '{ex.Message}'");
            }

            logger.Information("Application Server Instance stopped");
        }

        /// <summary>
        /// Tries to renew the license and checks that it is valid.
        /// If the license is invalid, Application Server won't start.
        /// </summary>
        /// <exception cref="PLicenseException">This exception is thrown when license is not valid.</exception>
        public static void RenewLicenseIfExpired()
        {
            var logger = LoggerFactory.Instance.CreateLogger<ApplicationServerStartStopHelper>();

            // Resolved outside the try block, so a failure to read the connection string
            // propagates without the license warning.
            IRenraroConnectionStringSettings connectionString = ConnectionHelper.GetConnectionString();

            try
            {
                RenewLicense(connectionString, logger);
                // RenewLicense catches every exception and only returns false, so a
                // PLicenseException reaching the catch below can come only from creating this
                // session, whose result is discarded. The renewal result is ignored too, so a
                // license that was not renewed but is still accepted here passes.
                SesInfoFactory.CreateSesInfo(connectionString);
            }
            catch (PLicenseException ex)
            {
                logger.Warning(ex, $"License is either missing or invalid - {ex.Message}");
                // Rethrown after logging so the caller can abort start-up.
                throw;
            }
        }

        /// <summary>
        /// Returns true only when the renewal call reports a renewal; it returns false both when
        /// nothing was renewed and when the call threw, so callers cannot tell the two apart.
        /// </summary>
        private static bool RenewLicense(IRenraroConnectionStringSettings connectionString, ILogger logger)
        {
            try
            {
                // Blocks the calling thread on the asynchronous renewal; CancellationToken.None
                // means the wait cannot be cancelled from here.
                bool renewed = LicenseValidationHelper.RenewLicense(connectionString, CancellationToken.None, null).GetAwaiter().GetResult();
                if (renewed)
                {
                    logger.Information("License was successfully renewed.");
                }

                return renewed;
            }
            catch (Exception ex)
            {
                logger.Warning($"Failed to renew the license - {ex.Message}");
                // Every exception, including a license exception from the renewal itself, is
                // downgraded to a warning here.
                return false;
            }
        }
    }
}
