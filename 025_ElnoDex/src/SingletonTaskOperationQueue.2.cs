/*
 * Shares one FIFO queue of task operations through Instance, guarded by a single lock. Items pass
 * through CloneTaskOperation on the way in and again on the way out, so the queue stores and
 * returns those results rather than the caller's references. The list methods call the single-item
 * methods while already holding the lock. This works because C# locks are re-entrant on the same
 * thread, and it keeps each batch atomic against other threads.
 */
using Renraro.Scheduling;
using System.Collections.Generic;

namespace ElnoDex
{
    //This queue is using a singleton pattern
    public class SingletonTaskOperationQueue
    {
        private object locker = new object();
        private Queue<TaskOperation> queue = new Queue<TaskOperation>();

        private SingletonTaskOperationQueue()
        { }

        static public SingletonTaskOperationQueue Instance { get; } = new SingletonTaskOperationQueue();

        public void EnqueueOperation(TaskOperation taskOperation)
        {
            TaskOperation clone = taskOperation.CloneTaskOperation();
            lock (locker) { queue.Enqueue(clone); }
        }

        public void EnqueueOperationList(List<TaskOperation> taskOperationList)
        {
            lock (locker)
            {
                foreach (TaskOperation taskOperation in taskOperationList)
                {
                    this.EnqueueOperation(taskOperation);
                }
            }
        }

        /// <summary>
        /// Returns null when the queue is empty. PeekOperation does the same but leaves the item in
        /// place.
        /// </summary>
        public TaskOperation DequeueOperation()
        {
            TaskOperation result = null;
            lock (locker)
            {
                if (queue.Count > 0)
                {
                    TaskOperation operation = queue.Dequeue();
                    result = operation.CloneTaskOperation();
                }
            }
            return result;
        }

        public TaskOperation PeekOperation()
        {
            TaskOperation result = null;
            lock (locker)
            {
                if (queue.Count > 0)
                {
                    TaskOperation operation = queue.Peek();
                    result = operation.CloneTaskOperation();
                }
            }
            return result;
        }

        /// <summary>
        /// Drains in FIFO order. An empty queue gives an empty list, never null.
        /// </summary>
        public List<TaskOperation> DequeueAllOperations()
        {
            List<TaskOperation> result = new List<TaskOperation>();
            lock (locker)
            {
                while (queue.Count > 0)
                {
                    result.Add(this.DequeueOperation());
                }
            }
            return result;
        }
    }
}
