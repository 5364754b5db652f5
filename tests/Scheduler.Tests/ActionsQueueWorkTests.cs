using System;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using Model.Tests;
using Renraro;
using Renraro.Actions;
using Renraro.Api;
using Renraro.Data;
using Renraro.Model.Actions;
using Xunit;
using Action = Renraro.Model.Actions.Action;

namespace Scheduler.Tests
{
    /// <summary>
    /// What ActionsQueueTask does once its session is open (it opens it inside the same method that
    /// later writes Success, so the status itself stays behind the licence check; the queued events'
    /// merge before it is tested through the task in ActionsQueueTests).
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

            // doWorkAsync has no step of its own behind its session (one inline block): through the action engine it hands the session to.
            PActions actions = new RenraroActionsInteractor(new RenraroApi(ses), Invoker.ActionExecutionOrchestration).GetActionsForRenraro();
            actions.DataSources.Add(changed.TableName, changed);
            await actions.ExecuteActionAsync(actionId);

            Assert.Equal(new[] { "ItemId,Name", "1,Arm chair" }, File.ReadAllLines(csv));
            File.Delete(csv);
        }
    }
}
