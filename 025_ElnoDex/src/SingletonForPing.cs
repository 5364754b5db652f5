/*
 * Keeps a lock-guarded mask of scheduler task types that starts with Runner, Queue and WebRequest
 * all set.
 */
using Renraro.Scheduling;
using System.Collections.Generic;

namespace ElnoDex
{
  class SingletonForPing
  {
    public static SingletonForPing Instance { get; } = new SingletonForPing();

    private object locker = new object();
    private SchedulerTaskType schedulerTaskType = SchedulerTaskType.Runner | SchedulerTaskType.Queue | SchedulerTaskType.WebRequest;


    public void Clear()
    {
      lock (locker)
      {
        schedulerTaskType = SchedulerTaskType.None;
      }
    }

    public bool IsFlagClear(SchedulerTaskType schedulerTaskType)
    {
      lock (locker)
      {
        // True only when none of the given bits are set; a mask of several types fails if any one
        // of them is set.
        return (this.schedulerTaskType & schedulerTaskType) == SchedulerTaskType.None;
      }
    }

    public void SetFlag(SchedulerTaskType schedulerTaskType)
    {
      lock (locker)
      {
        this.schedulerTaskType |= schedulerTaskType;
      }
    }
  }
}
