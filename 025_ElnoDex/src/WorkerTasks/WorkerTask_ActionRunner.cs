/*
 * Runs one stored action by streaming its steps. It gets the connection string, opens a session,
 * builds the API and the action interactor, and loads the actions. It then asynchronously
 * enumerates the steps of the action whose id is in taskAction.ActionId. Cancellation is checked
 * between setup stages and after every step. The step count is logged in a finally block, so it is
 * reported on success, failure or cancellation alike.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Renraro.Actions;
using Renraro.Api;
using Renraro;
using Renraro.Data;
using Pims;

using LogLevel = Renraro.Scheduling.LogLevel;
using LogMessageKind = Renraro.Scheduling.LogMessageKind;
using TaskAction = Renraro.Scheduling.TaskAction;

namespace ElnoDex.WorkerTasks
{
    internal static class WorkerTask_ActionRunner
    {       
        public static async Task DoRunAction(TaskAction taskAction, int attemptNo, CancellationToken token, Action<LogLevel, LogMessageKind, string, string> doLog)
        {
            // Declared outside the try so the finally block can report how many steps had
            // completed when the run ended.
            int steps = 0;

            try
            {
                token.ThrowIfCancellationRequested();

                // Get Connectionstring info
                doLog(LogLevel.Debug, LogMessageKind.ActionRunner, $"Getting Connection String", null);
                IRenraroConnectionStringSettings connectionString = ConnectionHelper.GetConnectionString();

                // Login
                doLog(LogLevel.Debug, LogMessageKind.ActionRunnerConnecting, $"Connecting to Database", null);
                ISesInfo ses = SesInfoFactory.CreateSesInfo(connectionString);

                // Make connections
                doLog(LogLevel.Debug, LogMessageKind.ActionRunnerCreatingApi, $"Creating Renraro API", null);
                IRenraroApiEx renraro = new RenraroApi(ses);
                token.ThrowIfCancellationRequested();

                doLog(LogLevel.Debug, LogMessageKind.ActionRunnerCreatingInteractor, $"Creating Renraro Action Interactor", null);
                var actionInteractor = new RenraroActionsInteractor(renraro, Invoker.Scheduler);
                token.ThrowIfCancellationRequested();

                // Bind Actions
                doLog(LogLevel.Debug, LogMessageKind.ActionRunnerGettingActions, $"Getting Actions from Database", null);
                PActions actionInvoker = actionInteractor.GetActionsForRenraro();
                token.ThrowIfCancellationRequested();

                // Execute Action
                doLog(LogLevel.Debug, LogMessageKind.ActionRunnerInstantiatingEnumerator, $"Instantiating Enumerator for Action Id {taskAction.ActionId}", null);
                // Only creates the enumerator; no step executes until the first MoveNextAsync.
                var actionEnumerator = actionInvoker.ExecuteActionStepsAsync(taskAction.ActionId.ToString()).GetAsyncEnumerator();
                token.ThrowIfCancellationRequested();

                doLog(LogLevel.Debug, LogMessageKind.ActionRunnerExecuting, $"Executing...", null);
                token.ThrowIfCancellationRequested();
                // Each MoveNextAsync executes the next step; the loop ends when the enumerator
                // reports no more steps.
                while (await actionEnumerator.MoveNextAsync())
                {
                    steps++;
                    if (taskAction.LogCommandForEveryXStep.HasValue)
                    {
                        // With LogCommandForEveryXStep = 5, steps 5, 10, 15 and so on are logged;
                        // a value of 0 makes the modulo throw DivideByZeroException.
                        if (steps % taskAction.LogCommandForEveryXStep.Value == 0)
                        {
                            // Current or its Command may be null; the null-conditional chain then
                            // yields an empty type name rather than throwing.
                            doLog(LogLevel.Info, LogMessageKind.ActionRunnerStep, $"{actionEnumerator.Current?.Command?.Type} (Step {steps})", null);
                        }
                    }
                    
                    token.ThrowIfCancellationRequested();
                };
            }
            finally
            {
                // Runs even when a step throws or cancellation is raised; the exception still
                // propagates after this log line.
                doLog(LogLevel.Debug, LogMessageKind.ActionRunnerDone, $"Done executing after {steps} steps", null);
            }
        }
    }
}
