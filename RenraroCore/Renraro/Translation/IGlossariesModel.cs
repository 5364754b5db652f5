using System.Collections.Generic;
using Pims.Dal.Translation;

namespace Renraro.Translation
{
    /// <summary>The glossaries of the translation service.</summary>
    public interface IGlossariesModel
    {
        IEnumerable<TranslationGlossary> Glossaries { get; }

        /// <summary>Names the glossaries kept more than once for one name and language pair; null when none is.</summary>
        string DuplicateMessage { get; }
    }
}
