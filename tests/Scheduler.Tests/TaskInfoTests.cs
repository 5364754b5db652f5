using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using ElnoDex;
using Renraro.Scheduling;
using Xunit;

namespace Scheduler.Tests
{
    /// <summary>
    /// The task infos the refresh loop fetches and the scheduler loop reads (SingletonForTaskInfo),
    /// without a database: the refresh loop is given its callbacks directly.
    /// </summary>
    public class TaskInfoTests
    {
        [Fact]
        public void ATasksCallbackThatGivesNullStillEndsTheFirstFetch()
        {
            SingletonForTaskInfo.Instance.Initialize();
            var refresh = new SchedulerRefreshTask(ids => null, () => new List<TaskOperation>(), () => null, null, null);
            refresh.Start();

            var watch = Stopwatch.StartNew();
            while (!SingletonForTaskInfo.Instance.IsTasksFetchedFirstTime && watch.Elapsed < TimeSpan.FromSeconds(5)) Thread.Sleep(100);
            refresh.Cancel();
            refresh.Wait();

            Assert.True(SingletonForTaskInfo.Instance.IsTasksFetchedFirstTime);
        }

        [Fact]
        public void ReadingTheTaskInfosKeepsAPendingRefreshRequest()
        {
            var taskInfos = new SingletonForTaskInfo();
            taskInfos.SetUpdateTaskInfosFlag(7);

            taskInfos.GetTaskInfoList();

            Assert.True(taskInfos.DoesRefreshTaskNeedToRefresh);
        }
    }
}
