// The data-integration add-ins: import from multiple requests (008) and OData (036).
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Norrovia.DataIntegration.ScheduledTaskAddIns.ImportDataFromMultipleRequests;
using Norrovia.DataIntegration.ScheduledTaskAddIns.ODataAddIn;
using Xunit;

namespace NorroviaTasks.Tests
{
    public class DataIntegrationAddInTests : HostTest
    {
        private const string Jobs = "Files/Files/Integration/jobs/";

        public DataIntegrationAddInTests()
        {
            Norrovia.Core.Hosting.HostSettings.GrantModules("DataIntegration");
        }

        [Fact]
        public void MultipleRequests_WritesEachAnswerTransformsAndRunsTheJob()
        {
            using var erp = new LocalServer((method, path, body) => (200, body.Contains("GetOrders")
                ? "<Orders><Order><Id>1</Id></Order></Orders>"
                : "<Customers><Customer><Id>C1</Id></Customer></Customers>"));
            WriteFile(Jobs + "Import.xml", "<job><Name>Import</Name>"
                + "<source type=\"Norrovia.DataIntegration.Providers.XmlProvider.XmlProvider\"><SourceFolder>/Files/Import</SourceFolder></source>"
                + "<destination type=\"Norrovia.DataIntegration.Providers.XmlProvider.XmlProvider\"><DestinationFile>/Export/out.xml</DestinationFile></destination></job>");
            Directory.CreateDirectory(Path.Combine(Root, "Files/Files/Import"));
            WriteFile("Files/xslt/rename.xsl", "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\">"
                + "<xsl:template match=\"@*|node()\"><xsl:copy><xsl:apply-templates select=\"@*|node()\"/></xsl:copy></xsl:template>"
                + "<xsl:template match=\"Customer\"><Client><xsl:apply-templates/></Client></xsl:template></xsl:stylesheet>");
            var addIn = new ImportDataFromMultipleRequestsAddIn
            {
                ScheduledTaskName = "Import", ImportActivity = "Import", WebServiceURI = erp.Url, SecurityKey = "key",
                XmlFileNamePrefix = "Req", Request1 = "<GetOrders/>", Request2 = "<GetCustomers/>", XsltFile2 = "/xslt/rename.xsl"
            };

            Assert.Equal("Import", addIn.GetOptions("Import activity")["Import"]);
            Assert.True(addIn.Run());

            Assert.Equal(new[] { "key", "key" }, erp.Requests.Select(r => r.Auth));
            var tables = XElement.Load(Path.Combine(Root, "Files/Files/Export/out.xml")).Elements("item").Select(i => (string)i.Element("table")).ToList();
            Assert.Equal(new[] { "Order", "Client" }, tables);
            Assert.Contains("Task result: success", ReadLogs("ScheduledTasks"));
        }

        [Fact]
        public void MultipleRequests_MissingSourceFolderFailsTheRunWithTheReason()
        {
            WriteFile(Jobs + "Import.xml", "<job><source type=\"Norrovia.DataIntegration.Providers.XmlProvider.XmlProvider\"><SourceFolder>/Files/Nowhere</SourceFolder></source>"
                + "<destination type=\"Norrovia.DataIntegration.Providers.XmlProvider.XmlProvider\"><DestinationFile>/out.xml</DestinationFile></destination></job>");
            using var erp = new LocalServer((method, path, body) => (200, "<Orders/>"));
            var addIn = new ImportDataFromMultipleRequestsAddIn { ImportActivity = "Import", Request1 = "<Get/>", WebServiceURI = erp.Url };

            Assert.False(addIn.Run());
            Assert.Contains("Mail (Error): Source folder \"/Files/Nowhere\" does not exist", ReadLogs("ScheduledTasks"));
        }

        [Fact]
        public void OData_WithoutTheModuleGrantedIsRefused()
        {
            Norrovia.Core.Hosting.HostSettings.GrantModules();
            using var endpoint = ODataEndpoint();
            WriteODataJob(endpoint.Url);

            Assert.False(new ODataAddIn { Activity = "ToOData", Mode = "FullReplication" }.Run());
            Assert.Empty(endpoint.Requests);
            Assert.Contains("Mail (Error): No access to the Data Integration module.", ReadLogs("ScheduledTasks"));
        }

