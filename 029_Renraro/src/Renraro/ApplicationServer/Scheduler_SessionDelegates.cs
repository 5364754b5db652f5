/*
 * Declares the delegate types through which scheduler code is handed its collaborators: reading
 * jobs and pending operations, initialization, alive markers, cleanups done in chunks, flushing
 * log entries, reporting completed or failed work, reading global settings, and logging and
 * progress from inside a running worker task.
 */
using Renraro.Jobs;
using Renraro.Model;
using Pims.Dal.MultiFactorAuthentications;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Renraro.ApplicationServer {

    #region Using for Get and Set Jobs

    public delegate Job GetJobById(int jobId);
    public delegate List<JobOperation> GetPendingJobOperations();

    #endregion Using for Get and Set Jobs

    public delegate void Initialize();
    public delegate void SetAliveMarker(Guid instanceId);
    public delegate MultiFactorAuthenticationList SendMultiFactorAuthenticationMail();
    public delegate Task<IEnumerable<Job>> CleanUpJobs(int maxDays, int chunkSize);
    public delegate int CleanUpCompletedJobOperations(int chunkSize);

    // For writing Log-entries
    public delegate int CleanUpLogEntries(int maxDays, int chunkSize);
    public delegate void FlushLogEntries(List<JobLogEntry> jobLogEntryList);

    public delegate void CompletedJobOperation(JobOperation jobOperation);
    public delegate void FailedToHandleJobOperation(JobOperation jobOperation, Job job, Exception exception);
    /// <summary>
    /// One callback carries the whole outcome of a run: the result or exception, the final status,
    /// the completion time and the duration.
    /// </summary>
    public delegate void WorkerCompleted(Job job, JobResult jobResult, Exception exception, JobStatus jobStatus, DateTime completed, TimeSpan duration);

    public delegate JobGlobalSetting GetJobGlobalSetting();

    public delegate void InternalDoLog(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null);
    /// <summary>
    /// Progress is passed as a function rather than a value, so the receiver calls it whenever it
    /// wants a current figure, and the function may return null.
    /// </summary>
    public delegate void InternalWorkerProgress(Job job, Func<byte?> progressMethod);
}
