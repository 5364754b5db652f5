using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Model.Tests;
using Pims.Dal;
using Pims.Dal.ActionsQueue;
using Renraro.Actions;
using Renraro.ActionsQueue;
using Renraro.Data;
using Renraro.JobsUtil;
using Renraro.Model.Actions;
using Xunit;
using Action = Renraro.Model.Actions.Action;

namespace Scheduler.Tests
{
    /// <summary>
    /// What ActionsQueueTask does once its session is open (doWorkAsync opens it and then writes
    /// Success, so the status itself stays behind the licence check; the queued events' merge before
    /// it is tested through the task in ActionsQueueTests): its own step behind the session,
    /// executeActionAsync, reached by reflection.
    /// </summary>
    public class ActionsQueueWorkTests : IDisposable
    {
        readonly RenraroConnectionStringSettings connectionString = TestDatabase.Create();

        public void Dispose() => TestDatabase.Drop(connectionString);

        [Fact]
        public async Task TheEventsNewValuesReachTheActionItRuns()
        {
            var ses = new TestSession(connectionString.ConnectionString);
            string csv = Path.GetTempFileName();
            int actionId = ses.DAL.Actions.InsertAction(new Action { Caption = "on change", Elements = { new ActionCommand { Title = "new values", CommandType = ActionCommandType.WriteCsv, From = "New", To = csv } } });
            var changed = new DataTable("New");
            changed.Columns.Add("ItemId");
            changed.Columns.Add("Name");
            changed.Rows.Add("1", "Arm chair");
            var events = new DataSet();
            events.Tables.Add(changed);

            SingletonJobGlobalSetting.Instance.SetJobGlobalSetting(new JobGlobalSettings(connectionString.ConnectionString).GetJobGlobalSetting());
            var lead = new ActionsExecutionQueue { Id = 1, ActionId = actionId, CreatedBy = "tester" };
            var task = new ActionsQueueTask(ses.DAL.ActionsExecutionQueue, new ActionsExecutionLogEntries(), new List<ActionsExecutionQueue> { lead }, new CancellableTaskContainer());
            await (Task)typeof(ActionsQueueTask).GetMethod("executeActionAsync", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(task, new object[] { ses, events });

            Assert.Equal(new[] { "ItemId,Name", "1,Arm chair" }, File.ReadAllLines(csv));
            File.Delete(csv);
        }
    }
}
