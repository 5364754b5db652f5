using Renraro.Jobs;
using Renraro.Model;
using System;
using System.Collections.Generic;

namespace ZendeNia
{
    /// <summary>
    /// Cleaning up completed or failed job operations
    /// </summary>
    public delegate int CleanUpCompletedJobOperations(int chunkSize);

    /// <summary>
    /// Cleaning up completed or failed jobs
    /// </summary>
    public delegate List<Job> CleanUpJobs(int maxDays, int chunkSize);

    /// <summary>
    /// Cleaning up log entries older than max-days
    /// </summary>
    /// <returns>Returns number of log entries deleted</returns>
    public delegate int CleanUpLogEntries(int maxDays, int chunkSize);

    /// <summary>
    /// Reports one job operation as completed; takes no return value, so the caller gets no result
    /// back from the handler.
    /// </summary>
    public delegate void CompletedJobOperation(JobOperation jobOperation);

    /// <summary>
    /// Failed to handle a job operation
    /// </summary>
    public delegate void FailedToHandleJobOperation(JobOperation jobOperation, Job job, Exception exception);

    /// <summary>
    /// Flushes log entries to database
    /// </summary>
    public delegate void FlushLogEntries(List<JobLogEntry> jobLogEntryList);

    /// <summary>
    /// Gets Job by ID
    /// </summary>
    public delegate Job GetJobById(int jobId);

    /// <summary>
    /// Gets the global job setting
    /// </summary>
    public delegate JobGlobalSetting GetJobGlobalSetting();

    /// <summary>
    /// Get pending job operations
    /// </summary>
    public delegate List<JobOperation> GetPendingJobOperations();

    /// <summary>
    /// Takes no arguments and returns nothing.
    /// </summary>
    public delegate void Initialize();

    /// <summary>
    /// Internal log entry
    /// </summary>
    public delegate void InternalDoLog(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null);


    /// <summary>
    /// Handling progress of worker process
    /// </summary>
    /// <param name="progressMethod">Function that returns process/progress as nullable byte from 1 - 100. Returns null when there is no progress to tell.</param>
    public delegate void InternalWorkerProgress(Job job, Func<byte?> progressMethod);

    /// <summary>
    /// Send all available multi factor authentication mails
    /// </summary>
    public delegate Pims.Dal.MultiFactorAuthentications.MultiFactorAuthenticationList SendMultiFactorAuthenticationMail();

    /// <summary>
    /// Records that the instance with this ID is still running; the Guid identifies the instance,
    /// not a job.
    /// </summary>
    public delegate void SetAliveMarker(Guid instanceId);

    /// <summary>
    /// Event when a worker has completed
    /// </summary>
    /// <param name="jobResult">Job result</param>
    /// <param name="exception">Exception thrown, if any</param>
    /// <param name="jobStatus">The status of the job</param>
    /// <param name="completed">At which timestamp was this job completed?</param>
    /// <param name="duration">How long did it run?</param>
    public delegate void WorkerCompleted(Job job, JobResult jobResult, Exception exception, JobStatus jobStatus, DateTime completed, TimeSpan duration);

    /// <summary>
    /// Management for storing worker output
    /// </summary>
    public delegate void WorkerPersistBinary(string fileName, Guid guid, byte[] data);

    /// <summary>
    /// Progress of worker
    /// </summary>
    /// <param name="progress">0% should be 0, 100% should be 100 and everything else is something in between</param>
    public delegate void WorkerProgress(Job job, byte? progress);

    /// <summary>
    /// Management of when worker has started
    /// </summary>
    public delegate void WorkerStarted(Job job);
}
