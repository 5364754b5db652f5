using System;
using System.Collections.Generic;

namespace Pims.Dal.Translation
{
    /// <summary>
    /// A glossary of the translation service: fixed translations of terms from one language to
    /// another.
    /// </summary>
    public class TranslationGlossary
    {
        public Guid? Id { get; set; }
        public string Name { get; set; }
        public string SourceLanguage { get; set; }
        public string TargetLanguage { get; set; }
        public int EntryCount { get; set; }
        /// <summary>Source term to target term (empty when only the glossary list was read).</summary>
        public Dictionary<string, string> Entries { get; set; } = new Dictionary<string, string>();
    }
}
