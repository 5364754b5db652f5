using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Model.Tests;
using Pims.Dal;
using Pims.Dal.ActionsQueue;
using Renraro.ActionsQueue;
using Renraro.Data;
using Xunit;

namespace Scheduler.Tests
{
    /// <summary>
    /// The actions queue behind the licence check: built the way ActionsQueueStartStopHelper.Start
    /// builds it, but on DAL objects made from the connection string instead of a (licensed) session.
    /// </summary>
    public class ActionsQueueTests : IDisposable
    {
        readonly RenraroConnectionStringSettings connectionString = TestDatabase.Create();
        readonly ActionsExecutionQueueDal queue;
        readonly ActionsExecutionQueueLogDal queueLog;
        readonly ActionsExecutionInstanceDal instances;
        ActionsQueue actionsQueue;

        public ActionsQueueTests()
        {
            ConnectionHelper.SetOverrideForTest(connectionString);
            var connection = connectionString.ConnectionString;
            queue = new ActionsExecutionQueueDal(connection);
            queueLog = new ActionsExecutionQueueLogDal(connection);
            instances = new ActionsExecutionInstanceDal(connection);
        }

        void start()
        {
            actionsQueue = new ActionsQueue(queue, queueLog, instances, new JobGlobalSettings(connectionString.ConnectionString));
            actionsQueue.Start();
        }

        public void Dispose()
        {
            if (actionsQueue != null) ActionsQueueStartStopHelper.Stop(actionsQueue);
            ConnectionHelper.SetOverrideForTest(null);
            TestDatabase.Drop(connectionString);
        }

        static T waitFor<T>(Func<T> get, Func<T, bool> condition, int seconds = 60)
        {
            var watch = Stopwatch.StartNew();
            while (true)
            {
                var value = get();
                if (condition(value) || watch.Elapsed > TimeSpan.FromSeconds(seconds)) return value;
                Thread.Sleep(200);
            }
        }

        long lastAlive() => TestDatabase.Count(connectionString, "SELECT (extract(epoch FROM LastAlive) * 1000)::bigint FROM ActionsExecutionInstance");

        [Fact]
        public void QueueRunsItsLoopAndKeepsItsAliveMarker()
        {
            start();
            var instance = waitFor(() => TestDatabase.Count(connectionString, "SELECT count(*) FROM ActionsExecutionInstance"), n => n == 1);
            Assert.Equal(1, instance);
            var firstMark = waitFor(lastAlive, _ => true);

            var laterMark = waitFor(lastAlive, m => m > firstMark);

            Assert.True(laterMark > firstMark);
            var started = waitFor(() => TestDatabase.Count(connectionString, "SELECT count(*) FROM ActionsExecutionQueueLog WHERE LogMessageKind = 'ActionsQueueMaintenanceTaskStarted'"), n => n > 0);
            Assert.Equal(1, started);
        }

        [Fact]
        public void AFailedRefreshOfTheGlobalSettingKeepsTheAliveMarksGoing()
        {
            start();
            waitFor(() => TestDatabase.Count(connectionString, "SELECT count(*) FROM ActionsExecutionInstance"), n => n == 1);

            TestDatabase.Execute(connectionString, "ALTER TABLE JobGlobalSettings RENAME TO JobGlobalSettingsAway");
            Thread.Sleep(2500);
            TestDatabase.Execute(connectionString, "ALTER TABLE JobGlobalSettingsAway RENAME TO JobGlobalSettings");
            var mark = lastAlive();

            Assert.True(waitFor(lastAlive, m => m > mark, 10) > mark);
        }

        [Fact]
        public void QueuedEventActionIsMergedWithItsBatchAndExecutedBehindTheLicenceCheck()
        {
            var batchId = Guid.NewGuid();
            var ids = Enumerable.Range(1, 3).Select(i => queue.Insert(7,
                XDocument.Parse($"<Event><Previous><ItemId>{i}</ItemId><Name>old {i}</Name></Previous><New><ItemId>{i}</ItemId><Name>new {i}</Name></New></Event>"),
                batchId, "tester")).ToList();
            start();

            var first = waitFor(() => queue.GetById(ids[0]), q => q.Status == ActionsQueueExecutionStatus.Error);

            Assert.Equal(ActionsQueueExecutionStatus.Error, first.Status);
            Assert.Equal(3, first.ActionInput.Root.Elements("New").Count());
            Assert.All(ids.Skip(1), id => Assert.Equal(ActionsQueueExecutionStatus.Merged, queue.GetById(id).Status));
            var log = waitFor(() => queueLog.GetByActionsExecutionQueueId(ids[0]), l => l.Any(e => e.LogMessageKind == Pims.Dal.ActionsQueue.LogMessageKind.HandlingEventWithError));
            Assert.Contains(log, e => e.LogMessageKind == Pims.Dal.ActionsQueue.LogMessageKind.HandlingEventWithError && e.Details.Contains("No license is installed"));
            Assert.Contains(queueLog.GetByActionsExecutionQueueId(ids[2]), e => e.Message == $"Action with id {ids[2]} merged into id {ids[0]}");
        }

        [Fact]
        public void ActionsOfAnInstanceThatStoppedBeingAliveEndAsAbnormallyTerminated()
        {
            var deadInstance = instances.CreateActionsExecutionInstanceId();
            TestDatabase.Execute(connectionString, "UPDATE ActionsExecutionInstance SET LastAlive = now() - interval '1 minute' WHERE Id = @id", ("id", deadInstance));
            var id = queue.Insert(7, XDocument.Parse("<Event><New><ItemId>1</ItemId></New></Event>"), null, "tester");
            TestDatabase.Execute(connectionString, "UPDATE ActionsExecutionQueue SET Status = @executing, InstanceId = @instance WHERE Id = @id",
                ("executing", (int)ActionsQueueExecutionStatus.Executing), ("instance", deadInstance), ("id", id));

            start();
            var action = waitFor(() => queue.GetById(id), q => q.Status == ActionsQueueExecutionStatus.AbnormalTermination);

            Assert.Equal(ActionsQueueExecutionStatus.AbnormalTermination, action.Status);
            Assert.Equal(ActionsExecutionInstanceStatus.AbnormalTermination, instances.GetById(deadInstance).Status);
        }

        [Fact]
        public void CleanUpRemovesCompletedActionsAndLogEntriesOlderThanTheSetting()
        {
            var oldId = queue.Insert(7, null, null, "tester");
            var newId = queue.Insert(7, null, null, "tester");
            queue.UpdateExecutionStatus(new System.Collections.Generic.List<int> { oldId, newId }, ActionsQueueExecutionStatus.Success);
            TestDatabase.Execute(connectionString, "UPDATE ActionsExecutionQueue SET Created = now() - interval '40 days' WHERE Id = @id", ("id", oldId));
            queueLog.BulkInsert(new System.Collections.Generic.List<ActionsExecutionQueueLog>
            {
                new ActionsExecutionQueueLog(LogSource.ActionExecution, LogLevel.Information, Pims.Dal.ActionsQueue.LogMessageKind.HandlingEventDone, "old", null, oldId) { Timestamp = DateTime.UtcNow.AddDays(-40) }
            });

            start();
            var left = waitFor(() => TestDatabase.Count(connectionString, "SELECT count(*) FROM ActionsExecutionQueue"), n => n == 1);

            Assert.Equal(1, left);
            Assert.NotNull(queue.GetById(newId));
            // The cleanup removes the old log rows after the queue rows.
            Assert.Empty(waitFor(() => queueLog.GetByActionsExecutionQueueId(oldId), rows => rows.Count == 0));
        }
    }
}
