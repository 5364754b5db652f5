namespace Pims.Api
{
    /// <summary>The limits an import or export is held to.</summary>
    public enum MaxKind
    {
        ExportNonEmptyCells,
        ExportUncompressedAssetSize,
        ExportCompressedBinarySize,
        NumberOfImportedValues,
        MaxImportFileSize,
        MaxImportAssetFileSize
    }
}
