/*
 * Runs the action's query against the database and returns the result as XML, wrapped in a job
 * output together with the query text. All of the work is synchronous, and the finished list is
 * wrapped in a completed task.
 */
using Renraro.Api;
using Renraro.Jobs;
using Renraro.Lib;
using Pims;
using Pims.Dal;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.ApplicationServer {
    class WorkerTask_RenraroQuery : IWorkerTask {

        public Task<List<JobOutputBase>> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog) {

            List<JobOutputBase> jobOutputs = new();

            JobAction_RenraroQuery jobActionTyped = jobAction as JobAction_RenraroQuery;

            token.ThrowIfCancellationRequested();
            internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_Query_EstablishSesInfo_GetConnectionString, "Getting Connection String");
            var connectionString = ConnectionHelper.GetConnectionString();

            internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_Query_EstablishSesInfo, "Connecting to Database");
            // Unlike the tasks that act for a job's creator, this session is opened from the
            // connection string alone.
            ISesInfo sesInfo = SesInfoFactory.CreateSesInfo(connectionString);

            internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_Query_CreatingApi, "Creating Renraro API");
            RenraroApi renraroApi = new(sesInfo);

            token.ThrowIfCancellationRequested();
            internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_Query_ExecutingQuery, "Executing Query");
            // SecurityHandling.Off is passed here, and no cancellation token reaches the query, so
            // a cancellation arriving after the preceding check does not stop it.
            string resultXml = renraroApi.ExecuteQueryAsXml(jobActionTyped.Query!, SecurityHandling.Off);

            internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_Query_CreatingResult, "Creating result");
            jobOutputs.Add(new JobOutput_RenraroQuery(jobActionTyped.Query!, resultXml));

            return Task.FromResult(jobOutputs);
        }
    }
}
