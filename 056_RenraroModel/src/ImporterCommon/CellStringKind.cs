/*
 * Kinds of cell string; FilePathOrUrl and FilePathInZipFile are aliases.
 */
namespace Renraro.Model.ImporterCommon
{
    public enum CellStringKind
    {
        Uri,
        Path,
        FileName,
        FilePathOrUrl = Uri,
        FilePathInZipFile = FileName,
        /// <summary>
        /// Counts on from FileName (2), so Base64Data is 3.
        /// </summary>
        Base64Data
    }
}
