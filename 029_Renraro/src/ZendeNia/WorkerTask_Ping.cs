/*
 * A minimal task that logs "Ping!" at Detailed level and returns a completed task with null
 * output, using neither the action nor the token.
 */
using Renraro.Jobs;
using Renraro.Model;
using System.Threading;
using System.Threading.Tasks;

namespace ZendeNia
{
    class WorkerTask_Ping : IWorkerTask
    {
        public Task<JobOutputBase> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
        {
            internalLog(LogLevel.Detailed, LogMessageKind.Ping_Level2, "Ping!");

            return Task.FromResult((JobOutputBase)null);
        }
    }
}
