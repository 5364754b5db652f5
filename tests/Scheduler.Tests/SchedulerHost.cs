using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using ElnoDex;
using Model.Tests;
using Pims;
using Pims.Dal;
using Renraro.Data;
using Renraro.Scheduling;
using Task = Renraro.Scheduling.Task;

// The scheduler and the actions queue keep process-wide singletons: one runs at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Scheduler.Tests
{
    /// <summary>
    /// Starts the scheduler behind the licence check: wired to the task tables the way
    /// ElnoDexStartStop.Start wires it, but on DAL objects made from the connection string instead
    /// of a (licensed) session. Adds tasks and operations as a client does and waits for them.
    /// </summary>
    public class SchedulerHost : IDisposable
    {
        public SchedulerHost()
        {
            ConnectionString = TestDatabase.Create();
            ConnectionHelper.SetConnectionStringOverride(ConnectionString);
            var connection = ConnectionString.ConnectionString;
            Tasks = new Tasks(connection);
            TaskOperations = new TaskOperations(connection);
            TaskLog = new TaskLog(connection);
            var taskGlobalSettings = new TaskGlobalSettings(connection);

            Scheduler = new ElnoDex.Scheduler(() => TaskDALHelper.Initialize(Tasks, TaskOperations)
                , ids => TaskDALHelper.GetTasksToSchedule(Tasks, ids)
                , (task, operation) => TaskDALHelper.HandleWorkerStarted(Tasks, task, TaskOperations, operation)
                , (task, operation, result, time, duration) => TaskDALHelper.HandleWorkerCompleted(Tasks, task, TaskOperations, operation, result, time, duration)
                , () => TaskOperations.GetPendingOperations()
                , () => taskGlobalSettings.GetTaskGlobalSetting()
                , operation => TaskDALHelper.HandleTaskOperationEnqueued(TaskOperations, operation)
                , (operation, kind) => TaskDALHelper.HandleTaskOperationCompleted(TaskOperations, operation, kind)
                , entries => TaskDALHelper.HandleWriteLogEntriesToDbCallback(TaskLog, entries)
                , (maxDays, chunkSize) => TaskDALHelper.HandleCleanUpLogEntries(TaskLog, maxDays, chunkSize)
                , maxDays => TaskDALHelper.HandleCleanUpCompletedTaskOperations(TaskOperations, maxDays)
                , null);
            Scheduler.Start();
        }

        public RenraroConnectionStringSettings ConnectionString { get; }
        public ElnoDex.Scheduler Scheduler { get; }
        public Tasks Tasks { get; }
        public TaskOperations TaskOperations { get; }
        public TaskLog TaskLog { get; }

        public Task AddTask(TaskAction action, Schedule schedule = null, int retryAttemptsIfFailed = 0)
        {
            var task = new Task { Name = action.ActionType.ToString(), Enabled = true, CreatedBy = "tester", Settings = TaskSettings.CreateSettings(retryAttemptsIfFailed, 0) };
            task.ActionList.Add(action);
            if (schedule != null)
            {
                task.Triggers.Add(new TaskTrigger { Schedule = schedule });
            }
            Tasks.InsertTask(task);
            // A new task reaches a running scheduler through a reschedule operation.
            TaskOperations.InsertTaskOperation(TaskOperation.CreateTaskOperationForRunning(OperationType.RescheduleTask, "tester", task.Id));
            return task;
        }

        public int StartManually(int taskId)
        {
            return TaskOperations.InsertTaskOperation(TaskOperation.CreateTaskOperationForRunning(OperationType.StartTask, "tester", taskId));
        }

        /// <summary>The task once it has run (or after the timeout).</summary>
        public Task WaitForLastResult(int taskId, int seconds = 40)
        {
            var watch = Stopwatch.StartNew();
            while (true)
            {
                var task = Tasks.GetTaskById(taskId);
                if ((task.LastRunTime.HasValue && !task.IsRunning) || watch.Elapsed > TimeSpan.FromSeconds(seconds)) return task;
                Thread.Sleep(200);
            }
        }

        /// <summary>The task's log once it holds an entry of the kind (the log is flushed about every second).</summary>
        public List<TaskLogEntry> WaitForLog(int taskId, LogMessageKind kind, int seconds = 15)
        {
            var watch = Stopwatch.StartNew();
            List<TaskLogEntry> log;
            do
            {
                log = TaskLog.GetByTaskId(taskId);
                if (log.Any(e => e.LogMessageKind == kind)) break;
                Thread.Sleep(200);
            } while (watch.Elapsed < TimeSpan.FromSeconds(seconds));
            return log;
        }

        public void Dispose()
        {
            ElnoDexStartStop.Stop(Scheduler);
            ConnectionHelper.SetConnectionStringOverride(null);
            TestDatabase.Drop(ConnectionString);
        }
    }
}
