/*
 * Runs a stored action for a job as a sequence of asynchronous steps and returns the outputs that
 * the action's data sources collected. It opens a database session bound to the job's creator and
 * builds the API and action interactor on that session. It then loads the actions, attaches the
 * item ids to run against, and drains the step enumerator for the requested action id.
 * Cancellation is checked between setup stages and after every step, and a closing log entry
 * records how many steps ran, whether the run ends normally or by exception.
 */
using Renraro.Actions;
using Renraro.Api;
using Renraro.Jobs;
using Renraro.Lib;
using Pims;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.ApplicationServer {
    class WorkerTask_ExecuteAction : IWorkerTask {

        public async Task<List<JobOutputBase>> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog) { 

            List<JobOutputBase> jobOutputs = new  ();
            int steps = 0;

            // The caller must pass a JobAction_ExecuteAction; with any other type the as-cast
            // yields null and the first member access on it throws.
            JobAction_ExecuteAction jobAction_ExecuteAction = jobAction as JobAction_ExecuteAction;

            try {

                internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_ExecuteAction_EstablishSesInfo_GetConnectionString, "Getting Connection String");
                var connectionString = ConnectionHelper.GetConnectionString();

                internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_ExecuteAction_EstablishSesInfo, "Connecting to Database");
                // The session is bound to job.CreatedBy rather than opened from the connection
                // string alone.
                ISesInfo sesInfo = SesInfoFactory.CreateSesInfo(connectionString, job.CreatedBy);

                token.ThrowIfCancellationRequested();
                
                internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_ExecuteAction_CreatingApi, "Creating Renraro API");
                RenraroApi renraroApi = new (sesInfo);

                token.ThrowIfCancellationRequested();

                internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_ExecuteAction_Interactor, "Creating Renraro Action Interactor");
                RenraroActionsInteractor renraroActionsInteractor = new (renraroApi, Invoker.Renraro);
                token.ThrowIfCancellationRequested();

                internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_ExecuteAction_GetActions, "Getting Actions from Database");
                // The loaded actions are disposed when this block exits, so their outputs must be
                // copied out before the closing brace.
                using (PActions actions = renraroActionsInteractor.GetActionsForRenraro()) {

                    token.ThrowIfCancellationRequested();

                    internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_ExecuteAction_CreateItemIds, "Create ItemIds to execute Table for the action");
                    RenraroActionsInteractor.AddItemIdInputToAction(jobAction_ExecuteAction.InputItemIds!, jobAction_ExecuteAction.InputItemIdsFromQuery!, jobAction_ExecuteAction.ExecutingOrderedByUserId, sesInfo, actions);

                    internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_ExecuteAction_CreateEnumerator, $"Instantiating Enumerator for Action Id {jobAction_ExecuteAction.ActionId}");
                    var actionEnumerator = actions.ExecuteActionStepsAsync(jobAction_ExecuteAction.ActionId.ToString() ?? "").GetAsyncEnumerator();
                    token.ThrowIfCancellationRequested();

                    internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_ExecuteAction_Executing, "Executing...");

                    token.ThrowIfCancellationRequested();

                    // Each MoveNextAsync advances to the next action step; the loop ends when the
                    // action reports no more steps.
                    while (await actionEnumerator.MoveNextAsync()) {

                        steps++;

                        if (jobAction_ExecuteAction.LogCommandForEveryXStep.HasValue) {
                            // Example: with LogCommandForEveryXStep 50, steps 50, 100, 150 and so
                            // on log their command type; null logs no steps, and 0 makes the
                            // modulo throw DivideByZeroException.
                            if (steps % jobAction_ExecuteAction.LogCommandForEveryXStep.Value == 0) {
                                internalLog(LogLevel.Info, LogMessageKind.WorkerTask_ExecuteAction_Step, $"{actionEnumerator.Current?.Command?.Type} (Step {steps})");
                            }
                        }

                        token.ThrowIfCancellationRequested();
                    }

                    // This line is reached only after every step has run; a cancellation or
                    // failure inside the loop skips it, so no partial outputs are returned.
                    jobOutputs.AddRange(actions.DataSources.JobOutputs);

                }

            }
            finally {
                internalLog(LogLevel.Detail, LogMessageKind.WorkerTask_ExecuteAction_Finish, $"Done executing after {steps} steps");
            }

            return jobOutputs;
        }
    }
}
