using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Renraro.Jobs;
using JobStatus = Renraro.JobStatus;

namespace Pims.Dal.JobsHelper
{
    /// <summary>
    /// What the Application Server asks of the database, one method per callback it is given.
    /// </summary>
    public static class JobsDALApplicationServerHelper
    {
        /// <summary>
        /// Jobs left Running by a server that stopped without finishing them can never complete:
        /// they are marked Failed.
        /// </summary>
        public static void Initialize(Jobs jobsDAL, JobOperations jobOperationsDAL)
        {
            jobsDAL.FailRunningJobs("The Application Server stopped while the job was running.");
        }

        public static JobGlobalSetting GetGlobalSettings(IJobGlobalSettings jobGlobalSettingsDAL)
        {
            return jobGlobalSettingsDAL.GetJobGlobalSetting();
        }

        public static List<JobOperation> GetPendingJobOperations(JobOperations jobOperationsDAL)
        {
            return jobOperationsDAL.GetPending();
        }

        public static Job GetJobByID(Jobs jobsDAL, int jobId)
        {
            return jobsDAL.GetById(jobId);
        }

        /// <summary>
        /// The operation is closed as failed; a job that has not started yet is failed with it.
        /// </summary>
        public static void FailJobAndJobOperation(JobOperations jobOperationsDAL, Jobs jobsDAL, JobOperation jobOperation, Job job, Exception jobException)
        {
            jobOperationsDAL.Fail(jobOperation.Id.Value, jobException?.Message);

            if (job?.Id != null && job.Status == JobStatus.Waiting)
            {
                jobsDAL.SetCompleted(job.Id.Value, JobStatus.Failed, null, jobException?.Message, DateTime.UtcNow, TimeSpan.Zero);
            }
        }

        public static void CompleteJobOperation(JobOperations jobOperationsDAL, JobOperation jobOperation)
        {
            jobOperationsDAL.Complete(jobOperation.Id.Value);
        }

        public static void WorkerStarted(Jobs jobsDAL, Job job)
        {
            jobsDAL.SetStarted(job.Id.Value, DateTime.UtcNow);
        }

        public static void WorkerProgress(Jobs jobsDAL, Job job, byte? progress)
        {
            jobsDAL.SetProgress(job.Id.Value, progress);
        }

        public static void WorkerPersistBinary(IBinaries binariesDAL, string fileName, Guid guid, byte[] data)
        {
            binariesDAL.SaveBinaryData(guid, fileName, data);
        }

        public static void WorkerCompleted(Jobs jobsDAL, Job job, JobResult jobResult, Exception exception, JobStatus jobStatus, DateTime completed, TimeSpan duration)
        {
            jobsDAL.SetCompleted(job.Id.Value, jobStatus, jobResult, exception?.Message, completed, duration);
        }

        public static void SetAliveMarker(IJobGlobalSettings jobGlobalSettingsDAL, Guid instanceId)
        {
            jobGlobalSettingsDAL.SetAliveMarker(instanceId);
        }

        public static void FlushLogEntries(JobLog jobLogDAL, List<JobLogEntry> jobLogEntryList)
        {
            jobLogDAL.Insert(jobLogEntryList);
        }

        public static int CleanUpCompletedJobOperations(JobOperations jobOperationsDAL, int chunkSize)
        {
            return jobOperationsDAL.DeleteCompleted(chunkSize);
        }

        public static int CleanUpSystemLogEntries(JobLog jobLogDAL, int maxDays, int chunkSize)
        {
            return jobLogDAL.DeleteOlderThan(maxDays, chunkSize);
        }

        public static Task<IEnumerable<Job>> CleanUpJobs(Jobs jobsDAL, int maxDays, int chunkSize)
        {
            return Task.Run(() => (IEnumerable<Job>)jobsDAL.DeleteCompletedJobs(maxDays, chunkSize));
        }

        /// <summary>
        /// Throws when another instance has marked itself alive within timeBetweenAliveMarks.
        /// </summary>
        public static void ThrowIfAnotherApplicationServerIsWorking(IJobGlobalSettings jobGlobalSettingsDAL, Guid instanceId, TimeSpan timeBetweenAliveMarks)
        {
            if (jobGlobalSettingsDAL.TryGetAliveMarker(out var markedBy, out var markedAt)
                && markedBy != instanceId
                && DateTime.UtcNow - markedAt < timeBetweenAliveMarks)
            {
                throw new JobApplicationServerException($"Another Application Server (instance {markedBy}) is running: it marked itself alive at {markedAt:u}.");
            }
        }
    }
}
