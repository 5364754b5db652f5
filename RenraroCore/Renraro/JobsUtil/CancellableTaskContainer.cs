using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.JobsUtil
{
    /// <summary>
    /// The running tasks, by job id, so a single job or all of them can be cancelled.
    /// </summary>
    public class CancellableTaskContainer
    {
        readonly object locker = new object();
        readonly Dictionary<int, ICancellableTask> tasks = new Dictionary<int, ICancellableTask>();

        public int TaskCount()
        {
            lock (locker)
            {
                return tasks.Count;
            }
        }

        /// <summary>Throws when a task for the job is already held.</summary>
        public void AddTask(int jobId, ICancellableTask task)
        {
            lock (locker)
            {
                if (tasks.ContainsKey(jobId))
                {
                    throw new InvalidOperationException($"A task for job {jobId} is already running.");
                }
                tasks.Add(jobId, task);
            }
        }

        public void RemoveTask(int jobId)
        {
            lock (locker)
            {
                tasks.Remove(jobId);
            }
        }

        public bool IsJobRunning(int jobId)
        {
            lock (locker)
            {
                return tasks.ContainsKey(jobId);
            }
        }

        /// <summary>Cancels the job's task; a job not running is ignored.</summary>
        public void CancelTask(int jobId)
        {
            ICancellableTask task;
            lock (locker)
            {
                tasks.TryGetValue(jobId, out task);
            }
            task?.Cancel(CancellationType.StopSpecificJob);
        }

        public void CancelAllTasks()
        {
            List<ICancellableTask> all;
            lock (locker)
            {
                all = tasks.Values.ToList();
            }
            foreach (var task in all)
            {
                task.Cancel(CancellationType.ShutDown);
            }
        }

        /// <summary>
        /// Cancels every task, then (unless DoNotWait) waits up to waitFor for each to stop.
        /// </summary>
        public void CancelAllTasks(WaitKind waitKind, TimeSpan waitFor)
        {
            List<ICancellableTask> all;
            lock (locker)
            {
                all = tasks.Values.ToList();
            }
            CancelAllTasks();
            if (waitKind == WaitKind.DoNotWait)
            {
                return;
            }
            foreach (var task in all)
            {
                task.Wait(waitFor);
            }
        }
    }
}
