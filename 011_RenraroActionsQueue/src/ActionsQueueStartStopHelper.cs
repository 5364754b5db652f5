/*
 * Opens a database session from the configured connection string, takes the queue, log, instance
 * and global setting data access objects from it, then builds, starts and returns an ActionsQueue.
 * Stop asks that queue to cancel and wait, and logs any failure as a warning instead of throwing.
 */
using Renraro.Logging;
using Pims.Dal;
using Pims.Dal.ActionsQueue;
using Serilog;

namespace Renraro.ActionsQueue
{
    public abstract class ActionsQueueStartStopHelper
    {
        public static ActionsQueue Start()
        {
            ILogger log = LoggerFactory.Instance.CreateLogger<ActionsQueueStartStopHelper>();

            log.Information("Starting Actions Queue Server Instance");

            //Make sure connection string is setup correctly
            log.Information("Getting Connection String");
            Renraro.Data.IRenraroConnectionStringSettings connectionStringSettings = ConnectionHelper.GetConnectionString();
            log.Information("Connecting to database");
            // All four data access objects below come from this one session.
            var sesInfo = Pims.SesInfoFactory.CreateSesInfo(connectionStringSettings);

            //Get all needed DALs.
            log.Information("Getting DAL Classes");
            IActionsExecutionQueue actionsExecutionQueue = sesInfo.DAL.ActionsExecutionQueue;
            IActionsExecutionQueueLog actionsExecutionQueueLog = sesInfo.DAL.ActionsExecutionQueueLog;

            IActionsExecutionInstance actionsExecutionInstance = sesInfo.DAL.ActionsExecutionInstance;
            IJobGlobalSettings jobGlobalSettings = sesInfo.DAL.JobGlobalSettings;

            //Create Actions Queue Instance
            log.Information("Instantiating Actions Queue Instance");
            // Building the queue and starting it are separate steps; nothing runs until Start
            // below.
            ActionsQueue actionsQueue = new ActionsQueue(actionsExecutionQueue, actionsExecutionQueueLog, actionsExecutionInstance, jobGlobalSettings);

            //start Actions Queue Instance
            log.Information("Starting internal processes");
            actionsQueue.Start();

            log.Information("Actions Queue Instance started");
            return actionsQueue;
        }

        public static void Stop(ActionsQueue applicationServer)
        {
            ILogger log = LoggerFactory.Instance.CreateLogger<ActionsQueueStartStopHelper>();
            log.Information("Stopping Actions Queue Instance...");
            try
            {
                // An exception from this call is logged below as a warning, so Stop does not pass
                // it on.
                applicationServer.CancelAndWaitFor(WorkerWaitKind.WaitOnlyUntilTimeout);
            }
            catch (System.Exception ex)
            {
                log.Warning($"Actions Queue Instance excepted trying to stop. Exception message was '{ex.Message}'");
            }
            // Logged whether or not the cancel call threw.
            log.Information("Actions Queue Instance stopped");
        }
    }
}
