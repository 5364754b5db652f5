/*
 * The simplest worker task: it logs one Info-level ping and returns an already completed task with
 * an empty output list, doing no asynchronous work.
 */
using Renraro.Jobs;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.ApplicationServer {
    class WorkerTask_Ping : IWorkerTask {

        public Task<List<JobOutputBase>> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog) {

            internalLog(LogLevel.Info, LogMessageKind.WorkerTask_Ping_Ping, "Ping!");

            return Task.FromResult(new List<JobOutputBase>());
            
        }
    }
}
