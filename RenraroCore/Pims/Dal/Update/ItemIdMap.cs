using System.Collections.Generic;
using System.Linq;

namespace Pims.Dal.Update
{
    /// <summary>After a save: the stored id of each new row, by its temporary (negative) id.</summary>
    public class ItemIdMap : Dictionary<int, int>
    {
        /// <summary>The stored id of the first new row (the one with the highest temporary id, -1 first).</summary>
        public int GetFirstResolvedId() => this.OrderByDescending(kv => kv.Key).First().Value;
    }
}
