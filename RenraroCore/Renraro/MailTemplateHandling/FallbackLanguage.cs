using System;

namespace Renraro.MailTemplateHandling
{
    /// <summary>The language a built-in mail template is taken in when none exists in the asked one.</summary>
    public static class FallbackLanguage
    {
        public static string GetFallbackLanguage(string language)
        {
            return string.Equals(language, MailTemplateDefaults.SystemLanguage, StringComparison.OrdinalIgnoreCase)
                ? language
                : MailTemplateDefaults.SystemLanguage;
        }
    }
}
