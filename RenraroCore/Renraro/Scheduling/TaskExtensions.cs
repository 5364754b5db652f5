namespace Renraro.Scheduling
{
    public static class TaskExtensions
    {
        public static string ToDisplay(this Task task)
        {
            return $"'{task.DisplayName}' (id: {task.Id})";
        }

        /// <summary>
        /// The task's actions in English, e.g. "RunAction, System_DeleteOldLogEntries"; "No action"
        /// for a task without actions.
        /// </summary>
        public static string ActionToEnglishDescription(this Task task)
        {
            if (task.ActionList == null || task.ActionList.Count == 0)
            {
                return "No action";
            }
            return string.Join(", ", System.Linq.Enumerable.Select(task.ActionList, a => a.ActionType.ToString()));
        }
    }
}
