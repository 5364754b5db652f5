using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using ContentStoreStandIn;
using Model.Tests;
using Pims.Dal.Dashboards;
using Renraro;
using Renraro.Actions;
using Renraro.Api;
using Renraro.ContentStore;
using Renraro.ContentStore.Sync;
using Renraro.Data;
using Renraro.Model;
using Renraro.Model.Actions;
using Xunit;
using Action = Renraro.Model.Actions.Action;
using ContentStoreCredentials = Renraro.Model.ContentStoreCredentials;

namespace Scheduler.Tests
{
    /// <summary>
    /// What the scheduler's tasks do once their session is open (each task opens its own session,
    /// which the licence check refuses): started from the code right behind SesInfoFactory.CreateSesInfo.
    /// </summary>
    public class TaskWorkTests : IDisposable
    {
        readonly RenraroConnectionStringSettings connectionString = TestDatabase.Create();
        readonly TestSession ses;

        public TaskWorkTests()
        {
            TestDatabase.Execute(connectionString, @"
                INSERT INTO Features (Id, Name, DataType) VALUES (1, 'Article', 0), (2, 'Colour', 0), (3, 'Name', 0);
                INSERT INTO Items (Id, BaseFeatureId, ParentId, SupplierId) VALUES (10, 1, 0, NULL), (11, 1, 10, NULL), (12, 1, 0, NULL), (13, 1, 0, 5);
                INSERT INTO ItemValues (ItemId, FeatureId, Language, Value) VALUES
                    (10, 2, '', 'Red'), (11, 2, '', 'Red'), (13, 2, '', 'Blue'), (10, 3, 'EN', 'Chair'), (11, 3, 'EN', 'Stool'), (12, 3, 'EN', 'Table');");
            ses = new TestSession(connectionString.ConnectionString, Guid.NewGuid());
        }

        public void Dispose() => TestDatabase.Drop(connectionString);

        [Fact]
        public void RunActionRunsTheStoredActionUntilACommandFailsWithoutErrorHandling()
        {
            var inner = new Action { Caption = "inner", Elements = { new ActionCommand { Title = "csv", CommandType = ActionCommandType.WriteCsv, From = "Missing", To = Path.GetTempFileName(), OnError = ActionErrorHandlingType.ProceedOnError } } };
            int innerId = ses.DAL.Actions.InsertAction(inner);
            var outer = new Action
            {
                Caption = "outer",
                Elements =
                {
                    new ActionCommand { Title = "run inner", Order = 1, CommandType = ActionCommandType.ExecuteAction, ExecuteActionId = innerId },
                    new ActionCommand { Title = "stop", Order = 2, CommandType = ActionCommandType.WriteCsv, From = "Missing", To = Path.GetTempFileName() }
                }
            };
            int outerId = ses.DAL.Actions.InsertAction(outer);

            var steps = new List<string>();
            PActions actions = new RenraroActionsInteractor(new RenraroApi(ses), Invoker.Scheduler).GetActionsForRenraro();
            var failure = Assert.ThrowsAsync<InvalidOperationException>(async () =>
            {
                await foreach (var step in actions.ExecuteActionStepsAsync(outerId.ToString())) steps.Add(step.Command.Title);
            }).Result;

            Assert.Equal(new[] { "csv", "run inner" }, steps);
            Assert.Contains("'Missing'", failure.Message);
        }

        [Fact]
        public void WidgetCacheUpdateStoresTheGroupedCountsOfTheItems()
        {
            var settings = new DashboardWidgetSettings(DashboardWidgetActions.GroupBy, new List<int> { 1 }, 2, null, null, null, null, null, false);
            TestDatabase.Execute(connectionString, "INSERT INTO DashboardWidgets (Id, WidgetType, Settings) VALUES (7, 0, @settings)", ("settings", settings.GetAsXml().ToString()));

            IDashboardWidgetAdmin widget = ses.DAL.DashboardWidgets.GetWidget(7, ses);
            DashboardWidgetLogic.UpdateCacheAndReloadData(widget, ses);

            // Items 10, 11 are red, 12 has no colour; 13 is a supplier item.
            const string expected = "[{\"Value\":\"Red\",\"Count\":2},{\"Value\":null,\"Count\":1}]";
            Assert.Equal(expected, widget.ResultCache.Data);
            Assert.Equal(expected, ses.DAL.DashboardWidgets.GetWidget(7, ses).ResultCache.Data);
        }

        [Fact]
        public async Task ContentStoreSyncSendsTheValuesOfEachItemConfiguration()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string address = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();
            using var store = new ContentStoreServer(address, "pim", "pim-secret");
            store.Start();
            var credentials = new ContentStoreCredentials { ClientId = "pim", ClientSecret = "pim-secret", ConnectionString = $"ContentStoreSyncAddress={address};ContentStoreIdpAddress={address.TrimEnd('/')}" };
            Guid storeId = Guid.NewGuid();
            var items = await ContentStoreItemApi.Create(ses.License.ContentStoreTenantId, credentials);
            Guid configurationId = await items.CreateItemConfiguration(storeId, new ItemConfiguration { Name = "Chairs", ItemId = 10, Features = new List<string> { "Name" } }, CancellationToken.None);

            await ContentStoreSync.DoSyncAsync(new List<Guid> { storeId }, ses, credentials, Serilog.Log.Logger, CancellationToken.None);

            var data = await (await ContentStoreItemDataApi.Create(ses.License.ContentStoreTenantId, credentials)).GetItemDatas(storeId, configurationId, CancellationToken.None);
            Assert.Equal(new[] { "10 Name EN Chair", "11 Name EN Stool" }, data.Select(d => $"{d.ItemId} {d.Feature} {d.Language} {d.Value}").OrderBy(s => s));
        }

