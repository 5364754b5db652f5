/*
 * Declares the contract each worker task fulfils: given a job, its action, the attempt number, a
 * cancellation token and progress and log callbacks, asynchronously return the job's outputs.
 */
using Renraro.Actions;
using Renraro.Jobs;
using Renraro.Lib;
using Pims.Dal.MultiFactorAuthentications;
using Pims.PersistenceDal.Queries;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.ApplicationServer {
    internal interface IWorkerTask {
        Task<List<JobOutputBase>> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog);
    }
}
