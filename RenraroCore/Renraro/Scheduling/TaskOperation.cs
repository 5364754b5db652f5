using System;

namespace Renraro.Scheduling
{
    /// <summary>
    /// A request to the scheduler (table TaskOperations): start, stop, enable, disable or
    /// reschedule a task, refresh the global settings or clear the pings.
    /// </summary>
    public class TaskOperation
    {
        public int? Id { get; set; }
        public OperationType OperationType { get; set; }
        public int? TaskId { get; set; }
        public string CreatedBy { get; set; }
        public DateTime Created { get; set; }

        public static TaskOperation CreateTaskOperationForRunning(OperationType operationType, string createdBy, int? taskId = null)
        {
            return new TaskOperation
            {
                OperationType = operationType,
                TaskId = taskId,
                CreatedBy = createdBy,
                Created = TaskHelper.GetUtcNow()
            };
        }

        public static bool OperationTypeRequiresTaskId(OperationType operationType)
        {
            switch (operationType)
            {
                case OperationType.StartTask:
                case OperationType.StopTask:
                case OperationType.DisableTask:
                case OperationType.EnableTask:
                case OperationType.RescheduleTask:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The task id of an operation on one task (throws when it has none); -1 for the others.
        /// </summary>
        public int GetTaskIdWhereOperationTypeRequiresIt()
        {
            if (!OperationTypeRequiresTaskId(OperationType))
            {
                return -1;
            }
            if (!TaskId.HasValue)
            {
                throw new TaskException($"{OperationType}-operation (id: {Id}) has no task id.");
            }
            return TaskId.Value;
        }

        public TaskOperation CloneTaskOperation()
        {
            return (TaskOperation)MemberwiseClone();
        }
    }
}
