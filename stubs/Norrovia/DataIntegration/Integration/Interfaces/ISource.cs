// Stand-in for the Norrovia host API: a data-integration provider that rows are read from.
using System.Collections.Generic;

namespace Norrovia.DataIntegration.Integration.Interfaces
{
    public interface ISource
    {
        IEnumerable<Dictionary<string, string>> ReadRows();
    }
}
