// Stand-in for the EPiServer CMS 5 host API: translations by key; keys the host has not been given fall back to the caller's text.
using System.Collections.Generic;

namespace EPiServer.Core
{
    public class LanguageManager
    {
        private static readonly LanguageManager _instance = new LanguageManager();
        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get { return _instance; }
        }

        public void Add(string language, string key, string text)
        {
            _texts[language + "|" + key] = text;
        }

        public string TranslateFallback(string key, string fallback)
        {
            return TranslateFallback(key, fallback, System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
        }

        public string TranslateFallback(string key, string fallback, string language)
        {
            string text;
            return _texts.TryGetValue(language + "|" + key, out text) ? text : fallback;
        }
    }
}
