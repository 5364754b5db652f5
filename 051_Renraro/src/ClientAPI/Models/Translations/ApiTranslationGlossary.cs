using System;
using System.Collections.Generic;
using Pims.Dal.Translation;

namespace Renraro.ClientAPI.Models.Translations
{
    /// <summary>A glossary of the translation service: fixed translations of terms.</summary>
    public class ApiTranslationGlossary
    {
        public Guid? Id { get; set; }
        public string Name { get; set; }
        public string SourceLanguage { get; set; }
        public string TargetLanguage { get; set; }
        public int EntryCount { get; set; }
        public Dictionary<string, string> Entries { get; set; }

        public ApiTranslationGlossary()
        {
        }

        public ApiTranslationGlossary(TranslationGlossary glossary)
        {
            Id = glossary.Id;
            Name = glossary.Name;
            SourceLanguage = glossary.SourceLanguage;
            TargetLanguage = glossary.TargetLanguage;
            EntryCount = glossary.EntryCount;
            Entries = glossary.Entries;
        }

        public TranslationGlossary ToModel()
        {
            return new TranslationGlossary
            {
                Id = Id,
                Name = Name,
                SourceLanguage = SourceLanguage,
                TargetLanguage = TargetLanguage,
                EntryCount = EntryCount,
                Entries = Entries ?? new Dictionary<string, string>()
            };
        }
    }
}
