/*
 * Runs one stored action step by step. It connects to the database, builds the API and the action
 * interactor, loads the actions, and then drives the enumerator returned by ExecuteActionSteps.
 * Each MoveNext performs one step. Cancellation is checked between setup stages and after every
 * step. Exceptions propagate to the caller, and the finally block still logs how many steps ran.
 */
using Renraro.Api;
using Renraro.Scheduling;
using System.Threading;
using System;
using System.Collections.Generic;

namespace ElnoDex
{
    public static class WorkerTask_ActionRunner
    {
        public static void DoRunAction(TaskAction taskAction, int attemptNo, CancellationToken token, Action<LogLevel, LogMessageKind, string, string> doLog)
        {
            // Declared outside the try so the finally block can report the count even when a step,
            // or a cancellation, interrupts the loop.
            int step = 0;

            try
            {
                doLog(LogLevel.Debug, LogMessageKind.DoAction_GettingConnectionString, "Getting Connection String", null);
                var connectionString = ConnectionHelper.GetConnectionString();

                doLog(LogLevel.Debug, LogMessageKind.DoAction_ConnectingToDb, "Connecting to Database", null);
                var sesInfo = new Pims.SesInfo(useRenewableConnections: false);
                sesInfo.Connect(connectionString);
                token.ThrowIfCancellationRequested();

                doLog(LogLevel.Debug, LogMessageKind.DoAction_CreatingApi, "Creating Renraro API", null);
                var renraroApi = new RenraroApi(sesInfo);
                token.ThrowIfCancellationRequested();

                doLog(LogLevel.Debug, LogMessageKind.DoAction_CreatingActionInteractor, "Creating Renraro Action Interactor", null);
                var actionsInteractor = new Renraro.Actions.RenraroActionsInteractor(renraroApi, Renraro.Invoker.Scheduler);
                token.ThrowIfCancellationRequested();

                doLog(LogLevel.Debug, LogMessageKind.DoAction_GetActions, "Getting Actions from Database", null);
                var actions = actionsInteractor.GetActionsForRenraro();
                token.ThrowIfCancellationRequested();

                doLog(LogLevel.Debug, LogMessageKind.DoAction_StartExecuteSteps, $"Instantiating Enumerator for Action Id {taskAction.ActionId}", null);
                // The steps run lazily: creating the enumerator executes nothing, and each
                // MoveNext below carries out one step.
                IEnumerator<Renraro.Actions.ActCommandExecutionInfo> enumerator = actions.ExecuteActionSteps(taskAction.ActionId.ToString() ?? "").GetEnumerator();
                token.ThrowIfCancellationRequested();

                doLog(LogLevel.Debug, LogMessageKind.DoAction_Executing, "Executing...", null);
                token.ThrowIfCancellationRequested();
                while (enumerator.MoveNext())
                {
                    step++;
                    // With LogCommandForEveryXStep = 5, steps 5, 10, 15 and so on are logged; when
                    // it is null, no step is logged; a value of 0 makes the modulo throw
                    // DivideByZeroException.
                    if (taskAction.LogCommandForEveryXStep.HasValue && step % taskAction.LogCommandForEveryXStep == 0)
                    {
                        // Current or its Command may be null, and then the message has an empty
                        // name before the step number.
                        doLog(LogLevel.Information, LogMessageKind.DoAction_ExecutingCountSpecific, $"{enumerator.Current?.Command?.GetName()} (Step {step})", null);
                    }

                    token.ThrowIfCancellationRequested();
                } // Step done
            }
            finally
            {
                // Runs on success, cancellation and failure alike, reporting the steps completed
                // before the stop.
                doLog(LogLevel.Debug, LogMessageKind.DoAction_ExecutedCountSpecific, $"Done executing after {step} steps", null);
            }
        }
    }
}
