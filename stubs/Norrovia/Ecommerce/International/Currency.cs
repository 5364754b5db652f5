// Stand-in for the Norrovia host API: a currency.

namespace Norrovia.Ecommerce.International
{
    public class Currency
    {
        public string Code { get; set; }
    }
}
