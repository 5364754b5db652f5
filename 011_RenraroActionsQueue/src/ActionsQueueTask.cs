/*
 * Runs one batch of queued action entries as a single background job. The first entry in the list
 * is the lead, and the input XML of every entry is merged under one EventChanges root. The lead is
 * marked Executing and the rest Merged, and the merged input is saved back on the lead. That input
 * is then read into a DataSet whose tables become data sources for the lead's action, and the lead
 * ends as Success or Error. Whatever the outcome, the lead's Id is removed from the task
 * container; Start must run before Wait, which reads the task Start sets.
 */
using Renraro.JobsUtil;
using Pims.Dal;
using Pims.Dal.ActionsQueue;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace Renraro.ActionsQueue
{
    public class ActionsQueueTask : ICancellableTask
    {
        private IActionsExecutionQueue actionsExecutionQueue;
        /// <summary>
        /// Entries handled together; expected to be non-empty, with index 0 as the lead whose Id,
        /// CreatedBy and ActionId are used throughout.
        /// </summary>
        private List<ActionsExecutionQueue> actionsExecutionList;
        private ActionsExecutionLogEntries actionsExecutionQueueLogs;
        private CancellableTaskContainer actionsExecutionTaskContainer;
        private Task task;
        private CancellationTokenSource cancellationTokenSource;
        private CancellationToken token;
        private CancellationType cancellationType;
       
        public ActionsQueueTask(IActionsExecutionQueue actionsExecutionQueue, ActionsExecutionLogEntries actionsExecutionQueueLogs,
            List<ActionsExecutionQueue> actionsExecutionList, CancellableTaskContainer actionsExecutionTaskContainer)
        {
            this.actionsExecutionList = actionsExecutionList;
            this.actionsExecutionQueue = actionsExecutionQueue;
            this.actionsExecutionQueueLogs = actionsExecutionQueueLogs;
            this.actionsExecutionTaskContainer = actionsExecutionTaskContainer;

            // Each instance gets its own source, so cancelling one job leaves other jobs' tokens
            // untouched.
            cancellationTokenSource = new CancellationTokenSource();
            token = cancellationTokenSource.Token;
        }

        public void Start()
        {
            // StartNew with an async lambda yields a Task<Task>; Unwrap gives a task that ends
            // when doWorkAsync ends, not at its first await. LongRunning applies only to the part
            // before that first await, and the token only keeps the delegate from starting if it
            // is cancelled beforehand.
            task = Task.Factory.StartNew(() => doWorkAsync(), token,
                TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();
        }

        public void Cancel(CancellationType cancellationType)
        {
            this.cancellationType = cancellationType;
            // The kind is recorded first, so it is already set by the time the token reports
            // cancellation.
            cancellationTokenSource.Cancel();
        }

        public void Wait(TimeSpan waitFor)
        {
            // This returns when the work has ended or waitFor has passed, and WhenAny does
            // not rethrow a fault of the task.
            Task.WhenAny(task, Task.Delay(waitFor)).GetAwaiter().GetResult();
        }

        private async Task doWorkAsync()
        {
            try
            {
                Stopwatch stopwatch = Stopwatch.StartNew();

                doLog(LogLevel.Information, LogMessageKind.HandlingEvent,
                    String.Format("Handling Action with id {0} ", actionsExecutionList.First().Id),
                    null, actionsExecutionList.First().Id);

                // Merge Wordtables and store it in DB
                System.Xml.Linq.XDocument actionEventInput = new System.Xml.Linq.XDocument();
                // Each entry's root children are copied under this single root, so two entries
                // holding a Previous and a New element give EventChanges with both. A null
                // ActionInput adds nothing, since XContainer.Add ignores null.
                actionEventInput.Add(new System.Xml.Linq.XElement("EventChanges"));
                actionEventInput.Root.Add(actionsExecutionList.First().ActionInput?.Root.Nodes());
                foreach (ActionsExecutionQueue action in actionsExecutionList.Skip(1))
                {
                    doLog(LogLevel.Information, LogMessageKind.HandlingEvent,
                        String.Format("Action with id {0} merged into id {1}",action.Id,actionsExecutionList.First().Id)
                        , null, action.Id);

                    actionEventInput.Root.Add(action.ActionInput?.Root.Nodes());
                }

                // The lead becomes Executing before the others are marked Merged. The merged input
                // is written back only when there is more than one entry, because a single entry's
                // stored input is already the whole input.
                actionsExecutionQueue.UpdateExecutionStatus(actionsExecutionList.First().Id,
                    ActionsQueueExecutionStatus.Executing);
                if (actionsExecutionList.Count > 1)
                {
                    actionsExecutionQueue.UpdateExecutionStatus(
                        actionsExecutionList.Skip(1).Select(x => x.Id).ToList(),
                        ActionsQueueExecutionStatus.Merged);
                    actionsExecutionQueue.UpdateActionInput(actionsExecutionList.First().Id, actionEventInput);
                }

                System.Data.DataSet events = new System.Data.DataSet();
                // ReadXml infers tables from the children of EventChanges, so an element name such
                // as Previous becomes a DataTable of that name.
                events.ReadXml(actionEventInput.CreateReader());

                doLog(LogLevel.Debug, LogMessageKind.ConnectionString, "Getting Connection String", null, actionsExecutionList.First().Id);
                Renraro.Data.IRenraroConnectionStringSettings connectionStringSetting = ConnectionHelper.GetConnectionString();
                doLog(LogLevel.Debug, LogMessageKind.DatabaseConnecting, "Connecting to Database", null, actionsExecutionList.First().Id);
                // The session runs as the lead entry's creator, with the API access type.
                var sesInfo = Pims.SesInfoFactory.CreateSesInfo(connectionStringSetting, actionsExecutionList.First().CreatedBy,
                    Renraro.Model.UserAccessType.API);
                    
                
                await executeActionAsync(sesInfo, events);
                doLog(LogLevel.Debug, LogMessageKind.ActionStatusUpdate, "Status updated to Success", null, actionsExecutionList.First().Id);
                // Success is set only after the action's await completes; any exception before
                // this point goes to the catch and sets Error instead.
                actionsExecutionQueue.UpdateExecutionStatus(actionsExecutionList.First().Id, ActionsQueueExecutionStatus.Success);

                stopwatch.Stop();
                // Getting the right duration format.
                var ts = stopwatch.Elapsed;
                // The measured time covers merging, status updates and the action run, and it is
                // logged only on success.
                var duration = Renraro.DateTimeUtil.TimeSpanHelper.ToDisplay(ts);

                doLog(LogLevel.Information, LogMessageKind.HandlingEventDone, "Done handling Action in " + duration, null, actionsExecutionList.First().Id);
            }
            catch (Exception ex)
            {
                // FirstOrDefault keeps this log call from throwing when the list is empty.
                doLog(LogLevel.Error, LogMessageKind.HandlingEventWithError, "Error handling Action", ex.ToString(),
                    actionsExecutionList?.FirstOrDefault()?.Id);
                // Only the lead is set to Error; entries already marked Merged keep that status.
                actionsExecutionQueue.UpdateExecutionStatus(actionsExecutionList.First().Id, ActionsQueueExecutionStatus.Error);
            }
            finally
            {
                doLog(LogLevel.Debug, LogMessageKind.RemoveFromTaskContainer, $"Removing task {String.Join(", ", actionsExecutionList.Select(x => x.Id))} from container...");
                try
                {
                    // This runs on success and on failure, so the container drops this job by the
                    // lead's Id. A removal failure is logged and swallowed, so it cannot replace
                    // the outcome already recorded.
                    actionsExecutionTaskContainer.RemoveTask(actionsExecutionList.First().Id);
                }
                catch (Exception ex)
                {
                    doLog(LogLevel.Error, LogMessageKind.RemoveFromTaskContainer, $"Removing task {actionsExecutionList?.FirstOrDefault()?.Id} from container failed.", 
                        ex.ToString(), actionsExecutionList?.FirstOrDefault()?.Id);
                }
            }
        }

        /// <summary>
        /// Runs the lead entry's action on the open session, with the events' tables as its data
        /// sources (an empty Previous, New or Coalesced table where the events hold none).
        /// </summary>
        private async Task executeActionAsync(Pims.ISesInfo sesInfo, System.Data.DataSet events)
        {
            // Renraro Api
            doLog(LogLevel.Debug, LogMessageKind.ActionRenraroAPI, "Creating Renraro API", null, 
                actionsExecutionList.First().Id);

            var api = new Renraro.Api.RenraroApi(sesInfo); // APi Interface
            doLog(LogLevel.Debug, LogMessageKind.ActionActionInteractor, "Creating Renraro Action Interactor", null,
                actionsExecutionList.First().Id);
            var executionActionInteractor = new Renraro.Actions.RenraroActionsInteractor(api,
                                Renraro.Invoker.ActionExecutionOrchestration);

            doLog(LogLevel.Debug, LogMessageKind.ActionGetActions, "Getting Actions from Database", null, actionsExecutionList.First().Id);
            Renraro.Actions.PActions doAction = executionActionInteractor.GetActionsForRenraro();

            doLog(LogLevel.Debug, LogMessageKind.ExecutionAction, "Create action input for action", null, actionsExecutionList.First().Id);
            foreach (System.Data.DataTable dt in events.Tables)
            {
                // Each table is keyed by its name, and the checks below fill only the names the
                // events lack. For example, input holding only New elements gets empty Previous
                // and Coalesced tables.
                doAction.DataSources.Add(dt.TableName, dt);
            }

            // check if sections "Previous", "New", "Coalesced", are delivered
            if (!doAction.DataSources.Keys.Contains("Previous"))
            {
                System.Data.DataTable dt = new System.Data.DataTable("Previous");
                doAction.DataSources.Add(dt.TableName, dt);
            }
            if (!doAction.DataSources.Keys.Contains("New"))
            {
                System.Data.DataTable dt = new System.Data.DataTable("New");
                doAction.DataSources.Add(dt.TableName, dt);
            }
            if (!doAction.DataSources.Keys.Contains("Coalesced"))
            {
                System.Data.DataTable dt = new System.Data.DataTable("Coalesced");
                doAction.DataSources.Add(dt.TableName, dt);
            }

            // do action
            doLog(LogLevel.Debug, LogMessageKind.ExecutionAction, $"Execute Action Id {actionsExecutionList.First().Id}", null, actionsExecutionList.First().Id);
            // Passes ActionId, which selects the action to run, not the queue entry's Id used for
            // logging and status.
            await doAction.ExecuteActionAsync(actionsExecutionList.First().ActionId);
        }

        private void doLog(LogLevel logLevel, LogMessageKind logMessageKind,
            String message, String details = null, int? actionsExecutionQueueId = null)
        {
            // Passes a factory rather than a built entry, which leaves construction to
            // AddIfLogLevelFulfilled. Each entry carries LogSource.ActionExecution and the given
            // queue Id, which may be null.
            actionsExecutionQueueLogs.AddIfLogLevelFulfilled(logLevel, () => new ActionsExecutionQueueLog(
                LogSource.ActionExecution, logLevel, logMessageKind, message, details, actionsExecutionQueueId));
        }
    }
}
