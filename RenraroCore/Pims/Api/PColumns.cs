using System;
using System.Collections.Generic;
using System.Linq;

namespace Pims.Api
{
    /// <summary>The features of a query result, also by name (case-insensitive).</summary>
    public class PColumns : List<Feature>
    {
        /// <summary>The languages the query asked values in.</summary>
        public List<string> CacheLanguagesWanted { get; } = new List<string>();

        public PColumnCultures Cultures => new PColumnCultures(CacheLanguagesWanted);

        public IEnumerable<Feature> Values => this;

        public Feature this[string name] => this.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
    }
}
