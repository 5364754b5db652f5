// Stand-in for the Norrovia host API (namespace flavour, see ../README.md): Norrovia.Ecommerce.Services.Languages.

namespace Norrovia.Ecommerce.Services
{
    public static class Languages
    {
        public static string GetDefaultLanguageId() => global::Norrovia.Ecommerce.International.LanguageService.Current.GetDefaultLanguageId();
    }
}
