using System;
using System.Collections.Generic;
using System.Linq;

namespace Pims.Api
{
    /// <summary>The features of a query result, also by name (case-insensitive).</summary>
    public class PColumns : List<Feature>
    {
        public Feature this[string name] => this.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
    }
}
