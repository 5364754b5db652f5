using System.Collections.Generic;

namespace Renraro.Scheduling
{
    public class TaskActionList : List<TaskAction>
    {
        public static TaskActionList CreateEmptyTaskActionList()
        {
            return new TaskActionList();
        }
    }
}
