using System.Collections.Generic;

namespace Renraro.Scheduling
{
    public class TaskTriggerList : List<TaskTrigger>
    {
        public static TaskTriggerList CreateEmptyTaskTriggerList()
        {
            return new TaskTriggerList();
        }
    }
}
