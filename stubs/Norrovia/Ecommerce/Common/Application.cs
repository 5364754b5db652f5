// Stand-in for the Norrovia host API: e-commerce application settings (the stand-in shop sells in USD).
using Norrovia.Ecommerce.International;

namespace Norrovia.Ecommerce.Common
{
    public static class Application
    {
        public static Currency DefaultCurrency { get; set; } = new Currency { Code = "USD" };
    }
}
