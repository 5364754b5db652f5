// Stand-in for the Norrovia host API: an e-commerce language.

namespace Norrovia.Ecommerce.International
{
    public class Language
    {
        public string LanguageId { get; set; }

        public string Code2 { get; set; }

        public bool IsDefault { get; set; }
    }
}
