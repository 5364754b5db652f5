using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Pims.Api
{
    /// <summary>Several values, in order.</summary>
    public class ValueMultiple : ValueBase, IEnumerable<ValueSingle>
    {
        private readonly List<ValueSingle> values = new List<ValueSingle>();

        public ValueMultiple(IFeature feature) : base(feature)
        {
        }

        public void Add(ValueSingle value) => values.Add(value);

        /// <summary>Adds an empty value and returns it.</summary>
        public ValueSingle AddNew()
        {
            var value = new ValueSingle(Feature);
            values.Add(value);
            return value;
        }

        public void Clear() => values.Clear();

        public override IEnumerable<ValueSingle> GetSingles(string language) => values;

        public override IEnumerable<ValueSingle> GetSinglesLanguageInvariant() => values;

        public override string GetString(string language) => string.Join(", ", values.Select(v => v.GetString(language)));

        public IEnumerator<ValueSingle> GetEnumerator() => values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
