using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Model.Tests;
using Npgsql;
using Pims;
using Renraro.Api;
using Renraro.Model;
using Renraro.Report;
using Xunit;
using TestSession = Model.Tests.TestSession;

namespace AppServer.Tests
{
    /// <summary>
    /// The report workers (WorkerTask_Report, WorkerTask_Report_Native, WorkerTask_ExportReportData)
    /// from right behind their SesInfoFactory.CreateSesInfo: the stored report for the context items.
    /// </summary>
    public class ReportTests
    {
        static readonly List<int> contextItems = new List<int> { 10, 12 };

        static readonly System.Lazy<(TestSession ses, Report report)> database = new System.Lazy<(TestSession, Report)>(create);

        static (TestSession ses, Report report) stored() => database.Value;

        static (TestSession ses, Report report) create()
        {
            var connection = TestDatabase.Create("renraro_test_appserver_reports").ConnectionString;
            using (var db = new NpgsqlConnection(connection))
            {
                db.Open();
                using var command = new NpgsqlCommand(@"INSERT INTO Features (Id, Name, DataType, LocalizableValues) VALUES (1, 'Product', 2, false), (2, 'Name', 2, true);
                    INSERT INTO Items (Id, BaseFeatureId) VALUES (10, 1), (11, 1), (12, 1);
                    INSERT INTO ItemValues (ItemId, FeatureId, Language, Value) VALUES (10, 2, 'EN', 'Chair'), (10, 2, 'DA', 'Stol'), (11, 2, 'EN', 'Stool'), (12, 2, 'EN', 'Table; round');
                    INSERT INTO Reports (Id, Name, Definition) VALUES (3, 'Products', '<Query><Select><Feature id=""Name""/></Select><From id=""Product""/></Query>');", db);
                command.ExecuteNonQuery();
            }
            var ses = new TestSession(connection, Cache.Load(connection), new UserExtended { Id = "tester", DataLanguage = "EN" });
            return (ses, ses.DAL.Reports.GetReportById(3));
        }

        /// <summary>
        /// WorkerTask_Report and WorkerTask_Report_Native have no step of their own behind their session
        /// (one inline block each): through the ReportBuilder they hand it to, as CSV and as the native zip.
        /// </summary>
        [Fact]
        public async Task ReportWritesCsvInTheJobsLanguageAndNativeReportAZipOfTheItemsAsJson()
        {
            var (ses, report) = stored();
            var builder = new ReportBuilder(new RenraroApi(ses).Connection, Renraro.Import.Invoker.UI, report);
            builder.QuerySetLanguages(new[] { "DA" });
            builder.SetStreamedOutputFormat(ExportStreamingFormat.CSV);
            using var csv = new MemoryStream();
            await builder.WriteReportAsync(csv, contextItems, null, null);
            var native = new ReportBuilder(new RenraroApi(ses).Connection, Renraro.Import.Invoker.UI, report);
            native.SetStreamedOutputFormat(ExportStreamingFormat.NATIVE_JSON_ZIP);
            using var zipped = new MemoryStream();
            await native.WriteReportAsync(zipped, contextItems, null, null);

            Assert.Equal(("", ""), (builder.ErrorInfo, native.ErrorInfo));
            Assert.Equal(new[] { "Id;Name", "10;Stol", "12;" }, Encoding.UTF8.GetString(csv.ToArray()).Split(System.Environment.NewLine, System.StringSplitOptions.RemoveEmptyEntries));
            using var zip = new ZipArchive(new MemoryStream(zipped.ToArray()));
            using var json = new StreamReader(zip.GetEntry("report.json").Open());
            Assert.Equal(new[] { 10, 12 }, Newtonsoft.Json.Linq.JArray.Parse(json.ReadToEnd()).Select(i => (int)i["Id"]));
        }

        /// <summary>WorkerTask_ExportReportData: its own addLanguagesToBuilder on the builder it hands the session to.</summary>
        [Fact]
        public async Task ReportDataExportWritesTheChosenDataTypeWithoutTheLayout()
        {
            var (ses, report) = stored();
            var builder = new ReportBuilder(new RenraroApi(ses).Connection, Renraro.Invoker.ApplicationServer, report);
            string[] languages = { "EN" };
            builder.QuerySetLanguages(languages);
            builder.SetStreamedOutputFormat(ExportStreamingFormat.PDF);
            Worker.Call(Worker.Create("WorkerTask_ExportReportData").GetType(), "addLanguagesToBuilder", builder, languages);
            var outputParams = new ExportReportDataOutputParams { OutputType = ReportDataOutputType.Csv, IncludeHeader = false };
            using var stream = new MemoryStream();

            await builder.WriteReportAsync(stream, contextItems, null, null, null, outputParams);

            Assert.Equal("", builder.ErrorInfo);
            Assert.False(builder.ExportOutputContentIsZipped);
            Assert.Equal(new[] { "10;Chair", "12;\"Table; round\"" }, Encoding.UTF8.GetString(stream.ToArray()).Split(System.Environment.NewLine, System.StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
