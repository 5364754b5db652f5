using System;
using System.Collections.Generic;

namespace Pims.Api
{
    /// <summary>Several values per language.</summary>
    public class ValueMultiVariant : ValueBase
    {
        private readonly Dictionary<string, ValueMultiple> values = new Dictionary<string, ValueMultiple>(StringComparer.OrdinalIgnoreCase);

        public ValueMultiVariant(IFeature feature) : base(feature)
        {
        }

        public IEnumerable<ValueMultiple> Values => values.Values;

        public IEnumerable<string> Languages => values.Keys;

        public int Count => values.Count;

        /// <summary>Removes the language's values; false when it had none.</summary>
        public bool Remove(string language) => values.Remove(language ?? "");

        public ValueMultiple GetOrCreateValueMultiple(string language) => Get(language ?? "", true);

        public ValueMultiple Get(string language, bool create = false)
        {
            if (!values.TryGetValue(language, out ValueMultiple multiple) && create)
                values[language] = multiple = new ValueMultiple(Feature);
            return multiple;
        }

        public override IEnumerable<ValueSingle> GetSingles(string language) => (IEnumerable<ValueSingle>)Get(language ?? "") ?? Array.Empty<ValueSingle>();

        public override IEnumerable<ValueSingle> GetSinglesLanguageInvariant() => Array.Empty<ValueSingle>();

        public override string GetString(string language) => Get(language)?.GetString(language);
    }
}
