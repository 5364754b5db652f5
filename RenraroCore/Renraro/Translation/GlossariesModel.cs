using System.Collections.Generic;
using Pims.Dal.Translation;

namespace Renraro.Translation
{
    public class GlossariesModel : IGlossariesModel
    {
        public IEnumerable<TranslationGlossary> Glossaries { get; set; }
        public string DuplicateMessage { get; set; }
    }
}
