/*
 * Wires the callbacks and data-access objects it is given into four background tasks (the main job
 * loop, maintenance, multi-factor authentication mail and notification mentions) and starts and
 * stops them as one unit. The constructor checks the job callbacks it lists for null. It then
 * builds every task around one shared JobLogProxy, whose entries are passed on to the optional
 * onLogEntry delegate. The main task also gets one CancellableTaskContainer, which it fills with
 * worker tasks. Start must run before CancelAndWaitFor: it runs initialize, installs the global
 * job setting the tasks read, and launches the tasks. Shutdown stops the main task first, then
 * drains the workers, then stops the remaining tasks.
 */
using System;
using System.Reflection;
using Renraro.Jobs;
using Renraro.JobsUtil;
using Pims.Dal.Admin;

using Pims.Dal;
using Renraro.Api;
using Renraro.Utils;


namespace ZendeNia
{
  public class ApplicationServer
  {
    /// <summary>
    /// Shared with MainTask, which adds one worker task per started job; CancelAndWaitFor cancels
    /// the tasks in it and counts how many are left.
    /// </summary>
    private CancellableTaskContainer workerTaskContainer;
    /// <summary>
    /// A single log proxy is handed to every task, so all their entries pass through handleLogEntry
    /// and share one MasterLogLevel.
    /// </summary>
    private JobLogProxy applicationServerLog;


    private MainTask mainTask;
    private MaintenanceTask maintenanceTask;
    private MultiFactorAuthenticationTask multiFactorAuthenticationTask;
    private NotificationMentionsTask notificationMentionsTask;


    private Initialize initialize;
    private GetJobGlobalSetting getJobGlobalSetting;
    /// <summary>
    /// Optional; when null, log entries still reach the proxy but are not forwarded anywhere.
    /// </summary>
    private DoLogEntry onLogEntry;

    public ApplicationServer(
       Initialize initialize,
       GetJobGlobalSetting getJobGlobalSetting,
       GetPendingJobOperations getPendingJobOperations,
       GetJobById getJobById,
       FailedToHandleJobOperation failedToHandleJobOperation,
       CompletedJobOperation completedJobOperation,
       WorkerStarted workerStarted,
       WorkerProgress workerProgress,
       WorkerPersistBinary workerPersistBinary,
       WorkerCompleted workerCompleted,
       SetAliveMarker setAliveMarker,
       FlushLogEntries flushLogEntries,
       CleanUpCompletedJobOperations cleanUpCompletedJobOperations,
       CleanUpLogEntries cleanUpLogEntries,
       CleanUpJobs cleanUpJobs,
      IMultiFactorAuthentications multiFactorAuthentications,
      INotificationCommentsDb notificationDb,
      INotificationMentionsDb notificationMentionsDb,
      MultiFactorAuthenticationSettings multiFactorAuthenticationSettings,
      SupplierPortalDb supplierPortalDb,
      ICache cache,
      ITable table,
      SupplierPortalMailTemplateDb mailTemplatesDb,
      DoLogEntry onLogEntry = null)
    {
      // Fails fast with JobApplicationServerException before any task is built. onLogEntry, which
      // may be null, and the interface and settings objects are not checked here.
      testAllAreAssigned(
          initialize,
          getJobGlobalSetting,
          getPendingJobOperations,
          getJobById,
          failedToHandleJobOperation,
          completedJobOperation,
          workerStarted,
          workerProgress,
          workerPersistBinary,
          workerCompleted,
          flushLogEntries,
          cleanUpCompletedJobOperations,
          cleanUpLogEntries,
          cleanUpJobs);




      this.workerTaskContainer = new CancellableTaskContainer();
      this.applicationServerLog = new JobLogProxy();
      this.applicationServerLog.OnLogEntry += handleLogEntry; // forward log entry first


      this.initialize = initialize;
      this.getJobGlobalSetting = getJobGlobalSetting;
      this.onLogEntry = onLogEntry;




      // MainTask gets the shared container and log plus the job callbacks; it is the only task
      // here that receives the worker callbacks.
      this.mainTask = new MainTask(
          this.workerTaskContainer,
          this.applicationServerLog,
          getJobGlobalSetting,
          setAliveMarker,
          getPendingJobOperations,
          getJobById,
          failedToHandleJobOperation,
          completedJobOperation,
          workerStarted,
          workerProgress,
          workerPersistBinary,
          workerCompleted);


      this.maintenanceTask = new MaintenanceTask(
          this.applicationServerLog,
          flushLogEntries,
          cleanUpCompletedJobOperations,
          cleanUpLogEntries,
          cleanUpJobs);

      this.multiFactorAuthenticationTask = new MultiFactorAuthenticationTask(
         this.applicationServerLog,
         flushLogEntries,
         multiFactorAuthentications,
         multiFactorAuthenticationSettings);


      this.notificationMentionsTask = new NotificationMentionsTask(
        this.applicationServerLog,
        flushLogEntries,
        notificationDb,
        notificationMentionsDb,
        supplierPortalDb,
        cache,
        table,
        mailTemplatesDb);



    }

