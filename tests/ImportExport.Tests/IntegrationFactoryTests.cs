using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Model.Tests;
using Pims;
using Renraro.Api.Export;
using Renraro.Api.Import;
using Renraro.Integration.Export;
using Renraro.Integration.Import;
using Xunit;

namespace ImportExport.Tests
{
    [Collection("database")]
    public class IntegrationFactoryTests
    {
        private static readonly Lazy<string> database = new Lazy<string>(() => ExportTests.CreateItems(TestDatabase.Create("renraro_integration_tests").ConnectionString));

        [Fact]
        public void Factories_HandOutTheActionImporterAndExporter_AndRefuseKindsWithoutAnEngine()
        {
            var session = new SesInfo();

            Assert.IsType<ActionImporter>(ImporterFactory.GetActionImporter(Renraro.Invoker.ApplicationServer, "test", session));
            Assert.IsType<ActionExporter>(ExporterFactory.GetActionExporter("test", session));
            Assert.Throws<NotSupportedException>(() => ImporterFactory.GetFeatureDataImporter(Renraro.Invoker.ApplicationServer, "test", session));
        }
    
        [Fact]
        public async System.Threading.Tasks.Task ActionExport_ThenGenericImport_RestoresTheActions()
        {
            var session = ExportTests.Session(database.Value);
            TestDatabase.Execute(database.Value, "INSERT INTO Actions (Caption, Definition) VALUES ('Mark', '<Action/>')");
            var exporter = (ActionExporter)RenraroExporterBase.GetExporter(ExportType.ExportActions, "test", session);
            exporter.Export();
            var file = Path.GetTempFileName();
            using (var stream = File.Create(file))
                exporter.SaveDataToStream(stream, file);
            TestDatabase.Execute(database.Value, "DELETE FROM Actions");

            IRenraroImporter importer = RenraroImporterBase.GetImporter(ImportType.Action, Renraro.Invoker.ApplicationServer, "test", session);
            importer.LoadFile(file);
            await importer.Import(Pims.Dal.SecurityHandling.Off);

            Assert.Equal(ImportStatus.Succeeded, importer.GetStatus());
            exporter.Export();
            using var again = new MemoryStream();
            exporter.SaveDataToStream(again, null);
            again.Position = 0;
            Assert.Equal("Mark", (string)XDocument.Load(again).Root.Element("Action").Attribute("caption"));
        }

        [Fact]
        public void RenraroQuery_ReturnsTheQueriedItemsAsXml()
        {
            var api = new Renraro.Api.RenraroApi(ExportTests.Session(database.Value));

            string result = api.ExecuteQueryAsXml("<Query><Select><Feature id=\"SupplierKey\"/></Select><From id=\"Product\" repository=\"SupplierItems\"/>" +
                "<Where><Clause id=\"SupplierKey\" operator=\"Equal\" value=\"K2\"/></Where></Query>", Pims.Dal.SecurityHandling.Off);

            Assert.Equal("<Result><Item id=\"202\"><Value id=\"2\">K2</Value></Item></Result>", XElement.Parse(result).ToString(SaveOptions.DisableFormatting));
        }
    }
}
