/*
 * Caches TaskInfo objects by task id and uses a small state machine to track whether the cache
 * must be refetched and whether the scheduler must reread it. SetUpdateTaskInfosFlag marks the
 * tasks as changed. The refresh side claims the fetch by reading DoesRefreshTaskNeedToRefresh,
 * then stores the results with ApplyFetchedTasks, which moves the state to UpdateFetched. The
 * scheduler side sees DoesSchedulerNeedToUpdateTaskInfos and reads GetTaskInfoList, which returns
 * the state to Current. Every member works under one lock.
 */
using Renraro.Scheduling;
using System.Collections.Generic;
using System.Linq;

namespace ElnoDex
{
    public class SingletonForTaskInfo
    {
        enum TaskInfosState
        {
            NotFetched = 0,

            Current = 1,

            // container provoked state change
            UpdateToTasksDetected = 2,
            // a worker instance is recieving new tasks
            UpdateBeingFetched = 3,
            // worker instance has stored new tasks and wants Updater instance to be notified
            UpdateFetched = 4
        }

        object taskInfoLock = new object();
        Dictionary<int, TaskInfo> currentDictionary = new Dictionary<int, TaskInfo>();
        /// <summary>
        /// Before Initialize runs, the state already requests a fetch. Initialize switches it to
        /// NotFetched, which requests one as well.
        /// </summary>
        TaskInfosState taskInfosState = TaskInfosState.UpdateToTasksDetected;

        public SingletonForTaskInfo()
        { }

        static public SingletonForTaskInfo Instance { get; } = new SingletonForTaskInfo();

        public void Initialize()
        {
            lock (taskInfoLock)
            {
                this.currentDictionary.Clear();
                this.taskInfosState = TaskInfosState.NotFetched;
            }
        }

        /// <summary>
        /// Returns the stored instance, not a clone, or null for an unknown id.
        /// </summary>
        public TaskInfo GetTaskInfo(int taskId)
        {
            TaskInfo result = null;
            lock (taskInfoLock)
            {
                if (currentDictionary.ContainsKey(taskId))
                {
                    result = currentDictionary[taskId];
                }
            }
            return result;
        }

        /// <summary>
        /// Returns clones, and reading the list clears a pending UpdateFetched by marking the infos
        /// as Current.
        /// </summary>
        public List<TaskInfo> GetTaskInfoList()
        {
            List<TaskInfo> result = new List<TaskInfo>();
            lock (taskInfoLock)
            {
                result.AddRange(currentDictionary.Select(y => y.Value.CloneTaskInfo()));

                if (this.taskInfosState == TaskInfosState.UpdateFetched)
                {
                    this.taskInfosState = TaskInfosState.Current;
                }

                return result;
            }
        }

        public bool DoesSchedulerNeedToUpdateTaskInfos
        {
            get
            {
                lock (taskInfoLock)
                {
                    return this.taskInfosState == TaskInfosState.UpdateFetched;
                }
            }
        }

        public bool IsTasksFetchedFirstTime
        {
            get
            {
                lock (taskInfoLock)
                {
                    return (this.taskInfosState != TaskInfosState.NotFetched) && (this.taskInfosState != TaskInfosState.UpdateBeingFetched);
                }
            }
        }

        /// <summary>
        /// Reading this getter changes state. From NotFetched or UpdateToTasksDetected it moves to
        /// UpdateBeingFetched and returns true, so only the first reader claims the fetch, and
        /// later reads return false until the next change is flagged.
        /// </summary>
        public bool DoesRefreshTaskNeedToRefresh
        {
            get
            {
                lock (taskInfoLock)
                {
                    if ((this.taskInfosState == TaskInfosState.NotFetched) || (this.taskInfosState == TaskInfosState.UpdateToTasksDetected))
                    {
                        this.taskInfosState = TaskInfosState.UpdateBeingFetched;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the whole cache. A duplicate id in the list makes Dictionary.Add throw, which
        /// leaves a partial cache and the state unchanged.
        /// </summary>
        public void ApplyFetchedTasks(List<Task> refreshedTaskList)
        {
            lock (taskInfoLock)
            {
                this.currentDictionary.Clear();
                foreach (Task task in refreshedTaskList)
                {
                    this.currentDictionary.Add(task.Id.Value, TaskInfo.CreateTaskInfo(task));
                }

                // this method may be called when an operation has been logged - Therof it not necessarily means that a task has been altered(==Fetched), so dont erase the stage set by the Setter
                if (this.taskInfosState == TaskInfosState.UpdateBeingFetched)
                {
                    this.taskInfosState = TaskInfosState.UpdateFetched;
                }
            }
        }

        /// <summary>
        /// The taskId argument is ignored. Setting the state even during UpdateBeingFetched means
        /// the pending ApplyFetchedTasks will not report UpdateFetched, and the next refresh check
        /// claims a fresh fetch.
        /// </summary>
        public void SetUpdateTaskInfosFlag(int? taskId = null)
        {
            lock (taskInfoLock)
            {
                this.taskInfosState = TaskInfosState.UpdateToTasksDetected;
            }
        }
    }
}
