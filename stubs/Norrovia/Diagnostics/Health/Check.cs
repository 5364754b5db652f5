// Stand-in for the Norrovia host API: one health check and its result.
using System.Collections.Generic;

namespace Norrovia.Diagnostics.Health
{
    public class Check
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string CheckWhatWasRun { get; set; }

        public int Count { get; set; }

        public CheckState State { get; set; }

        public IEnumerable<CheckDetail> CheckDetails { get; set; }
    }
}
