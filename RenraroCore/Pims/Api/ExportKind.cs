using System;

namespace Pims.Api
{
    /// <summary>What an export writes: the data (a table), the assets (zipped binaries), or both.</summary>
    [Flags]
    public enum ExportKind
    {
        DataTable = 1,
        ZippedAssets = 2,
        All = DataTable | ZippedAssets,
        OnlyData = DataTable,
        OnlyAssets = ZippedAssets
    }
}
