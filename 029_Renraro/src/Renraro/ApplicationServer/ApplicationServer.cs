/*
 * Hosts the job application server and its five background tasks: main, maintenance, multi-factor
 * authentication, notification mentions and binary migration. The constructor checks that the
 * required callback delegates are set. It then builds one shared log proxy and one worker task
 * container and hands the callbacks and data interfaces to the tasks. Start must be called after
 * construction: it runs the initialize callback, loads the global job setting into a singleton and
 * sets the master log level before any task starts. CancelAndWaitFor stops the tasks in a fixed
 * order so that no new worker tasks appear while existing ones are being cancelled. Every task
 * logs through the shared proxy, whose entries are forwarded to an optional onLogEntry callback.
 */
using Pims.Dal;
using System;
using System.Threading;
using System.Reflection;
using Renraro.JobsUtil;
using Renraro.API;
using Renraro.Api;
using Renraro.Jobs;
using Renraro.Data;
using Renraro.Model;
using Renraro.Actions;

namespace Renraro.ApplicationServer
{
	public class ApplicationServer
	{
		/// <summary>
		/// Passed to MainTask; CancelAndWaitFor cancels the tasks it holds and polls their count.
		/// </summary>
		CancellableTaskContainer workerTaskContainer;
		/// <summary>
		/// The single log proxy handed to all five tasks; its entries reach handleLogEntry.
		/// </summary>
		JobLogProxy applicationServerLog;
		MainTask mainTask;
		MaintenanceTask maintenanceTask;
		MultiFactorAuthenticationTask multiFactorAuthenticationTask;
		NotificationMentionsTask notificationMentionsTask;
		BinaryMigrationTask binaryMigrationTask;

		Initialize initialize;
		GetJobGlobalSetting getJobGlobalSetting;
		DoLogEntry onLogEntry;

		/// <summary>
		/// Only the fourteen callbacks passed to testAllAreAssigned are checked. A missing one
		/// throws JobApplicationServerException before any task is built, while onLogEntry may stay
		/// null.
		/// </summary>
		public ApplicationServer(Initialize initialize,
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
			INotificationMentionsDb notificationMentionsDb,
			IUsersDB usersDb,
			Pims.Dal.Admin.MultiFactorAuthenticationSettings multiFactorAuthenticationSettings,
			ICache cache,
			ITable table,
			SupplierPortalMailTemplateDb mailTemplatesDb,
			IBinaries binaries,
			DoLogEntry onLogEntry = null)
		{
			testAllAreAssigned(initialize,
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

			workerTaskContainer = new CancellableTaskContainer();
			applicationServerLog = new JobLogProxy();
			// Subscribed before the tasks are created, so every entry they log is forwarded.
			applicationServerLog.OnLogEntry += handleLogEntry;

			this.initialize = initialize;
			this.getJobGlobalSetting = getJobGlobalSetting;
			this.onLogEntry = onLogEntry;

			mainTask = new MainTask(workerTaskContainer,
				applicationServerLog,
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

			maintenanceTask = new MaintenanceTask(applicationServerLog, flushLogEntries,
				cleanUpCompletedJobOperations,
				cleanUpLogEntries,
				cleanUpJobs);

			// flushLogEntries is shared by the maintenance task and this task.
			multiFactorAuthenticationTask = new MultiFactorAuthenticationTask(applicationServerLog, flushLogEntries, 
				multiFactorAuthentications, multiFactorAuthenticationSettings, cache);
			notificationMentionsTask = new NotificationMentionsTask(applicationServerLog, notificationMentionsDb, usersDb, cache, table, mailTemplatesDb);
			binaryMigrationTask = new BinaryMigrationTask(cache, binaries, applicationServerLog);
		}

		private void testAllAreAssigned(Initialize initialize,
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
			CleanUpJobs cleanUpJobs)
		{
			// The ?. operator turns a null delegate into a null MethodInfo, which
			// testCallbackIsAssigned rejects with the parameter name in the message.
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
				throw new JobApplicationServerException("Callback-method '" + name + "' not assigned.");
			}
		}

		public void Start()
		{
			initialize();

			// The setting is fetched once here, and a null result stops Start before any task
			// runs.
			JobGlobalSetting globalSetting = getJobGlobalSetting();
			if (globalSetting == null)
			{
				throw new JobApplicationServerException("Callback method getGlobalJobSetting must return a JobGlobalSetting. It returned null. ");
			}
			SingletonJobGlobalSetting.Instance.SetJobGlobalSetting(globalSetting);
			// Set before the tasks start, so their first entries already use the configured level.
			applicationServerLog.MasterLogLevel = globalSetting.GlobalSettingValue.Log_MasterLogLevel;

			this.maintenanceTask.Start();
			this.mainTask.Start();
			this.multiFactorAuthenticationTask.Start();
			this.notificationMentionsTask.Start();
			binaryMigrationTask.Start();
		}


		/// <summary>
		/// With WaitForever it polls until no worker tasks remain. With any other kind it gives up
		/// after about five seconds and goes on stopping the other tasks, whether or not workers
		/// remain.
		/// </summary>
		public void CancelAndWaitFor(WorkerWaitKind workerWaitKind)
		{
			// First stop producing new worker-tasks.
			this.mainTask.Cancel();
			this.mainTask.Wait();

			// Then cancel all worker-tasks.
			this.workerTaskContainer.CancelAllTasks();

			var start = DateTime.UtcNow;
			var waitingInterval = TimeSpan.FromSeconds(5);
			var count = workerTaskContainer.TaskCount();

			// Example: with a timed wait and workers that never finish, the count is rechecked
			// every 200 ms, about 25 times, before the loop ends.
			while (count > 0
				&& (workerWaitKind == WorkerWaitKind.WaitForever || DateTime.UtcNow - start < waitingInterval))
			{
				Thread.Sleep(200);
				count = workerTaskContainer.TaskCount();
			}
			// The remaining tasks are stopped one at a time. Maintenance comes last, so it is
			// still running while the others shut down.
			multiFactorAuthenticationTask.Cancel();
			multiFactorAuthenticationTask.Wait();

			notificationMentionsTask.Cancel();
			notificationMentionsTask.Wait();

			binaryMigrationTask.Cancel();
			binaryMigrationTask.Wait();

			maintenanceTask.Cancel();
			maintenanceTask.Wait();
		}

		/// <summary>
		/// Forwards proxy entries to the optional callback; with none set, entries end here.
		/// </summary>
		private void handleLogEntry(JobLogEntry jobLogEntry, LogLevel logLevel)
		{
			onLogEntry?.Invoke(jobLogEntry, logLevel);
		}
	}

	/// <summary>
	/// Creates one Guid on first read and returns that same value for the rest of the process.
	/// </summary>
	public static class ApplicationServerInstanceId
	{
		static Guid? instanceId = null;
		public static Guid InstanceId
		{
			get
			{
				if (!instanceId.HasValue)
				{
					instanceId = Guid.NewGuid();
				}
				return instanceId.Value;
			}
		}
	}
}
