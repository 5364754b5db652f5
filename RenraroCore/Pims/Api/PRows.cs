using System.Collections.Generic;

namespace Pims.Api
{
    /// <summary>The rows of a query result, in order.</summary>
    public class PRows : List<PRow>
    {
    }
}
