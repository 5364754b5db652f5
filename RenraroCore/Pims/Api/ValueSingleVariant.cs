using System;
using System.Collections;
using System.Collections.Generic;

namespace Pims.Api
{
    /// <summary>One value per language.</summary>
    public class ValueSingleVariant : ValueBase, IEnumerable<KeyValuePair<string, ValueSingle>>
    {
        private readonly Dictionary<string, ValueSingle> values = new Dictionary<string, ValueSingle>(StringComparer.OrdinalIgnoreCase);

        public ValueSingleVariant(IFeature feature) : base(feature)
        {
        }

        /// <summary>Sets the language's text and returns its value.</summary>
        public ValueSingle Set(string language, string text)
        {
            return values[language] = new ValueSingle(Feature) { Default = text };
        }

        /// <summary>Removes the language's value; false when it had none.</summary>
        public bool Remove(string language) => values.Remove(language ?? "");

        public int Count => values.Count;

        public IEnumerable<ValueSingle> Values => values.Values;

        public IEnumerable<string> Languages => values.Keys;

        /// <summary>Puts a value read from the store as the language's value.</summary>
        public void Put(string language, ValueSingle value)
        {
            values[language] = value;
        }

        public ValueSingle Get(string language) => values.TryGetValue(language ?? "", out ValueSingle v) ? v : null;

        public override IEnumerable<ValueSingle> GetSingles(string language) => Get(language) is ValueSingle single ? new[] { single } : Array.Empty<ValueSingle>();

        public override IEnumerable<ValueSingle> GetSinglesLanguageInvariant() => Array.Empty<ValueSingle>();

        public override string GetString(string language) => Get(language)?.GetString(language);

        public IEnumerator<KeyValuePair<string, ValueSingle>> GetEnumerator() => values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
