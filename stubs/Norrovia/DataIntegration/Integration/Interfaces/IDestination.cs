// Stand-in for the Norrovia host API: a data-integration provider that rows are written to.
using System.Collections.Generic;
using Norrovia.Logging;

namespace Norrovia.DataIntegration.Integration.Interfaces
{
    public interface IDestination
    {
        bool Write(IEnumerable<Dictionary<string, string>> rows, ILogger logger);
    }
}
