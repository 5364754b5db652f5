// Stand-in for the Norrovia host API: the shopper's context: cart, currency, country and language (set by the host).
using Norrovia.Ecommerce.International;
using Norrovia.Ecommerce.Orders;

namespace Norrovia.Ecommerce.Common
{
    public static class Context
    {
        public static Order Cart { get; set; }

        public static Currency Currency { get; set; } = Application.DefaultCurrency;

        public static Country Country { get; set; } = new Country { Code2 = "US" };

        public static Language Language { get; set; }
    }
}
