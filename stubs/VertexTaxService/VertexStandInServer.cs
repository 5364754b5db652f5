// Stand-in for the Vertex O-Series 7.0 tax web services on http://127.0.0.1:<port>/vertex-ws/services/:
// CalculateTax70 answers a QuotationRequest or InvoiceRequest with the sales tax of each line item
// (ExtendedPrice less its DiscountAmount, times the rate of the destination state in its rate table) and
// records committed invoices; LookupTaxAreas70 answers a TaxAreaRequest with the address of its address list
// that has the same postal code, or a FAULT cleansing message. A wrong TrustedId gets a SOAP fault.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace VertexTaxService
{
    public sealed class VertexStandInServer : IAsyncDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Vertex = "urn:vertexinc:o-series:tps:7:0";

        private readonly string trustedId;
        private readonly IDictionary<string, decimal> ratesByState;
        private readonly IList<TaxArea> addresses;
        private WebApplication app;

        public VertexStandInServer(string trustedId, IDictionary<string, decimal> ratesByState, IEnumerable<TaxArea> addresses)
        {
            this.trustedId = trustedId;
            this.ratesByState = new Dictionary<string, decimal>(ratesByState, StringComparer.OrdinalIgnoreCase);
            this.addresses = addresses.ToList();
        }

        public string BaseUrl { get; private set; }

        /// <summary>Committed invoices: transaction id and total tax.</summary>
        public ConcurrentDictionary<string, decimal> Invoices { get; } = new ConcurrentDictionary<string, decimal>();

        public async Task StartAsync()
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Loopback, 0));
            app = builder.Build();
            app.MapPost("/vertex-ws/services/CalculateTax70", context => Answer(context, CalculateTax));
            app.MapPost("/vertex-ws/services/LookupTaxAreas70", context => Answer(context, LookupTaxAreas));
            await app.StartAsync();
            BaseUrl = "http://127.0.0.1:" + new Uri(app.Urls.First()).Port + "/vertex-ws/services/";
        }

        public async ValueTask DisposeAsync()
        {
            if (app != null)
            {
                await app.DisposeAsync();
            }
        }

        private async Task Answer(HttpContext context, Func<XElement, XElement> handle)
        {
            var request = XDocument.Load(context.Request.Body.CanSeek ? context.Request.Body : await Buffer(context.Request));
            var envelope = request.Root.Element(Soap + "Body").Element(Vertex + "VertexEnvelope");
            XElement body;
            if (envelope?.Element(Vertex + "Login")?.Element(Vertex + "TrustedId")?.Value != trustedId)
            {
                context.Response.StatusCode = 500;
                body = new XElement(Soap + "Fault", new XElement("faultcode", "soapenv:Client"), new XElement("faultstring", "The Trusted ID could not be validated against the database."));
            }
            else
            {
                body = new XElement(Vertex + "VertexEnvelope", new XElement(Vertex + "Login", new XElement(Vertex + "TrustedId", trustedId)), handle(envelope));
            }

            context.Response.ContentType = "text/xml; charset=utf-8";
            await context.Response.WriteAsync(new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soapenv", Soap), new XElement(Soap + "Body", body))).ToString(SaveOptions.DisableFormatting));
        }

        private static async Task<System.IO.Stream> Buffer(HttpRequest request)
        {
            var buffer = new System.IO.MemoryStream();
            await request.Body.CopyToAsync(buffer);
            buffer.Position = 0;
            return buffer;
        }

        private XElement CalculateTax(XElement envelope)
        {
            var request = envelope.Element(Vertex + "QuotationRequest") ?? envelope.Element(Vertex + "InvoiceRequest");
            bool invoice = request.Name.LocalName == "InvoiceRequest";
            var lines = new List<XElement>();
            decimal subTotal = 0, totalTax = 0;
            foreach (var item in request.Elements(Vertex + "LineItem"))
            {
                var destination = item.Element(Vertex + "Customer")?.Element(Vertex + "Destination") ?? request.Element(Vertex + "Customer")?.Element(Vertex + "Destination");
                string state = destination?.Element(Vertex + "MainDivision")?.Value ?? string.Empty;
                decimal taxable = Decimal(item, "ExtendedPrice") - Decimal(item.Element(Vertex + "Discount"), "DiscountAmount");
                ratesByState.TryGetValue(state, out var rate);
                decimal tax = Math.Round(taxable * rate, 2, MidpointRounding.AwayFromZero);
                subTotal += taxable;
                totalTax += tax;
                var line = new XElement(Vertex + "LineItem", new XAttribute("lineItemId", (string)item.Attribute("lineItemId") ?? string.Empty));
                if (item.Attribute("lineItemNumber") != null)
                {
                    line.Add(new XAttribute("lineItemNumber", (string)item.Attribute("lineItemNumber")));
                }

                line.Add(item.Element(Vertex + "Product"), item.Element(Vertex + "Quantity"), new XElement(Vertex + "ExtendedPrice", Text(taxable)));
                if (rate > 0)
                {
                    line.Add(new XElement(Vertex + "Taxes",
                        new XElement(Vertex + "Jurisdiction", state),
                        new XElement(Vertex + "CalculatedTax", Text(tax)),
                        new XElement(Vertex + "EffectiveRate", Text(rate)),
                        new XElement(Vertex + "Taxable", Text(taxable)),
                        new XElement(Vertex + "Imposition", state + " Sales and Use Tax"),
                        new XElement(Vertex + "TaxRuleId", RuleId(state))));
                }

                line.Add(new XElement(Vertex + "TotalTax", Text(tax)));
                lines.Add(line);
            }

            var response = new XElement(Vertex + (invoice ? "InvoiceResponse" : "QuotationResponse"));
            foreach (var attribute in new[] { "documentNumber", "documentDate", "transactionId" })
            {
                if (request.Attribute(attribute) != null)
                {
                    response.Add(new XAttribute(attribute, (string)request.Attribute(attribute)));
                }
            }

            response.Add(new XElement(Vertex + "SubTotal", Text(subTotal)), new XElement(Vertex + "Total", Text(subTotal + totalTax)), new XElement(Vertex + "TotalTax", Text(totalTax)), lines);
            if (invoice)
            {
                Invoices[(string)request.Attribute("transactionId") ?? string.Empty] = totalTax;
            }

            return response;
        }

        private XElement LookupTaxAreas(XElement envelope)
        {
            var address = envelope.Element(Vertex + "TaxAreaRequest").Element(Vertex + "TaxAreaLookup").Element(Vertex + "PostalAddress");
            string postalCode = address?.Element(Vertex + "PostalCode")?.Value;
            var match = addresses.FirstOrDefault(area => area.PostalCode == postalCode);
            var result = new XElement(Vertex + "TaxAreaResult");
            if (match == null)
            {
                result.Add(new XElement(Vertex + "AddressCleansingResultMessage", new XAttribute("type", "FAULT"), new XAttribute("code", "9200"), "The postal code " + postalCode + " was not found."));
            }
            else
            {
                result.Add(new XAttribute("taxAreaId", match.TaxAreaId), new XElement(Vertex + "PostalAddress",
                    new XElement(Vertex + "StreetAddress1", match.StreetAddress1),
                    new XElement(Vertex + "City", match.City),
                    new XElement(Vertex + "MainDivision", match.State),
                    new XElement(Vertex + "PostalCode", match.PostalCode),
                    new XElement(Vertex + "Country", match.Country)));
            }

            return new XElement(Vertex + "TaxAreaResponse", result);
        }

        private static decimal Decimal(XElement parent, string name)
        {
            var value = parent?.Element(Vertex + name)?.Value;
            return value == null ? 0 : decimal.Parse(value, CultureInfo.InvariantCulture);
        }

        private static string Text(decimal value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        private static string RuleId(string state)
        {
            return (Math.Abs(StringComparer.OrdinalIgnoreCase.GetHashCode(state)) % 90000 + 10000).ToString(CultureInfo.InvariantCulture);
        }
    }
}