    /// <summary>
    /// Checks each delegate through its Method property. A null delegate gives a null MethodInfo
    /// via ?., which testCallbackIsAssigned turns into an exception naming the parameter, e.g.
    /// "Callback-method 'getJobById' not assigned.".
    /// </summary>
    private void testAllAreAssigned(
      Initialize initialize,
      GetJobGlobalSetting getJobGlobalSetting,
      GetPendingJobOperations getPendingJobOperations,
      GetJobById getJobById,
      FailedToHandleJobOperation failedToHandleJobOperation,
      CompletedJobOperation completedJobOperation,
      WorkerStarted workerStarted,
      WorkerProgress workerProgress,
      WorkerPersistBinary workerPersistBinary,
      WorkerCompleted workerCompleted,
      FlushLogEntries flushLogEntries,
      CleanUpCompletedJobOperations cleanUpCompletedJobOperations,
      CleanUpLogEntries cleanUpLogEntries,
      CleanUpJobs cleanUpJobs
      )
    {

      testCallbackIsAssigned(nameof(initialize), initialize?.Method);
      testCallbackIsAssigned(nameof(getJobGlobalSetting), getJobGlobalSetting?.Method);
      testCallbackIsAssigned(nameof(getPendingJobOperations), getPendingJobOperations?.Method);
      testCallbackIsAssigned(nameof(getJobById), getJobById?.Method);
      testCallbackIsAssigned(nameof(failedToHandleJobOperation), failedToHandleJobOperation?.Method);
      testCallbackIsAssigned(nameof(completedJobOperation), completedJobOperation?.Method);
      testCallbackIsAssigned(nameof(workerStarted), workerStarted?.Method);
      testCallbackIsAssigned(nameof(workerProgress), workerProgress?.Method);
      testCallbackIsAssigned(nameof(workerPersistBinary), workerPersistBinary?.Method);
      testCallbackIsAssigned(nameof(workerCompleted), workerCompleted?.Method);
      testCallbackIsAssigned(nameof(flushLogEntries), flushLogEntries?.Method);
      testCallbackIsAssigned(nameof(cleanUpLogEntries), cleanUpLogEntries?.Method);
      testCallbackIsAssigned(nameof(cleanUpCompletedJobOperations), cleanUpCompletedJobOperations?.Method);
      testCallbackIsAssigned(nameof(cleanUpJobs), cleanUpJobs?.Method);
    }
    private static void testCallbackIsAssigned(string name, MethodInfo methodInfo)
    {
      if (methodInfo == null)
      {
        throw new JobApplicationServerException($"Callback-method '{name}' not assigned.");
      }
    }

    /// <summary>
    /// Order matters. initialize runs first, and the global setting is stored in
    /// SingletonJobGlobalSetting before any task starts, because MainTask reads its iteration delay
    /// from that singleton on every loop. A null setting aborts Start with
    /// JobApplicationServerException before any task runs.
    /// </summary>
    public void Start()
    {

      initialize();

      var getJobGlobalSettingResult = getJobGlobalSetting();
      if (getJobGlobalSettingResult == null)
      {
        throw new JobApplicationServerException("Callback method getGlobalJobSetting must return a JobGlobalSetting. It returned null. ");
      }

      SingletonJobGlobalSetting.Instance.SetJobGlobalSetting(getJobGlobalSettingResult);
      // MainTask sets this level again when a JobGlobalSettingRefresh operation arrives.
      this.applicationServerLog.MasterLogLevel = getJobGlobalSettingResult.GlobalSettingValue.Log_MasterLogLevel;

      maintenanceTask.Start();
      mainTask.Start();
      multiFactorAuthenticationTask.Start();
      notificationMentionsTask.Start();
    }

    /// <summary>
    /// Stops the main task first, so no new worker tasks are added while the workers are being
    /// cancelled. With WaitForever it polls every 200 ms until the container is empty. Otherwise it
    /// waits at most about 5000 ms; e.g. with three workers still running after 5 s it gives up and
    /// goes on. The other tasks are then cancelled and awaited one by one, the maintenance task
    /// last.
    /// </summary>
    public void CancelAndWaitFor(WorkerWaitKind workerWaitKind)
    {

      mainTask.Cancel();
      mainTask.Wait();


      workerTaskContainer.CancelAllTasks();
      // Start of the 5000 ms grace period; it is not reset inside the loop.
      var tLast = DateTime.UtcNow;
      var oKAfter = TimeSpan.FromMilliseconds(5000);
      var cOunt = workerTaskContainer.TaskCount();

      while (
          cOunt > 0 &&
          (
              workerWaitKind == WorkerWaitKind.WaitForever ||
              (DateTime.UtcNow - tLast < oKAfter)
          )
      )
      {
        System.Threading.Thread.Sleep(200);

        cOunt = workerTaskContainer.TaskCount();
      }


      multiFactorAuthenticationTask.Cancel();
      multiFactorAuthenticationTask.Wait();

      notificationMentionsTask.Cancel();
      notificationMentionsTask.Wait();
      

      maintenanceTask.Cancel();
      maintenanceTask.Wait();
    }
    /// <summary>
    /// Subscribed to the proxy in the constructor; the null-conditional invoke makes a missing
    /// onLogEntry a no-op.
    /// </summary>
    private void handleLogEntry(JobLogEntry jobLogEntry, LogLevel logLevel)
    {
      this.onLogEntry?.Invoke(jobLogEntry, logLevel);
    }
  }
}
