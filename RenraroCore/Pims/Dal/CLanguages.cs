using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Pims.Dal
{
    /// <summary>The data languages, by code (case-insensitive).</summary>
    public class CLanguages : ICLanguages
    {
        private readonly List<ICLanguage> languages;

        public CLanguages(IEnumerable<ICLanguage> languages)
        {
            this.languages = languages.ToList();
        }

        public bool TryGetCLanguage(string code, out ICLanguage language)
        {
            language = languages.FirstOrDefault(l => string.Equals(l.MSCodeXP, code, StringComparison.OrdinalIgnoreCase));
            return language != null;
        }

        public ICLanguage GetCLanguageFromMSCodeXP(string msCodeXP)
        {
            TryGetCLanguage(msCodeXP, out ICLanguage language);
            return language;
        }

        public IEnumerator<ICLanguage> GetEnumerator() => languages.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
