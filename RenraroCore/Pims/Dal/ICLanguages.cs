using System.Collections.Generic;

namespace Pims.Dal
{
    /// <summary>The data languages, by code (case-insensitive).</summary>
    public interface ICLanguages : IEnumerable<ICLanguage>
    {
        bool TryGetCLanguage(string code, out ICLanguage language);

        /// <summary>The language with this code (null when there is none).</summary>
        ICLanguage GetCLanguageFromMSCodeXP(string msCodeXP);
    }
}
