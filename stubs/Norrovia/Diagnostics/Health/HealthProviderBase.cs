// Stand-in for the Norrovia host API: base of the health providers the host's health page runs.
using System.Collections.Generic;

namespace Norrovia.Diagnostics.Health
{
    public abstract class HealthProviderBase
    {
        public abstract IEnumerable<Check> GetCheckList();

        public abstract Check RunCheck(int checkId);
    }
}
