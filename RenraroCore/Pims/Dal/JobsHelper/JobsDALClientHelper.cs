using Renraro.Jobs;
using JobStatus = Renraro.JobStatus;

namespace Pims.Dal.JobsHelper
{
    /// <summary>
    /// What clients do with jobs: queue a job and the operations that start or stop it.
    /// </summary>
    public static class JobsDALClientHelper
    {
        /// <summary>Stores the job as Waiting and sets its Id.</summary>
        public static void CreateAndPersistJob(Jobs jobsDAL, Job job)
        {
            job.Status = JobStatus.Waiting;
            jobsDAL.Insert(job);
        }

        public static JobOperation CreateAndPersistJobOperation(JobOperations jobOperationsDAL, JobOperationType jobOperationType, int? jobId, string createdBy)
        {
            var jobOperation = new JobOperation { JobId = jobId, OperationType = jobOperationType, CreatedBy = createdBy };
            jobOperationsDAL.Insert(jobOperation);
            return jobOperation;
        }

        /// <summary>Whether an Application Server is running, from its alive marker.</summary>
        public static ApplicationServerStatus GetStatus(IJobGlobalSettings jobGlobalSettingsDAL, Jobs jobsDAL, string userId)
        {
            if (!jobGlobalSettingsDAL.TryGetAliveMarker(out var instanceId, out var markedAt))
            {
                return new ApplicationServerStatus { IsAlive = false };
            }
            return new ApplicationServerStatus
            {
                IsAlive = System.DateTime.UtcNow - markedAt < ApplicationServerStatus.AliveTimeout,
                InstanceId = instanceId,
                LastAliveUtc = markedAt
            };
        }
    }
}
