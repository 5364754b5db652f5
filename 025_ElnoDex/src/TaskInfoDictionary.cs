/*
 * Process-wide registry, shared through Instance, of two maps keyed by task id. One map records
 * that a task is running and how it was started. The other holds its SchedulerWorkerTask object.
 * Each map has its own lock, so an operation is atomic within one map but not across both. The
 * starter registers a task in both maps before starting the worker, and the completion handler
 * removes it from both. CancelAllWorkerTasks and WaitForAllWorkerTasks walk every registered
 * worker.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renraro.API;
using Renraro.Scheduling;

namespace ElnoDex
{
    public class TaskInfoDictionary
    {
        /// <summary>
        /// Single shared instance; all starters and completion handlers read and write these same
        /// maps.
        /// </summary>
        public static TaskInfoDictionary Instance { get; } = new TaskInfoDictionary();
        private readonly object isRunningLock = new object();
        /// <summary>
        /// A key's presence alone means "running"; the value only records whether the start was
        /// scheduled or manual.
        /// </summary>
        private Dictionary<int, StartType> isTaskRunningDictionary = new Dictionary<int, StartType>();
        private object taskInfoLockworkerTaskDictionaryLock = new object();
        private Dictionary<int, SchedulerWorkerTask> workerTaskDictionary = new Dictionary<int, SchedulerWorkerTask>();

        #region IsRunning Code

        public bool IsRunning(int taskId)
        {
            lock (isRunningLock)
            {
                return isTaskRunningDictionary.ContainsKey(taskId);
            }
        }

        public StartType IsRunningStartType(int taskId)
        {
            lock (isRunningLock)
            {
                // The indexer throws KeyNotFoundException for an id that is not running, so
                // callers need SetIsRunning to have run for this id first.
                return isTaskRunningDictionary[taskId];
            }
        }

        /// <summary>
        /// Add-or-update: calling it twice for id 7, first with Scheduled and then with Manual,
        /// leaves one entry holding Manual.
        /// </summary>
        public void SetIsRunning(int taskId, StartType startType)
        {
            lock (isRunningLock)
            {
                // Has it been added before? Then update
                if (isTaskRunningDictionary.ContainsKey(taskId))
                {
                    isTaskRunningDictionary[taskId] = startType;
                    return;
                }

                // Otherwise add
                isTaskRunningDictionary.Add(taskId, startType);
            }
        }

        /// <summary>
        /// Clearing an id that is not present is a no-op, not an error.
        /// </summary>
        public void ClearIsRunning(int taskId)
        {
            lock (isRunningLock)
            {
                // Has it been added? Then remove it
                if (isTaskRunningDictionary.ContainsKey(taskId))
                {
                    isTaskRunningDictionary.Remove(taskId);
                }
            }
        }

        #endregion

        #region Worker Code

        public void AddWorkerTask(int taskId, SchedulerWorkerTask workerTask)
        {
            lock (taskInfoLockworkerTaskDictionaryLock)
            {
                // Unlike SetIsRunning, a duplicate id is rejected with TaskException, so an id's
                // worker must be removed before the id can be added again.
                if (!workerTaskDictionary.ContainsKey(taskId))
                {
                    workerTaskDictionary.Add(taskId, workerTask);
                    return;
                }
                throw new TaskException($"Can't add Worker Task with id {taskId}, since it is already added!");
            }
        }

        public void RemoveWorkerTask(int taskId)
        {
            lock (taskInfoLockworkerTaskDictionaryLock)
            {
                if (workerTaskDictionary.ContainsKey(taskId))
                {
                    workerTaskDictionary.Remove(taskId);
                    return;
                }
                // Removing an id that is absent throws TaskException rather than being ignored.
                throw new TaskException($"Can't remove Worker Task with id {taskId}, since it is not running!");
            }
        }

        public SchedulerWorkerTask GetWorkerTask(int taskId)
        {
            // Returns null for an unknown id; only the reference lookup happens under the lock.
            SchedulerWorkerTask task = null;
            lock (taskInfoLockworkerTaskDictionaryLock)
            {
                if (workerTaskDictionary.ContainsKey(taskId))
                {
                    task = workerTaskDictionary[taskId];
                }
            }
            return task;
        }

        public void CancelAllWorkerTasks()
        {
            try
            {
                // If one worker's Cancel throws, the loop stops and the exception is swallowed, so
                // workers later in the enumeration are not cancelled.
                lock (taskInfoLockworkerTaskDictionaryLock)
                {
                    foreach (var workerTask in workerTaskDictionary.Select(x=>x.Value))
                    {
                        workerTask.Cancel();
                    }
                }
            }
            catch
            {
                // Suppress exception message since this method is only called when scheduler is about to call Shutdown soon
            }
        }

        public void WaitForAllWorkerTasks()
        {
            // The lock stays held while each Wait blocks, so AddWorkerTask, RemoveWorkerTask and
            // GetWorkerTask on other threads wait until every worker has been waited on.
            lock (taskInfoLockworkerTaskDictionaryLock)
            {
                foreach (var workerTask in workerTaskDictionary.Select(x => x.Value))
                {
                    workerTask.Wait();
                }
            }
        }

        #endregion
    }
}
