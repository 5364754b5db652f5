/*
 * Distinguishes files inside a zip from files that are to be uploaded.
 */
namespace Renraro.ImporterCommon
{
    public enum ZipFileKind
    {
        InZipFile,
        ToUpload
    }
}
