using System.Collections.Generic;

namespace Pims.Api
{
    /// <summary>The result of a query: selected features (columns) and items (rows).</summary>
    public interface IPTable
    {
        PRows Rows { get; }

        PColumns Columns { get; }

        /// <summary>The base features of the items (the query's From).</summary>
        List<Feature> BaseFeatures { get; }

        Queries.PXmlQuery LastQuery { get; }

        PTableContext InContextOf { get; }

        QueryOutputOptions QueryOutputOptions { get; }

        Repository Repository { get; }
    }
}
