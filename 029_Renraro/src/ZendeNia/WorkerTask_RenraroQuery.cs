/*
 * Runs the query held in a JobAction_RenraroQuery. It connects a session using the configured
 * connection string, builds the API and executes the query as XML with tenant security. The query
 * text and result are wrapped in a JobOutput_RenraroQuery. The token is checked only before
 * execution, and the query itself runs without it.
 */
using Renraro.Actions;
using Renraro.Api;
using Renraro.Jobs;
using Renraro.Model;
using System;
using System.Threading;
using System.Threading.Tasks;
using Pims.Dal;

namespace ZendeNia
{
    class WorkerTask_RenraroQuery : IWorkerTask
    {
        public Task<JobOutputBase> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
        {
            var ja = jobAction as JobAction_RenraroQuery;

            internalLog(LogLevel.Debug, LogMessageKind.Renraro_ExecuteQuery_GettingConnectionString, "Getting Connection String");
            var cs = ConnectionHelper.GetConnectionString();

            internalLog(LogLevel.Debug, LogMessageKind.Renraro_ExecuteQuery_Connecting, "Connecting to Database");
            var si = new Pims.SesInfo();
            si.Connect(cs);

            token.ThrowIfCancellationRequested();

            internalLog(LogLevel.Debug, LogMessageKind.Renraro_ExecuteQuery_CreatingApi, "Creating Renraro API");
            var api = new RenraroApi(si);

            token.ThrowIfCancellationRequested();

            internalLog(LogLevel.Debug, LogMessageKind.Renraro_ExecuteQuery, "Executing Query");
            // run code

            var result = api.ExecuteQueryAsXml(ja.Query, SecurityHandling.Tenant);

            internalLog(LogLevel.Debug, LogMessageKind.Renraro_ExecuteQuery_CreatingResult, "Creating result");
            // The method is not async, so any exception above is thrown straight from DoWorkAsync
            // rather than through the returned task.
            return Task.FromResult((JobOutputBase)new JobOutput_RenraroQuery(ja.Query, result));
        }

    }
}
