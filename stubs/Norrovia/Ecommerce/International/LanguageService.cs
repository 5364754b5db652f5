// Stand-in for the Norrovia host API: e-commerce languages; the stand-in host has one default language, LANG1.

namespace Norrovia.Ecommerce.International
{
    public class LanguageService
    {
        public string DefaultLanguageId { get; set; } = "LANG1";

        public string GetDefaultLanguageId()
        {
            return DefaultLanguageId;
        }
    
        public Language GetLanguage(string languageId)
        {
            if (string.IsNullOrEmpty(languageId))
            {
                return null;
            }

            return new Language { LanguageId = languageId, Code2 = LanguageCodes.TryGetValue(languageId, out var code) ? code : "en", IsDefault = languageId == DefaultLanguageId };
        }

        /// <summary>Two-letter code per language id; the default language is English.</summary>
        public System.Collections.Generic.Dictionary<string, string> LanguageCodes { get; } = new System.Collections.Generic.Dictionary<string, string> { { "LANG1", "en" } };

        /// <summary>The host's instance (Services.Languages).</summary>
        public static LanguageService Current => Norrovia.Ecommerce.Services.Languages;
}
}
