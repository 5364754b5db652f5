// Stand-in for the Norrovia host API: an order or cart (only the members the add-ins use).
using System;
using System.Collections.Generic;
using Norrovia.Ecommerce.International;
using Norrovia.Ecommerce.Orders.AddressValidation;
using Norrovia.Ecommerce.Prices;

namespace Norrovia.Ecommerce.Orders
{
    public class Order
    {
        public Order()
        {
        }

        public Order(Currency currency, Country vatCountry, Language language)
        {
            Currency = currency;
            VatCountry = vatCountry;
            Language = language;
            CurrencyCode = currency?.Code;
        }

        public string Id { get; set; }

        public DateTime Date { get; set; } = DateTime.Now;

        public string CurrencyCode { get; set; }

        public Currency Currency { get; set; }

        public Country VatCountry { get; set; }

        public Language Language { get; set; }

        public bool Complete { get; set; }

        public bool IsCart { get; set; }

        public bool Calculate { get; set; } = true;

        public int CustomerAccessUserId { get; set; }

        public string CustomerAccessUserUserName { get; set; }

        public string CustomerNumber { get; set; }

        public string CustomerAddress { get; set; }

        public string CustomerAddress2 { get; set; }

        public string CustomerCity { get; set; }

        public string CustomerRegion { get; set; }

        public string CustomerZip { get; set; }

        public string CustomerCountryCode { get; set; }

        public string DeliveryAddress { get; set; }

        public string DeliveryAddress2 { get; set; }

        public string DeliveryCity { get; set; }

        public string DeliveryRegion { get; set; }

        public string DeliveryZip { get; set; }

        public string DeliveryCountryCode { get; set; }

        public OrderLineCollection OrderLines { get; } = new OrderLineCollection();

        public PriceInfo ShippingFee { get; set; } = new PriceInfo();

        public List<string> TaxProviderErrors { get; } = new List<string>();

        public string TaxTransactionNumber { get; set; }

        public List<AddressValidatorResult> AddressValidatorResults { get; } = new List<AddressValidatorResult>();
    }
}
