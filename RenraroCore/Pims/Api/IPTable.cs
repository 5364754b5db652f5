using System.Collections.Generic;

namespace Pims.Api
{
    /// <summary>The result of a query: selected features (columns) and items (rows).</summary>
    public interface IPTable
    {
        List<PRow> Rows { get; }

        PColumns Columns { get; }
    }
}
