// Stand-in for the Norrovia host API: a country.

namespace Norrovia.Ecommerce.International
{
    public class Country
    {
        public string Code2 { get; set; }
    }
}
