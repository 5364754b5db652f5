using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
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
    /// later writes Success, so the status itself stays behind the licence check): the queued
    /// event's Previous/New tables become the action's data sources and the stored action runs.
    /// </summary>
    public class ActionsQueueWorkTests : IDisposable
    {
        readonly RenraroConnectionStringSettings connectionString = TestDatabase.Create();

        public void Dispose() => TestDatabase.Drop(connectionString);

        [Fact]
        public async Task QueuedEventsNewValuesReachTheActionItRuns()
        {
            var ses = new TestSession(connectionString.ConnectionString);
            string csv = Path.GetTempFileName();
            int actionId = ses.DAL.Actions.InsertAction(new Action { Caption = "on change", Elements = { new ActionCommand { Title = "new values", CommandType = ActionCommandType.WriteCsv, From = "New", To = csv } } });
            int queuedId = ses.DAL.ActionsExecutionQueue.Insert(actionId,
                XDocument.Parse("<Event><Previous><ItemId>1</ItemId><Name>Chair</Name></Previous><New><ItemId>1</ItemId><Name>Arm chair</Name></New></Event>"), null, "tester");
            var queued = ses.DAL.ActionsExecutionQueue.GetById(queuedId);

            // The steps ActionsQueueTask takes with its session, for a batch of one.
            var input = new XDocument(new XElement("EventChanges", queued.ActionInput?.Root.Nodes()));
            var events = new DataSet();
            events.ReadXml(input.CreateReader());
            PActions actions = new RenraroActionsInteractor(new RenraroApi(ses), Invoker.ActionExecutionOrchestration).GetActionsForRenraro();
            foreach (DataTable table in events.Tables)
                actions.DataSources.Add(table.TableName, table);
            if (!actions.DataSources.ContainsKey("Coalesced"))
                actions.DataSources.Add("Coalesced", new DataTable("Coalesced"));
            await actions.ExecuteActionAsync(queued.ActionId);

            Assert.Equal(new[] { "ItemId,Name", "1,Arm chair" }, File.ReadAllLines(csv));
            File.Delete(csv);
        }
    }
}
