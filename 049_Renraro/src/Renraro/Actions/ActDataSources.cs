using System;
using System.Collections.Generic;
using System.Data;

namespace Renraro.Actions
{
    /// <summary>The named tables an action run reads and writes (its variables).</summary>
    public class ActDataSources : Dictionary<string, DataTable>
    {
        public ActDataSources() : base(StringComparer.OrdinalIgnoreCase)
        {
        }
    }
}
