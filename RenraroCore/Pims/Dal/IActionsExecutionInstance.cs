using Pims.Dal.ActionsQueue;

namespace Pims.Dal
{
    public interface IActionsExecutionInstance
    {
        /// <summary>Registers a running actions queue; returns its instance id.</summary>
        int CreateActionsExecutionInstanceId();

        void SetLastAlive(int instanceId);

        ActionsExecutionInstance GetById(int instanceId);

        /// <summary>A running instance whose alive marker is older than the given seconds, or null.</summary>
        ActionsExecutionInstance GetNextActionsExecutionInstanceNotAlive(int maxSecondsNotAlive);

        void UpdateStatusByInstanceId(int instanceId, ActionsExecutionInstanceStatus status);

        void DeleteById(int instanceId);
    }
}
