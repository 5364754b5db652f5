/*
 * Holds two pieces of shared scheduler state, each guarded by its own lock: the current global
 * task setting and the current set of task infos. The global-setting holder hands each scheduler
 * task type one copy per refresh and tracks who has read it in a flag mask. The task-info holder
 * runs a small state machine in which a refresh check claims the fetch, ApplyFetchedTasks stores
 * the result, and reading the list marks it consumed; SetUpdateTaskInfosFlag starts the cycle
 * again.
 */
using Renraro.Scheduling;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ElnoDex
{
  public class SingletonForTaskGlobalSetting
  {
    public static SingletonForTaskGlobalSetting Instance { get; } = new SingletonForTaskGlobalSetting();

    private object locker = new object();
    private bool refreshNeedDetected;
    /// <summary>
    /// Bit mask of the task types that have already taken a copy of the current setting; it is
    /// cleared on every refresh.
    /// </summary>
    private SchedulerTaskType thoseWhoRefreshedToCurrent;
    private TaskGlobalSetting currentTaskGlobalSetting;

    public void Initialize()
    {
      lock (locker)
      {
        refreshNeedDetected = true;
        thoseWhoRefreshedToCurrent = SchedulerTaskType.None;
        currentTaskGlobalSetting = null;
      }
    }

    public void MarkRefreshAsNeeded()
    {
      lock (locker)
      {
        refreshNeedDetected = true;
      }
    }

    public bool IsRefreshNeeded
    {
      get
      {
        lock (locker)
        {
          return refreshNeedDetected;
        }
      }
    }


    public void RefreshGlobalTaskSettings(TaskGlobalSetting taskGlobalSetting)
    {
      lock (locker)
      {
        refreshNeedDetected = false; 
        thoseWhoRefreshedToCurrent = SchedulerTaskType.None;
        // Stores its own clone rather than the caller's object.
        currentTaskGlobalSetting = taskGlobalSetting.CloneTaskGlobalSetting();
      }
    }

    public bool IsTaskGlobalInfoFetchedFirstTime
    {
      get
      {
        lock (locker)
        {
          return currentTaskGlobalSetting != null;
        }
      }
    }

    public bool TryGetTaskGlobalSetting(SchedulerTaskType schedulerTaskType, out TaskGlobalSetting taskGlobalSetting)
    {
      lock (locker)
      {

        // Any overlap blocks: for Runner|Queue, an earlier read by Runner alone makes this return
        // false. Passing None never matches, so it returns a copy on every call.
        if((thoseWhoRefreshedToCurrent & schedulerTaskType) > 0) //Already read the latest
        {
          taskGlobalSetting = null;
          return false;
        }

        taskGlobalSetting = currentTaskGlobalSetting.CloneTaskGlobalSetting(); 


        thoseWhoRefreshedToCurrent |= schedulerTaskType;
        return true;
      }
    }
  }

  public class SingletonForTaskInfo
  {
    public static SingletonForTaskInfo Instance { get; } = new SingletonForTaskInfo();

    /// <summary>
    /// States move from NotFetched or UpdateToTasksDetected to UpdateBeingFetched (refresh check),
    /// then UpdateFetched (ApplyFetchedTasks), then Current (GetTaskInfoList).
    /// </summary>
    enum TaskInfosState { 
      NotFetched, 
      Current, 
      UpdateToTasksDetected, 
      UpdateBeingFetched, 
      UpdateFetched
    }

    private object taskInfoLock = new object();
    private Dictionary<int, TaskInfo> currentDictionary = new Dictionary<int, TaskInfo>();

    private TaskInfosState taskInfosState = TaskInfosState.UpdateToTasksDetected;

    public void Initialize()
    {
      lock (taskInfoLock)
      {
        currentDictionary.Clear();
        taskInfosState = TaskInfosState.NotFetched;
      }
    }

    public TaskInfo GetTaskInfo(int taskId)
    {
      TaskInfo result = null;
      lock (taskInfoLock)
      {
        if (currentDictionary.ContainsKey(taskId))
        {
          // Returns the stored instance, not a clone as GetTaskInfoList does, so the caller shares
          // it with the dictionary.
          result = currentDictionary[taskId];
        }
      }

      return result;
    }

    public List<TaskInfo>GetTaskInfoList()
    {
      var result = new List<TaskInfo>();

      lock (taskInfoLock)
      {
        result.AddRange (from y in currentDictionary select y.Value.CloneTaskInfo()) ;

        if (taskInfosState == TaskInfosState.UpdateFetched)
        {
          taskInfosState = TaskInfosState.Current;
        }
      }

      return result;
    }

    public bool DoesSchedulerNeedToUpdateTaskInfos 
    {
      get
      {
        lock (taskInfoLock)
        {
          return taskInfosState == TaskInfosState.UpdateFetched;
        }
      }
    }

    public bool IsTasksFetchedFirstTime
    {
      get
      {
        lock (taskInfoLock)
        {
          // False while a fetch is in progress, even if an earlier fetch already filled the
          // dictionary.
          return taskInfosState != TaskInfosState.NotFetched && taskInfosState != TaskInfosState.UpdateBeingFetched;
        }
      }
    }
    
    /// <summary>
    /// Getter with a side effect: the first caller that sees a pending update moves the state to
    /// UpdateBeingFetched and gets true, so later reads return false until another update is
    /// flagged.
    /// </summary>
    public bool DoesRefreshTaskNeedToRefresh
    {
      get 
      {
        lock (taskInfoLock)
        {
          if (taskInfosState == TaskInfosState.NotFetched 
            || taskInfosState == TaskInfosState.UpdateToTasksDetected)
          {
            taskInfosState = TaskInfosState.UpdateBeingFetched;
            return true;
          }
          else
          {
            return false;
          }

        }
      }
    }


    public void ApplyFetchedTasks(List<Scheduling.Task> refreshedTaskList)
    {
      lock (taskInfoLock)
      {
        // Replaces the whole set; ids must be unique, since Add throws on a repeat after the
        // dictionary has already been cleared.
        currentDictionary.Clear();
        foreach(var task in refreshedTaskList)
        {
          currentDictionary.Add(task.Id.Value, TaskInfo.CreateTaskInfo(task));
        }

        // If SetUpdateTaskInfosFlag ran during the fetch, the state is UpdateToTasksDetected and
        // is left there, so the next refresh check fetches again instead of publishing this
        // result.
        if (taskInfosState == TaskInfosState.UpdateBeingFetched)
        {
          taskInfosState = TaskInfosState.UpdateFetched;
        }
      }
    }

    public void SetUpdateTaskInfosFlag(int? taskId = null)
    {
      lock (taskInfoLock)
      {
        // The taskId argument is not used; any call flags a full refetch.
        taskInfosState = TaskInfosState.UpdateToTasksDetected;
      }
    }
  }
}
