/*
 * Builds one queue-processing instance. It loads the global job settings into the shared
 * singleton, obtains a fresh instance id, and gives the main task and the maintenance task the
 * same queue, id and log buffer. Start launches maintenance before main. Shutdown stops main
 * first, then maintenance, and only then deletes the instance record.
 */
using Pims.Dal;

namespace Renraro.ActionsQueue
{
    public class ActionsQueue
    {
        private ActionsQueueMainTask mainTask;
        private ActionsQueueMaintenanceTask maintenanceTask;

        private readonly IActionsExecutionInstance actionsExecutionInstance;
        private readonly int instanceId;

        public ActionsQueue(
            IActionsExecutionQueue actionsExecutionQueue,
            IActionsExecutionQueueLog actionsExecutionQueueLog,
            IActionsExecutionInstance actionsExecutionInstance,
            IJobGlobalSettings jobGlobalSettings)
        {
            this.actionsExecutionInstance = actionsExecutionInstance;
            // The main task reads its delays and log level from this singleton, so it has to be
            // filled before either task exists.
            SingletonJobGlobalSetting.Instance.SetJobGlobalSetting(
                jobGlobalSettings.GetJobGlobalSetting());
            // This single buffer is shared by both tasks, so entries from each end up in one list.
            var logEntries = new ActionsExecutionLogEntries();
            this.instanceId = actionsExecutionInstance.CreateActionsExecutionInstanceId();
            mainTask = new ActionsQueueMainTask(
                actionsExecutionQueue,
                logEntries,
                instanceId);
            maintenanceTask = new ActionsQueueMaintenanceTask(
                actionsExecutionQueue,
                actionsExecutionQueueLog,
                actionsExecutionInstance,
                logEntries,
                jobGlobalSettings, instanceId);
        }

        public void Start()
        {
            maintenanceTask.Start();
            mainTask.Start();
        }

        public void CancelAndWaitFor(WorkerWaitKind workerWaitKind)
        {
            this.mainTask.Cancel();
            this.mainTask.Wait();
            this.maintenanceTask.Cancel();
            this.maintenanceTask.Wait();
            // The record is deleted only after both tasks have finished, so neither task can still
            // be using an id whose record is gone.
            actionsExecutionInstance.DeleteById(instanceId);
        }
    }
}
