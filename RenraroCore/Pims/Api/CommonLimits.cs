using System;

namespace Pims.Api
{
    /// <summary>The limits of imports and exports, per repository.</summary>
    public static class CommonLimits
    {
        public static long GetMax(Repository repository, MaxKind maxKind)
        {
            switch (maxKind)
            {
                case MaxKind.ExportNonEmptyCells:
                    return repository == Repository.SupplierItems ? 1_000_000 : 5_000_000;
                case MaxKind.ExportUncompressedAssetSize:
                    return 100L * 1024 * 1024;
                case MaxKind.NumberOfImportedValues:
                    return 10_000_000;
                case MaxKind.ExportCompressedBinarySize:
                    return 2L * 1024 * 1024 * 1024;
                case MaxKind.MaxImportFileSize:
                    return 2L * 1024 * 1024 * 1024;
                case MaxKind.MaxImportAssetFileSize:
                    return 100L * 1024 * 1024;
                default:
                    throw new ArgumentOutOfRangeException(nameof(maxKind), maxKind, null);
            }
        }
    }
}
