/*
 * Holds a Task behind a private lock, passing it through CloneTask both when it is stored and on
 * every read of the Task property; Clone and CloneTaskInfo build a new TaskInfo from that
 * property.
 */
using System;
using System.Threading.Tasks;

namespace Renraro.Scheduling
{
    public class TaskInfo : ICloneable
    {
        private Task task = null;
        public Task Task
        {
            get { lock (locker) { return task.CloneTask(); } }
        }

        private object locker = new object();
        private TaskInfo(Task task)
        {
            this.task = task.CloneTask();
        }

        public static TaskInfo CreateTaskInfo(Task task)
        {
            return new TaskInfo(task);
        }

        public object Clone()
        {
            return new TaskInfo(Task);
        }

        public TaskInfo CloneTaskInfo()
        {
            return Clone() as TaskInfo;
        }
    }
}