        private LocalServer ODataEndpoint()
        {
            return new LocalServer((method, path, body) => method == "GET" ? (200, "{\"value\":[{\"Id\":\"1\"},{\"Id\":\"9\"}]}") : (200, ""));
        }

        private void WriteODataJob(string odataUrl)
        {
            WriteFile(Jobs + "ToOData.xml", "<job><Name>ToOData</Name><Description>Products to the shop</Description>"
                + "<source type=\"Norrovia.DataIntegration.Providers.XmlProvider.XmlProvider\"><SourceFolder>/Files/Data</SourceFolder></source>"
                + "<destination type=\"Norrovia.DataIntegration.Providers.ODataProvider.ODataProvider\"><Url>" + odataUrl + "odata</Url><EntitySet>Products</EntitySet>"
                + "<KeyColumn>Id</KeyColumn><ModifiedColumn>Modified</ModifiedColumn><DeleteMissingRows>true</DeleteMissingRows></destination></job>");
            WriteFile("Files/Files/Data/products.xml", "<products><Product><Id>1</Id><Modified>2024-01-01</Modified></Product>"
                + "<Product><Id>2</Id><Modified>2024-09-01</Modified></Product></products>");
        }

        [Fact]
        public void OData_FullReplicationSendsAllRowsAndDeletesNothing()
        {
            using var endpoint = ODataEndpoint();
            WriteODataJob(endpoint.Url);
            var addIn = new ODataAddIn { Activity = "ToOData", Mode = "FullReplication" };

            Assert.Equal("ToOData|Products to the shop", addIn.GetOptions("Data integration activity")["ToOData"]);
            Assert.True(addIn.Run());
            Assert.Equal(new[] { "POST /odata/Products", "POST /odata/Products" }, endpoint.Requests.Select(r => r.Method + " " + r.Path));
        }

        [Fact]
        public void OData_DeleteModeKeepsTheJobsDeleteMissingRows()
        {
            using var endpoint = ODataEndpoint();
            WriteODataJob(endpoint.Url);

            Assert.True(new ODataAddIn { Activity = "ToOData", Mode = "Delete" }.Run());
            Assert.Equal("DELETE /odata/Products('9')", endpoint.Requests.Select(r => r.Method + " " + r.Path).Last());
        }

        [Fact]
        public void OData_DeltaReplicationSendsRowsChangedSinceTheLastGoodRun()
        {
            EnsureDatabase();
            using var endpoint = ODataEndpoint();
            WriteODataJob(endpoint.Url);
            string taskName = "odata-" + Guid.NewGuid().ToString("N");
            new Norrovia.Scheduling.Task { Name = taskName, Begin = DateTime.Now, End = DateTime.Now.AddDays(1), PreviousRuntime = new DateTime(2024, 6, 1), LastRunState = Norrovia.Scheduling.TaskLastRunState.Success }.Save();

            Assert.True(new ODataAddIn { ScheduledTaskName = taskName, Activity = "ToOData", Mode = "DeltaReplication" }.Run());
            Assert.Equal("{\"Id\":\"2\",\"Modified\":\"2024-09-01\"}", endpoint.Requests.Single().Body);
        }

        [Fact]
        public void OData_DeltaReplicationWithoutPreviousRunIsRefused()
        {
            EnsureDatabase();
            using var endpoint = ODataEndpoint();
            WriteODataJob(endpoint.Url);

            Assert.False(new ODataAddIn { ScheduledTaskName = "never-run-" + Guid.NewGuid().ToString("N"), Activity = "ToOData", Mode = "DeltaReplication" }.Run());
            Assert.Empty(endpoint.Requests);
            Assert.Contains("It looks like Full replication was never run.", ReadLogs("ScheduledTasks"));
        }
    }
}
