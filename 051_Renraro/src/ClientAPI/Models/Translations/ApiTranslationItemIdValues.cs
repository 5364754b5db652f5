using System;
using System.Collections.Generic;
using Pims.Api;

namespace Renraro.ClientAPI.Models.Translations
{
    /// <summary>A request to translate one language-dependent feature's values of items into another language.</summary>
    public class ApiTranslationItemIdValues
    {
        public int BaseFeatureId { get; set; }
        public int FeatureId { get; set; }
        public List<int> ItemIds { get; set; }
        public string SourceLanguage { get; set; }
        public string DestinationLanguage { get; set; }
        /// <summary>The sections whose items are translated.</summary>
        public List<Repository> Repository { get; set; }

        public void ValidateRequest()
        {
            if (ItemIds == null || ItemIds.Count == 0)
                throw new ArgumentException("ItemIds cannot be null or empty.");
            if (string.IsNullOrWhiteSpace(SourceLanguage))
                throw new ArgumentException("SourceLanguage cannot be null or empty.");
            if (string.IsNullOrWhiteSpace(DestinationLanguage))
                throw new ArgumentException("DestinationLanguage cannot be null or empty.");
        }
    }
}
