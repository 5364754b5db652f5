/*
 * Contract for a job task: run one job action asynchronously, with attempt number, cancellation
 * token, and progress and logging callbacks, returning its output.
 */
using Renraro.Jobs;
using Renraro.Model;
using System.Threading;
using System.Threading.Tasks;

namespace ZendeNia
{
    internal interface IWorkerTask
    {
        /// <summary>
        /// Contains code for running jobs continuously
        /// </summary>
        Task<JobOutputBase> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog);

    }
}