        [Fact]
        public void DeleteBinariesRemovesTheBinariesWhoseDataDoesNotMatchTheirSize()
        {
            ses.DAL.Binaries.SaveBinaryData(Guid.NewGuid(), "good.bin", new byte[] { 1, 2, 3 });
            Guid bad = Guid.NewGuid();
            ses.DAL.Binaries.SaveBinaryData(bad, "bad.bin", new byte[] { 1, 2, 3 });
            TestDatabase.Execute(connectionString, "UPDATE Binaries SET FileSize = 9 WHERE Id = @id", ("id", bad));

            ses.DAL.Binaries.CleanupInvalidBinaries(null, out string error, out string msg, 30);

            Assert.Null(error);
            Assert.Equal("1 invalid binaries deleted", msg);
            Assert.Equal(1, TestDatabase.Count(connectionString, "SELECT count(*) FROM Binaries"));
        }

        [Fact]
        public void OldLogEntriesGoAndTheirBinariesUnlessANewerEntryStillRefersToThem()
        {
            Guid onlyOld = Guid.NewGuid(), shared = Guid.NewGuid();
            ses.DAL.Binaries.SaveBinaryData(onlyOld, "old.png", new byte[] { 1 });
            ses.DAL.Binaries.SaveBinaryData(shared, "shared.png", new byte[] { 2 });
            TestDatabase.Execute(connectionString, @"INSERT INTO ItemsLog (Timestamp, ItemId, BinaryId) VALUES
                    (now() - interval '40 days', 10, @onlyOld), (now() - interval '40 days', 10, @shared), (now() - interval '2 days', 10, @shared), (now() - interval '40 days', 11, NULL);
                INSERT INTO SpecsLog (Timestamp, FeatureId) VALUES (now() - interval '40 days', 1), (now() - interval '2 days', 1);",
                ("onlyOld", onlyOld), ("shared", shared));

            // WorkerTask_System_DeleteOldLogEntries.DoWork has no step of its own behind its session (one inline block): through the DAL call it hands the session to (DaysOld 30).
            var deleted = ses.DAL.Log.DoDeleteLogEntriesBeforeDate(DateTime.Now.AddDays(-30), 30, _ => { }, CancellationToken.None);

            Assert.Equal("Logs 3, Specs 1, Binaries 1", string.Join(", ", deleted.Select(t => $"{t.TableInfoType} {t.TotalEntriesDeleted}")));
            Assert.Equal(1, TestDatabase.Count(connectionString, "SELECT count(*) FROM ItemsLog"));
            Assert.Equal(1, TestDatabase.Count(connectionString, "SELECT count(*) FROM SpecsLog"));
            Assert.Null(ses.DAL.Binaries.GetBinaryData(onlyOld));
            Assert.NotNull(ses.DAL.Binaries.GetBinaryData(shared));
        }
    }
}
