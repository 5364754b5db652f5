/*
 * A process-wide, lock-guarded FIFO of task operations that stores clones on the way in and
 * returns fresh clones on the way out, so no caller shares an object with the queue.
 */
using System.Collections.Generic;
using Renraro.Scheduling;

namespace ElnoDex
{
  public class SingletonTaskOperationQueue
  {
    public static SingletonTaskOperationQueue Instance { get; } = new SingletonTaskOperationQueue();

    private SingletonTaskOperationQueue()
    {

    }

    private object locker = new object();
    private Queue<TaskOperation> queue = new Queue<TaskOperation>();

    public void EnqueueOperation(TaskOperation taskOperation)
    {
      var taskOperationClone = taskOperation.CloneTaskOperation();
      lock (locker)
      {
        queue.Enqueue(taskOperationClone);
      }
    }

    public void EnqueueOperationList(List<TaskOperation> taskOperationList)
    {
      // The outer lock makes the whole list enqueue as one block; EnqueueOperation takes the same
      // lock again on the same thread, which C# monitors allow.
      lock (locker)
      {
        foreach(var operation in taskOperationList)
        {
          this.EnqueueOperation(operation);
        }
      }
    }

    public TaskOperation DequeueOperation()
    {
      TaskOperation result = null;
      lock (locker)
      {
        // Returns null on an empty queue instead of throwing.
        if (queue.Count > 0)
        {
          result = queue.Dequeue().CloneTaskOperation();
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
          result = queue.Peek().CloneTaskOperation();
        }
      }
      return result;
    }

    public List<TaskOperation> DequeueAllOperations()
    {
      var result = new List<TaskOperation>();
      lock (locker)
      {
        // Drains under one lock so nothing is added midway; each item is cloned again by
        // DequeueOperation.
        while (queue.Count > 0)
        {
          result.Add(this.DequeueOperation());
        }
      }
      return result;
    }
  }
}
