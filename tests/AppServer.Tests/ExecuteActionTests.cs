using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Model.Tests;
using Npgsql;
using Renraro;
using Renraro.Actions;
using Renraro.Api;
using Renraro.Jobs;
using Renraro.Model;
using Renraro.Model.Actions;
using Xunit;
using Action = Renraro.Model.Actions.Action;
using TestSession = Model.Tests.TestSession;

namespace AppServer.Tests
{
    /// <summary>
    /// WorkerTask_ExecuteAction from right behind its SesInfoFactory.CreateSesInfo: the job's input
    /// items handed to the stored action, its steps run, its files kept for the job's outputs.
    /// </summary>
    public class ExecuteActionTests
    {
        [Fact]
        public async Task ActionRunsOnTheItemsTheJobsQueryFindsAndHandsOnTheFileItWrote()
        {
            var connection = TestDatabase.Create("renraro_test_appserver_action").ConnectionString;
            using (var db = new NpgsqlConnection(connection))
            {
                db.Open();
                using var command = new NpgsqlCommand(@"INSERT INTO Features (Id, Name, DataType) VALUES (1, 'Product', 2), (2, 'Colour', 2);
                    INSERT INTO Items (Id, BaseFeatureId) VALUES (10, 1), (11, 1), (12, 1);
                    INSERT INTO ItemValues (ItemId, FeatureId, Language, Value) VALUES (10, 2, '', 'Red'), (11, 2, '', 'Blue'), (12, 2, '', 'Red');", db);
                command.ExecuteNonQuery();
            }
            var ses = new TestSession(connection, Cache.Load(connection), new UserExtended { Id = "tester", DataLanguage = "EN" });
            string csv = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            int actionId = ses.DAL.Actions.InsertAction(new Action
            {
                Caption = "red items",
                Elements = { new ActionCommand { Title = "write ids", CommandType = ActionCommandType.WriteCsv, From = RenraroActionsInteractor.InputItemIdsDataSourceName, To = csv } }
            });
            var jobAction = new JobAction_ExecuteAction
            {
                ActionId = actionId,
                InputItemIdsFromQuery = XDocument.Parse("<Query><Select/><From id='Product'/><Where><Clause id='Colour' operator='=' value='Red'/></Where></Query>"),
                ExecutingOrderedByUserId = "anna"
            };

            // DoWorkAsync has no step of its own behind its session (one inline block): through the action engine it hands the session to.
            using (PActions actions = new RenraroActionsInteractor(new RenraroApi(ses), Invoker.Renraro).GetActionsForRenraro())
            {
                RenraroActionsInteractor.AddItemIdInputToAction(jobAction.InputItemIds, jobAction.InputItemIdsFromQuery, jobAction.ExecutingOrderedByUserId, ses, actions);
                await foreach (var step in actions.ExecuteActionStepsAsync(jobAction.ActionId.ToString())) { }

                var output = Assert.IsType<JobOutput_File>(Assert.Single(actions.DataSources.JobOutputs));
                Assert.Equal(Path.GetFileName(csv), output.FileName);
                Assert.Equal(new[] { "ItemId", "10", "12" }, Encoding.UTF8.GetString(output.Bytes).Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
            }
            File.Delete(csv);
        }
    }
}
