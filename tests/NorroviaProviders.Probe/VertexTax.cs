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
    /// The host's part for the Vertex address validator (the tax provider runs through examples/NorroviaRunner).
    /// "vertex CONFIG TRUSTEDID STATE ZIP" runs in an application domain whose configuration file is CONFIG (the WCF
    /// client endpoints of the Vertex services): an order's shipping address (in STATE/ZIP) is checked by the address validator.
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
            var order = CreateOrder(args[2], args[3]);
            var validator = new VertexAddressValidatorProvider { TrustedId = args[1], ValidatorId = 7, ValidateShippingAddress = true };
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
