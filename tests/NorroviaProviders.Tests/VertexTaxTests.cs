using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Desktop.Tests;
using VertexTaxService;
using Xunit;

namespace NorroviaProviders.Tests
{
    public class VertexTaxTests : IAsyncLifetime
    {
        private readonly string configFile = Path.Combine(Path.GetTempPath(), "norrovia-vertex-" + Guid.NewGuid().ToString("N") + ".config");
        private VertexStandInServer server;

        public async Task InitializeAsync()
        {
            server = new VertexStandInServer("TRUST1", new Dictionary<string, decimal> { ["PA"] = 0.06m }, new[]
            {
                new TaxArea { TaxAreaId = "390030000", StreetAddress1 = "100 Main Street", City = "Pittsburgh", State = "PA", PostalCode = "15213" }
            });
            await server.StartAsync();
            File.WriteAllText(configFile,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><system.serviceModel><client>" +
                "<endpoint address=\"" + server.BaseUrl + "CalculateTax70\" binding=\"basicHttpBinding\" contract=\"Vertex.CalculateTaxWS70\" name=\"CalculateTax70\" />" +
                "<endpoint address=\"" + server.BaseUrl + "LookupTaxAreas70\" binding=\"basicHttpBinding\" contract=\"Vertex.LookupTaxAreasWS70\" name=\"LookupTaxAreas70\" />" +
                "</client></system.serviceModel></configuration>");
        }

        public async Task DisposeAsync()
        {
            File.Delete(configFile);
            await server.DisposeAsync();
        }

        private string Validate(string postalCode)
        {
            var result = MonoProbe.Run("NorroviaProviders.Probe", new Dictionary<string, string> { ["NORROVIA_ROOT"] = Path.GetTempPath() }, "vertex", configFile, "TRUST1", "PA", postalCode);
            Assert.True(result.ExitCode == 0, result.Output);
            return result.Output;
        }

        private (int ExitCode, string Output) RunTaxProvider(string trustedId)
        {
            return Runner.Provider(true, new Dictionary<string, string> { ["NORROVIA_ROOT"] = Path.GetTempPath(), ["NORROVIA_CONFIG"] = configFile },
                "VertexTaxProvider", Runner.Example("order.json"), "TrustedId=" + trustedId, "Enable Commit=True");
        }

        [Fact]
        public void Runner_quotes_a_tax_line_per_taxed_line_including_shipping_and_commits_the_invoice()
        {
            var result = RunTaxProvider("TRUST1");

            Assert.True(result.ExitCode == 0, result.Output);
            Assert.Equal("Tax L1 PA Sales and Use Tax 2.4\nTax L2 PA Sales and Use Tax 0.3\nTax SHIPPING PA Sales and Use Tax 0.6\nTransaction TR1\n", result.Output);
            Assert.Equal(3.3m, server.Invoices["TR1"]);
        }

        [Fact]
        public void Wrong_trusted_id_becomes_an_order_error_and_no_tax_line()
        {
            var result = RunTaxProvider("WRONG");

            Assert.DoesNotContain("Tax L", result.Output);
            Assert.Contains("Tax error The Trusted ID could not be validated", result.Output);
            Assert.Empty(server.Invoices);
        }

        [Fact]
        public void Address_validation_reports_the_corrected_fields()
        {
            string output = Validate("15213");

            Assert.Contains("RESULT ShippingAddress error=False", output);
            Assert.Contains("FIELD Address1 100 Main St -> 100 Main Street", output);
            Assert.DoesNotContain("FIELD City", output);
        }

        [Fact]
        public void Address_validation_reports_the_services_fault_for_an_unknown_postal_code()
        {
            string output = Validate("99999");

            Assert.Contains("RESULT ShippingAddress error=True Validation failed with following errors - 9200:The postal code 99999 was not found.;", output);
        }
    }
}
