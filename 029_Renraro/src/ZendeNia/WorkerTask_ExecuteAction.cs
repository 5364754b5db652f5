/*
 * Runs a stored action for a job. It gets a connection string and opens a service-user session
 * with the job's creator as tenant code. It then builds the API and action interactor, loads the
 * actions and attaches the input item ids. Finally it steps through the action's async enumerator
 * until it ends, checking cancellation between setup stages and after every step. The task always
 * returns null output, and a finally block logs how many steps ran.
 */
using Renraro;
using Renraro.Actions;
using Renraro.Api;
using Renraro.Jobs;
using Renraro.Model;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZendeNia
{
    class WorkerTask_ExecuteAction : IWorkerTask
    {
        public async Task<JobOutputBase> DoWorkAsync(Job job, JobAction_Base jobAction, int attemptNo, CancellationToken token, InternalWorkerProgress internalWorkerProgress, InternalDoLog internalLog)
        {
            var steps = 0;
            var ja = jobAction as JobAction_ExecuteAction;

            try
            {
                internalLog(LogLevel.Debug, LogMessageKind.ConnectionString_Getting, "Getting Connection String");
                var cs = ConnectionHelper.GetConnectionString();

                internalLog(LogLevel.Debug, LogMessageKind.ConnectionString_Connect, "Connecting to Database");
                // The tenant code comes from job.CreatedBy, and the transaction provider is turned
                // off.
                var si = Pims.SesInfoFactory.CreateSesInfoServiceUser(connectionString: cs, tenantCode: job.CreatedBy, useTransactionProvider: false);
                token.ThrowIfCancellationRequested();

                internalLog(LogLevel.Debug, LogMessageKind.ConnectionString_CreateRenraroAPI, "Creating Renraro API");
                var api = new RenraroApi(si);
                token.ThrowIfCancellationRequested();

                internalLog(LogLevel.Debug, LogMessageKind.Action_CreateActionInteractor, "Creating Renraro Action Interactor");
                var actionInteractor = new RenraroActionsInteractor(api, Invoker.Job);
                token.ThrowIfCancellationRequested();

                internalLog(LogLevel.Debug, LogMessageKind.Renraro_GetActions, "Getting Actions from Database");
                var pActions = actionInteractor.GetActionsForRenraro();
                token.ThrowIfCancellationRequested();

                internalLog(LogLevel.Debug, LogMessageKind.Action_CreateItemIdTable, "Create ItemIds to execute Table for the action");
                // The item ids, from the list or from a query, are attached to pActions before the
                // enumerator below is created from it.
                RenraroActionsInteractor.AddItemIdInputToAction(ja.InputItemIds, ja.InputItemIdsFromQuery, ja.ExecutingOrderedByUserId, si, pActions);

                internalLog(LogLevel.Debug, LogMessageKind.Renraro_Executing2, $"Instantiating Enumerator for Action Id {ja.ActionId}");
                var actionEnumerator = pActions.ExecuteActionStepsAsync(ja.ActionId.ToString()).GetAsyncEnumerator();
                token.ThrowIfCancellationRequested();

                internalLog(LogLevel.Debug, LogMessageKind.Renraro_Executing, "Executing...");
                token.ThrowIfCancellationRequested();

                while (await actionEnumerator.MoveNextAsync())
                {
                    steps++;
                    // With LogCommandForEveryXStep = 50, steps 50, 100, 150 and so on are logged;
                    // when it is null, no step is logged.
                    if (ja.LogCommandForEveryXStep.HasValue)
                    {
                        if (steps % ja.LogCommandForEveryXStep.Value == 0)
                        {
                            // The null-conditionals make a null current step or command print an
                            // empty type instead of throwing.
                            internalLog(LogLevel.Detailed, LogMessageKind.Action_ExecutingStepN, $"{actionEnumerator.Current?.Command?.Type} (Step {steps})");
                        }
                    }

                    // The token is checked only between steps, so a step already running is not
                    // interrupted by cancellation.
                    token.ThrowIfCancellationRequested();
                }

            }
            finally
            {
                // This runs on success, exception or cancellation, so the logged count shows how
                // far execution got.
                internalLog(LogLevel.Debug, LogMessageKind.Renraro_DoneExecuting, $"Done executing after {steps} steps");
            }

            return null;
        }

    }
}
