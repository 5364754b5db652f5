using System;
using System.Linq;
using Norrovia.Ecommerce.Orders;
using Norrovia.Ecommerce.Orders.AddressValidation;
using Norrovia.Ecommerce.Prices;
using Norrovia.Ecommerce.Products;
using Norrovia.Ecommerce.TaxProviders.VertexTaxProvider;

namespace NorroviaProviders.Probe
{
    /// <summary>
    /// The host's part for the Vertex providers. "vertex CONFIG JOB TRUSTEDID STATE ZIP" runs JOB in an application
    /// domain whose configuration file is CONFIG (the WCF client endpoints of the Vertex services):
    /// quote   a cart of two products and shipping to STATE/ZIP gets its tax lines;
    /// commit  the same order, completed, has its taxes committed as an invoice;
    /// validate the order's shipping address (in STATE/ZIP) is checked by the address validator.
    /// </summary>
    public static class VertexTax
    {
        public static int Run(string[] args)
        {
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = args[1] };
            var domain = AppDomain.CreateDomain("vertex", null, setup);
            return domain.ExecuteAssembly(typeof(VertexTax).Assembly.Location, new[] { "vertexjob" }.Concat(args.Skip(2)).ToArray());
        }

        public static int Job(string[] args)
        {
            string job = args[1];
            var order = CreateOrder(args[3], args[4]);
            if (job == "validate")
            {
                var validator = new VertexAddressValidatorProvider { TrustedId = args[2], ValidatorId = 7, ValidateShippingAddress = true };
                validator.Validate(order);
                foreach (var result in order.AddressValidatorResults)
                {
                    Console.WriteLine("RESULT " + result.AddressType + " error=" + result.IsError + " " + result.ErrorMessage);
                    foreach (var field in result.AddressFields)
                    {
                        Console.WriteLine("FIELD " + field.FieldType + " " + field.OriginalValue + " -> " + field.ValidatedValue);
                    }
                }

                Console.WriteLine("RESULTS " + order.AddressValidatorResults.Count);
                return 0;
            }

            var provider = new VertexTaxProvider
            {
                Name = "Vertex",
                TrustedId = args[2],
                CompanyCode = "NORROVIA",
                StreetAddress = "2301 Renaissance Blvd",
                City = "King of Prussia",
                Region = "PA",
                PostalCode = "19406",
                EnableCommit = true
            };
            if (job == "quote")
            {
                provider.AddTaxOrderLinesToOrder(order);
                foreach (var line in order.OrderLines.Where(line => line.HasType(OrderLineType.Tax)))
                {
                    Console.WriteLine("TAXLINE " + line.ParentLineId + " " + line.ProductName + " " + line.UnitPrice.PriceWithoutVAT.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            else
            {
                order.Complete = true;
                provider.CommitTaxes(order);
                Console.WriteLine("TRANSACTION " + order.TaxTransactionNumber);
                Console.WriteLine("DEBUG " + string.Join(" | ", OrderDebuggingInfo.Entries.Select(entry => entry.Item2)));
            }

            Console.WriteLine("ERRORS " + string.Join(" | ", order.TaxProviderErrors));
            return 0;
        }

        private static Order CreateOrder(string state, string zip)
        {
            var order = new Order { Id = "ORDER" + zip, CurrencyCode = "USD", DeliveryAddress = "100 Main St", DeliveryCity = "Pittsburgh", DeliveryRegion = state, DeliveryZip = zip, DeliveryCountryCode = "USA", ShippingFee = new PriceInfo(10, 10) };
            AddLine(order, "L1", new Product { Id = "PROD1", Name = "Shirt", DefaultPrice = 20 }, 2);
            AddLine(order, "L2", new Product { Id = "PROD2", Name = "Socks", DefaultPrice = 5 }, 1);
            return order;
        }

        private static void AddLine(Order order, string id, Product product, double quantity)
        {
            order.OrderLines.Add(new OrderLine(order) { Id = id, Product = product, ProductId = product.Id, ProductName = product.Name, Quantity = quantity, OrderLineType = OrderLineType.Product, UnitPrice = new PriceInfo(product.DefaultPrice, product.DefaultPrice) });
        }
    }
}
