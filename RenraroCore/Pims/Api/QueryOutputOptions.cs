using System.Collections.Generic;

namespace Pims.Api
{
    /// <summary>How a query result is to be shown: the features the user may only read.</summary>
    public class QueryOutputOptions
    {
        public List<string> ReadOnlyFeatures { get; } = new List<string>();
    }
}
