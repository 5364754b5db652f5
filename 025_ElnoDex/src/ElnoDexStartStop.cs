/*
 * Builds and starts the scheduler against the database, and later stops it. Start reads a
 * connection string, opens a session and takes the tasks, task-operations, global-settings and
 * task-log DAL objects from it. It wraps each database operation the scheduler needs in a delegate
 * that closes over those objects, passes the delegates to the Scheduler constructor, then starts
 * the instance and returns it. The caller must keep that instance and hand it to Stop, which
 * cancels it and waits for it to end.
 */
using System;
using System.Collections.Generic;
using Serilog;
using Renraro.Data;
using Pims;
using Pims.Dal;
using Renraro.Logging;
using Renraro.Scheduling;

namespace ElnoDex
{
  /// <summary>
  /// Abstract with only static members, so it is never instantiated and just groups the two entry
  /// points.
  /// </summary>
  public abstract class ElnoDexStartStop
  {
    public static Scheduler Start()
    {
      var logger = LoggerFactory.Instance.CreateLogger<ElnoDexStartStop>();
      logger.Information("Starting Scheduler...");
      logger.Information("Getting Connection String");
      var connectionString = ConnectionHelper.GetConnectionString();
      
      logger.Information("Connecting to database");
      var sesInfo = SesInfoFactory.CreateSesInfo(connectionString);

      logger.Information("Getting DAL Classes");
      // The DAL objects are fetched once here and captured by the lambdas below, so every callback
      // the scheduler invokes for the rest of its life goes through this one session.
      var tasksDal = sesInfo.DAL.Tasks;
      var taskOperationsDal = sesInfo.DAL.TaskOperations;
      var taskGlobalSettingsDal = sesInfo.DAL.TaskGlobalSettings;
      var taskLogDal = sesInfo.DAL.TaskLog;

      logger.Information("Assigning Database events");
      // Each delegate only forwards its arguments to TaskDALHelper or a DAL method, adding the
      // matching DAL object as an extra argument; the scheduler decides when they run.
      Action doInitializeDatabaseTaskInfoCallback = () => { TaskDALHelper.Initialize(tasksDal, taskOperationsDal); };

      Func<List<int>, List<Renraro.Scheduling.Task>> fetchTasksFromDatabaseCallback = (List<int> taskIdList) => { return TaskDALHelper.GetTasksToSchedule(tasksDal, taskIdList); };
      Action<Renraro.Scheduling.Task, Renraro.Scheduling.TaskOperation> handleWorkerStartedCallback = (Renraro.Scheduling.Task task, Renraro.Scheduling.TaskOperation taskOperation) => { TaskDALHelper.HandleWorkerStarted(tasksDal, task, taskOperationsDal, taskOperation); };
      Action<Renraro.Scheduling.Task, Renraro.Scheduling.TaskOperation, TaskLastRunResult, DateTime, TimeSpan> handleWorkerCompletedCallback = (Renraro.Scheduling.Task task, Renraro.Scheduling.TaskOperation taskOperation, TaskLastRunResult lastRunResult, DateTime lastRunTime, TimeSpan lastRunDuration) => { TaskDALHelper.HandleWorkerCompleted(tasksDal, task, taskOperationsDal, taskOperation, lastRunResult, lastRunTime, lastRunDuration); };
      Func<List<TaskOperation>> getPendingOperationsFromDatabaseCallback = () => { return taskOperationsDal.GetPendingOperations(); };

      Func<TaskGlobalSetting> fetchTaskGlobalSettingCallback = () => { return taskGlobalSettingsDal.GetTaskGlobalSetting(); };
      Action<TaskOperation> handleTaskOperationEnqueuedCallback = (TaskOperation taskOperation) => { TaskDALHelper.HandleTaskOperationEnqueued(taskOperationsDal, taskOperation); };
      Action<TaskOperation, OperationCompleteKind> handleTaskOperationCompletedCallback = (TaskOperation taskOperation, OperationCompleteKind operationCompleteKind) => { TaskDALHelper.HandleTaskOperationCompleted(taskOperationsDal, taskOperation, operationCompleteKind); };

      Action<List<TaskLogEntry>> writeLogEntriesToDbCallback = (List<TaskLogEntry> taskLogEntryList) => { TaskDALHelper.HandleWriteLogEntriesToDbCallback(taskLogDal, taskLogEntryList); };
      Func<int, int, int> cleanUpLogEntriesCallback = (int maxDays, int chunkSize) => { return TaskDALHelper.HandleCleanUpLogEntries(taskLogDal, maxDays, chunkSize); };
      Func<int, int> cleanUpCompletedTaskOperationsCallback = (int maxDays) => { return TaskDALHelper.HandleCleanUpCompletedTaskOperations(taskOperationsDal, maxDays); };

      logger.Information("Instantiating Scheduler");
      // Arguments are positional and must stay in the order of the constructor's parameter list;
      // the final parameter is passed null.
      var scheduler = new Scheduler(doInitializeDatabaseTaskInfoCallback
        , fetchTasksFromDatabaseCallback
        , handleWorkerStartedCallback
        , handleWorkerCompletedCallback
        , getPendingOperationsFromDatabaseCallback
        , fetchTaskGlobalSettingCallback
        , handleTaskOperationEnqueuedCallback
        , handleTaskOperationCompletedCallback
        , writeLogEntriesToDbCallback
        , cleanUpLogEntriesCallback
        , cleanUpCompletedTaskOperationsCallback
        , null);

      logger.Information("Starting internal processes");
      scheduler.Start();
      
      logger.Information("Scheduler Instance started");
      return scheduler;
    }

    public static void Stop(Scheduler scheduler)
    {
      var logger = LoggerFactory.Instance.CreateLogger<ElnoDexStartStop>();
      logger.Information("Stopping Scheduler Instance...");
      try
      {
        // Any exception from cancelling or waiting is logged as a warning and not rethrown, so
        // Stop always returns and the final stopped line is written even when stopping threw.
        scheduler.CancelAndWaitFor();
      }
      catch (Exception exception)
      {
        logger.Warning($"Scheduler Instance excepted trying to stop. Exception message was '{exception.Message}'");
      }
      logger.Information("Scheduler Instance stopped");
    }
  }
}
