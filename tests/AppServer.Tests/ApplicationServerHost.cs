using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Model.Tests;
using Pims.Dal;
using Pims.Dal.JobsHelper;
using Renraro;
using Renraro.ApplicationServer;
using Renraro.Jobs;

namespace AppServer.Tests
{
    /// <summary>
    /// Starts the Application Server behind the licence check: wired to the job tables the way
    /// ApplicationServerStartStopHelper.Start wires it, but on DAL objects made from the connection
    /// string instead of a (licensed) session, with the cache a session loads at connect. Queues jobs
    /// as a client does and waits for them.
    /// </summary>
    public class ApplicationServerHost : IDisposable
    {
        /// <param name="multiFactorAuthenticationSettings">With settings, the sign-in-code task mails the
        /// database's pending codes through the cache's remote connections.</param>
        /// <param name="prepareDatabase">Runs on the new database's connection string before the server starts.</param>
        public ApplicationServerHost(string databaseName, Pims.Dal.Admin.MultiFactorAuthenticationSettings multiFactorAuthenticationSettings = null, Renraro.Api.ICache cache = null,
            Action<string> prepareDatabase = null)
        {
            ConnectionString = TestDatabase.Create(databaseName);
            prepareDatabase?.Invoke(ConnectionString.ConnectionString);
            ConnectionHelper.SetConnectionStringOverride(ConnectionString);
            var connection = ConnectionString.ConnectionString;
            Jobs = new Jobs(connection);
            JobOperations = new JobOperations(connection);
            JobLog = new JobLog(connection);
            Binaries = new Binaries(connection);
            IJobGlobalSettings settings = new JobGlobalSettings(connection);

            Server = new ApplicationServer(
                () => JobsDALApplicationServerHelper.Initialize(Jobs, JobOperations),
                () => JobsDALApplicationServerHelper.GetGlobalSettings(settings),
                () => JobsDALApplicationServerHelper.GetPendingJobOperations(JobOperations),
                jobId => JobsDALApplicationServerHelper.GetJobByID(Jobs, jobId),
                (jobOperation, job, exception) => JobsDALApplicationServerHelper.FailJobAndJobOperation(JobOperations, Jobs, jobOperation, job, exception),
                jobOperation => JobsDALApplicationServerHelper.CompleteJobOperation(JobOperations, jobOperation),
                job => JobsDALApplicationServerHelper.WorkerStarted(Jobs, job),
                (job, progress) => JobsDALApplicationServerHelper.WorkerProgress(Jobs, job, progress),
                (fileName, guid, data) => JobsDALApplicationServerHelper.WorkerPersistBinary(Binaries, fileName, guid, data),
                (job, jobResult, exception, jobStatus, completed, duration) => JobsDALApplicationServerHelper.WorkerCompleted(Jobs, job, jobResult, exception, jobStatus, completed, duration),
                instanceId => JobsDALApplicationServerHelper.SetAliveMarker(settings, instanceId),
                entries => JobsDALApplicationServerHelper.FlushLogEntries(JobLog, entries),
                chunkSize => JobsDALApplicationServerHelper.CleanUpCompletedJobOperations(JobOperations, chunkSize),
                (maxDays, chunkSize) => JobsDALApplicationServerHelper.CleanUpSystemLogEntries(JobLog, maxDays, chunkSize),
                (maxDays, chunkSize) => JobsDALApplicationServerHelper.CleanUpJobs(Jobs, maxDays, chunkSize),
                new Pims.Dal.MultiFactorAuthentications.MultiFactorAuthenticationsDb(connection), new NotificationMentionsDb(connection), new UsersDB(connection),
                multiFactorAuthenticationSettings, cache ?? Renraro.Api.Cache.Load(connection), new Table(connection), new SupplierPortalMailTemplateDb(connection), Binaries);
            Server.Start();
        }

        public Renraro.Data.RenraroConnectionStringSettings ConnectionString { get; }
        public ApplicationServer Server { get; }
        public Jobs Jobs { get; }
        public JobOperations JobOperations { get; }
        public JobLog JobLog { get; }
        public Binaries Binaries { get; }

        public Job Queue(JobAction_Base action, JobSettings settings = null)
        {
            var job = new Job { Name = action.ActionType.ToString(), CreatedBy = "tester", ActionList = { action }, Settings = settings ?? new JobSettings() };
            JobsDALClientHelper.CreateAndPersistJob(Jobs, job);
            JobsDALClientHelper.CreateAndPersistJobOperation(JobOperations, JobOperationType.Job_Start, job.Id, "tester");
            return job;
        }

        public Job WaitFor(int jobId, Func<Job, bool> condition, int seconds = 30)
        {
            var watch = Stopwatch.StartNew();
            while (true)
            {
                var job = Jobs.GetById(jobId);
                if (condition(job) || watch.Elapsed > TimeSpan.FromSeconds(seconds)) return job;
                Thread.Sleep(200);
            }
        }

        public Job WaitUntilDone(int jobId) => WaitFor(jobId, j => j.Status == JobStatus.Succeed || j.Status == JobStatus.Failed);

        /// <summary>The job's log once it holds an entry of the kind (the log is written about every second).</summary>
        public List<JobLogEntry> WaitForLog(int jobId, LogMessageKind kind)
        {
            var watch = Stopwatch.StartNew();
            List<JobLogEntry> log;
            do
            {
                log = JobLog.GetByJobId(jobId);
                if (log.Any(e => e.LogMessageKind == kind)) break;
                Thread.Sleep(200);
            } while (watch.Elapsed < TimeSpan.FromSeconds(15));
            return log;
        }

        public void Dispose()
        {
            ApplicationServerStartStopHelper.Stop(Server);
        }
    }
}
