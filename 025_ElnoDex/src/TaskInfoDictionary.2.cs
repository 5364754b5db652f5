/*
 * Process-wide registry of scheduler tasks, kept in two id-keyed maps that each have their own
 * lock. One map records which task ids are running and how each was started. The other holds the
 * live SchedulerWorkerTask for each id. Starting a task adds an entry to both maps, and its
 * completion removes both. Because the locks are separate, the two maps are updated by separate
 * calls and can briefly disagree. The cancel and wait methods work over every stored worker while
 * holding the worker lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ElnoDex
{
    public class TaskInfoDictionary
    {
        #region Singleton
        /// <summary>
        /// An explicit static constructor stops the type being marked beforefieldinit, so Instance
        /// is created when the type is first used.
        /// </summary>
        static TaskInfoDictionary()
        {
        }

        /// <summary>
        /// The scheduler helpers all go through this shared instance, so running state is per
        /// process.
        /// </summary>
        public static TaskInfoDictionary Instance { get; } = new TaskInfoDictionary();
        #endregion Singleton

        #region Task running handling methods

        private object isRunningLock = new object();
        /// <summary>
        /// Maps a task id to its StartType; the mere presence of a key is what IsRunning treats as
        /// running.
        /// </summary>
        private Dictionary<int, StartType> isTaskRunningDictionary = new Dictionary<int, StartType>();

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
                // callers may only ask about ids they know are registered.
                return isTaskRunningDictionary[taskId];
            }
        }

        public void SetIsRunning(int taskId, StartType startType)
        {
            lock (isRunningLock)
            {
                // Works as an upsert: setting an id that is already present overwrites its start
                // type instead of throwing.
                if (isTaskRunningDictionary.ContainsKey(taskId))
                {
                    isTaskRunningDictionary[taskId] = startType;
                }
                else
                {
                    isTaskRunningDictionary.Add(taskId, startType);
                }
            }
        }

        public void ClearIsRunning(int taskId)
        {
            lock (isRunningLock)
            {
                // Clearing an id that is not present is silently ignored.
                if (isTaskRunningDictionary.ContainsKey(taskId))
                {
                    isTaskRunningDictionary.Remove(taskId);
                }
            }
        }
        #endregion Task running handling methods

        #region Workertask handling methods
        /// <summary>
        /// This lock guards only workerTaskDictionary and is independent of isRunningLock.
        /// </summary>
        private object taskInfoLockworkerTaskDictionaryLock = new object();
        private Dictionary<int, SchedulerWorkerTask> workerTaskDictionary = new Dictionary<int, SchedulerWorkerTask>();

        public void AddWorkerTask(int taskId, SchedulerWorkerTask workerTask)
        {
            lock (taskInfoLockworkerTaskDictionaryLock)
            {
                if (!workerTaskDictionary.ContainsKey(taskId))
                {
                    workerTaskDictionary.Add(taskId, workerTask);
                }
                else
                {
                    // A duplicate id throws TaskException, so a stale entry left from an earlier
                    // run blocks a new worker for that id.
                    throw new Renraro.Scheduling.TaskException(String.Format("Can't add Worker Task with id {0}, since it is already added!", taskId));
                }
            }
        }
        public void RemoveWorkerTask(int taskId)
        {
            lock (taskInfoLockworkerTaskDictionaryLock)
            {
                if (workerTaskDictionary.ContainsKey(taskId))
                {
                    workerTaskDictionary.Remove(taskId);
                }
                else
                {
                    // Unlike ClearIsRunning, removing an absent id throws TaskException.
                    throw new Renraro.Scheduling.TaskException(String.Format("Can't remove Worker Task with id {0}, since it is not running!", taskId));
                }
            }
        }

        public SchedulerWorkerTask GetWorkerTask(int taskId)
        {
            // Stays null when the id has no worker, so callers get null rather than an exception.
            SchedulerWorkerTask retval = null;
            lock (taskInfoLockworkerTaskDictionaryLock)
            {
                if (workerTaskDictionary.ContainsKey(taskId))
                {
                    retval = workerTaskDictionary[taskId];
                }
            }

            return retval;
        }

        /// <summary>
        /// Cancels all worker tasks in case of a stopped service
        /// </summary>
        public void CancelAllWorkerTasks()
        {
            // No need to log canceling, since we are closing down the service.
            try
            {
                lock (taskInfoLockworkerTaskDictionaryLock)
                {
                    foreach (var workerTask in workerTaskDictionary.Select(x => x.Value))
                    {
                        // Each worker is cancelled in turn under the lock; an exception from one
                        // ends the loop for the rest and is swallowed by the catch below.
                        workerTask.Cancel(0);
                    }
                }
            }
            catch
            {
                // Catch everything, since we should shutdown.. Exceptions created during Cancel should not result in an aborted shutdown
            }
        }
        
        /// <summary>
        /// Wait for all worker tasks to complete
        /// </summary>
        public void WaitForAllWorkerTasks()
        {
            // The lock is held until every Wait returns, so AddWorkerTask and RemoveWorkerTask
            // calls from other threads block for the whole wait.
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
