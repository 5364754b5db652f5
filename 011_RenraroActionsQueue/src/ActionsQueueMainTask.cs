/*
 * Runs a polling loop on a long-running thread that repeatedly asks the queue for the next batch
 * of actions for this instance id. Each batch is handed to a new ActionsQueueTask, which is
 * tracked in a shared container. When the container is full or no work is found, the loop waits
 * the configured delay. Cancel stops the loop through the token and cancels the tracked tasks.
 * Every message goes through the shared log buffer, filtered by level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pims.Dal;
using Pims.Dal.ActionsQueue;
using Renraro.JobsUtil;

namespace Renraro.ActionsQueue
{
    public class ActionsQueueMainTask
    {
        /// <summary>
        /// The check uses "&gt;", so with exactly 50 tracked tasks another batch is still fetched
        /// and a 51st added; the loop pauses only once 51 or more are present.
        /// </summary>
        private const int maxWorkerThreads = 50;
        private Task task;
        private readonly IActionsExecutionQueue actionsExecutionQueue;
        private readonly ActionsExecutionLogEntries logEntries;
        private CancellableTaskContainer actionsExecutionTaskContainer;
        private readonly int instanceId;

        private CancellationTokenSource cancellationTokenSource;
        private CancellationToken token;

        public ActionsQueueMainTask(
            IActionsExecutionQueue actionsExecutionQueue,
            ActionsExecutionLogEntries logEntries,
            int instanceId)
        {
            this.actionsExecutionQueue = actionsExecutionQueue;
            this.logEntries = logEntries;
            this.instanceId = instanceId;
            this.actionsExecutionTaskContainer =
                new CancellableTaskContainer();
            this.cancellationTokenSource =
                new CancellationTokenSource();
            this.token = cancellationTokenSource.Token;
        }

        public void Start()
        {
            // The async lambda makes StartNew return a Task of Task. Unwrap makes the stored task
            // complete when doWork finishes rather than when it merely starts. The token passed
            // here only stops the task from starting if cancellation already happened.
            task = Task.Factory.StartNew(
                    () => doWork(),
                    token,
                    TaskCreationOptions.LongRunning,
                    TaskScheduler.Default).Unwrap();
        }

        public void Cancel(
            int timeOutInMilleSeconds = 0)
        {
            // Cancelling the token first keeps the loop from starting new batches while the
            // tracked tasks are being cancelled, with up to one second allowed for them to stop.
            cancellationTokenSource.Cancel();
            actionsExecutionTaskContainer
                .CancelAllTasks(
                    JobsUtil.WaitKind.WaitForTasksToStop,
                    TimeSpan.FromSeconds(1));
            // The default of 0 makes this sleep return at once; a positive value blocks the caller
            // for that many milliseconds after cancelling.
            Thread.Sleep(timeOutInMilleSeconds);
        }

        public void Wait()
        {
            // WhenAny over a single task completes once that task ends, whether it ran to
            // completion, faulted or was cancelled, and it does not rethrow the task's exception,
            // so Wait never throws on a failed loop.
            Task.WhenAny(task).GetAwaiter().GetResult();
        }

        private async Task doWork()
        {
            doLog(LogLevel.Medium, LogMessageKind.MainTaskStarted, "Main Task Started");
            try
            {
                // The loop has no exit condition of its own. It leaves only when a cancellation
                // exception reaches the outer handlers, which in practice comes from a token-aware
                // Task.Delay.
                while (true)
                {
                    try
                    {
                        if (actionsExecutionTaskContainer.TaskCount() > maxWorkerThreads)
                        {
                            doLog(LogLevel.Full, LogMessageKind.MainTaskDelaySinceWaitingForFreeThreads, "Waiting for free Threads");
                            var delayTime = TimeSpan.FromMilliseconds(SingletonJobGlobalSetting.Instance.Main_DelayBeforeNextIteration);
                            doLog(LogLevel.Full, LogMessageKind.MainTaskDelayMainTaskBeginWaitBeforeNextIteration, $"Waiting {delayTime.TotalMilliseconds} ms before starting next iteration.");
                            await Task.Delay(delayTime, token);
                            // This skips fetching entirely, so no new actions are claimed while
                            // the container is over its limit.
                            continue;
                        }
                        doLog(LogLevel.Full, LogMessageKind.MainTaskBeginWaitGetNextActionToExecute, "Get next action to execute");
                        var actionsExecutionList =
                            actionsExecutionQueue.GetListOfNextActionsToExecute(instanceId);
                        if (!actionsExecutionList.Any())
                        {
                            doLog(LogLevel.Full, LogMessageKind.MainTaskNoPendingActionsFound, "Did not find any pending actions");
                            var delayTime = TimeSpan.FromMilliseconds(SingletonJobGlobalSetting.Instance.Main_DelayBeforeNextIteration);
                            doLog(LogLevel.Full, LogMessageKind.MainTaskDelayMainTaskBeginWaitBeforeNextIteration, $"Waiting {delayTime.TotalMilliseconds} ms before starting next iteration.");
                            await Task.Delay(delayTime, token);
                        }
                        else
                        {
                            // Only the first id of the batch is logged, and it also serves as the
                            // batch's key in the container.
                            this.doLog(
                                LogLevel.Medium,
                                LogMessageKind.MainTaskDebugCurrentActionsToExecute,
                                $"Id for next action to execute {actionsExecutionList.First().Id}",
                                actionsExecutionQueueId: actionsExecutionList.First().Id);
                            // If building or starting the batch task throws, every id in the batch
                            // is set to Error, not just the first one.
                            try
                            {
                                this.handleListOfActionsQueueTask(actionsExecutionList);
                            }
                            catch (Exception ex)
                            {
                                doLog(LogLevel.Error, LogMessageKind.MainTaskErrorWhileHandlingActionsExecution,
                                    $"Application Server failed to handle Actions Execution (First id was {actionsExecutionList.First().Id}.\r\n\r\n" +
                                    $"Exception message was: '{ex.Message}'.\r\n\r\n",
                                    $"Stack Trace: {ex.StackTrace}",
                                    actionsExecutionQueueId: actionsExecutionList.First().Id);
                                //All items has to be updated to handle error
                                actionsExecutionQueue.UpdateExecutionStatus(
                                    actionsExecutionList.Select(x => x.Id).ToList(),
                                    ActionsQueueExecutionStatus.Error);
                            }
                        }
                    }
                    catch (Exception ex) when ((ex is OperationCanceledException || ex is TaskCanceledException))
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        doLog(LogLevel.Error, LogMessageKind.MainTaskErrorWhileHandlingActionsExecution,
                            $"Application Server failed in Main Task!\r\n\r\n" +
                            $"Exception message was: '{ex.Message}'.\r\n\r\n",
                            $"Stack Trace: {ex.StackTrace}");
                    }
                }
            }
            catch (Exception ex) when ((ex is OperationCanceledException || ex is TaskCanceledException))
            {
                // This is the normal shutdown path.
                doLog(LogLevel.Medium, LogMessageKind.MainTaskEnded, $"Main Task ended");
            }
            catch (Exception ex)
            {
                doLog(LogLevel.Error, LogMessageKind.MainTaskErrorInMainTask,
                    $"Main Task ended ended with an exception: '{ex.Message}'.",
                    $"Stack Trace: {ex.StackTrace}");
            }
        }

        private void handleListOfActionsQueueTask(List<ActionsExecutionQueue> actionsExecutionList)
        {
            // The task receives the container too, so each batch task has access to the same
            // collection the limit is counted on.
            var actionQueueTask = new ActionsQueueTask(actionsExecutionQueue, logEntries, actionsExecutionList, actionsExecutionTaskContainer);
            // The task is added before it is started, so the count already includes it on the next
            // pass of the loop.
            doAddTaskToContainer(actionsExecutionList.First().Id, actionQueueTask);
            actionQueueTask.Start();
        }

        private void doAddTaskToContainer(int jobId, ActionsQueueTask actionQueueTask)
        {
            try
            {
                doLog(LogLevel.Full, LogMessageKind.MainTaskBeginAddingTaskToContainer, $"Adding task {jobId} to container...");
                actionsExecutionTaskContainer.AddTask(jobId, actionQueueTask);
                doLog(LogLevel.Full, LogMessageKind.MainTaskDoneAddingTaskToContainer, "Done adding Task to container");
            }
            catch (Exception ex)
            {
                doLog(LogLevel.Warning, LogMessageKind.MainTaskErrorAddingTaskToContainer, $"Error adding Task to container. Error message returned was '{ex.Message}'.");
            }
        }

        private void doLog(LogLevel logLevel, LogMessageKind logMessageKind, string message, string details = null, int? actionsExecutionQueueId = null)
        {
            // Passing a lambda defers building the log entry until the level check has passed.
            logEntries.AddIfLogLevelFulfilled(
                logLevel,
                () => new ActionsExecutionQueueLog(LogSource.MainTask, logLevel, logMessageKind, message, details, actionsExecutionQueueId));
        }
    }
}
