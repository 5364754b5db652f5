using Renraro.ClientAPI.Models.Translations;
using Renraro.Model;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Translation
{
    /// <summary>
    /// List of direct glossaries in DeepL repository
    /// </summary>
    public class ApiTranslationGlossaries
    {
        /// <summary>
        /// List of glossaries in DeepL repository
        /// </summary>
        public List<ApiTranslationGlossary> Translations { get; set; }

        /// <summary>
        /// Message containing duplicate glossaries created and used in DeepL service
        /// </summary>
        public string DuplicateMessage { get; set; }

        /// <summary>
        /// Generates Translation Glossaries from model
        /// </summary>
        /// <param name="glossaries"></param>
        public ApiTranslationGlossaries(IGlossariesModel glossaries)
        {
            // Each model glossary becomes its own DTO in the same order; a null Glossaries
            // collection throws here.
            this.Translations = glossaries.Glossaries.Select(g => new ApiTranslationGlossary(g)).ToList();
            // Copied as given, so it may be null when the model reports no duplicates.
            DuplicateMessage = glossaries.DuplicateMessage;
        }
    }
}
