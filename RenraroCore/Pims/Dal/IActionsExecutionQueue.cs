using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Pims.Dal.ActionsQueue;

namespace Pims.Dal
{
    public interface IActionsExecutionQueue
    {
        /// <summary>Queues an action for an event; returns its id.</summary>
        int Insert(int actionId, XDocument actionInput, Guid? batchId, string createdBy);

        /// <summary>
        /// Claims, for the instance, the oldest pending action and the pending actions of the same
        /// action and batch (oldest first); empty when none is pending.
        /// </summary>
        List<ActionsExecutionQueue> GetListOfNextActionsToExecute(int instanceId);

        ActionsExecutionQueue GetById(int id);

        void UpdateExecutionStatus(int id, ActionsQueueExecutionStatus status);

        void UpdateExecutionStatus(List<int> ids, ActionsQueueExecutionStatus status);

        void UpdateActionInput(int id, XDocument actionInput);

        int DeleteAllCompletedActionsExecutionOlderThanMaxDays(int maxDays, int chunkSize);

        void UpdateAllAbnormalTerminatedExecutionStatusByInstanceId(int instanceId, ActionsQueueExecutionStatus status);
    }
}
