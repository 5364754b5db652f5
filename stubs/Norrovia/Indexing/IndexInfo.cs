// Stand-in for the Norrovia host API: an index definition and its builds (by name).
using System.Collections.Generic;

namespace Norrovia.Indexing
{
    public class IndexInfo
    {
        public string Repository { get; set; }

        public string Name { get; set; }

        public Dictionary<string, string> Builds { get; } = new Dictionary<string, string>();
    }
}
