using System.IO;

namespace Pims.Api.ImportExportLogger
{
    /// <summary>
    /// The base of the import and export loggers; the tool uses its folder for report files.
    /// Kept here: the core declares Pims.Api.ImportExportLogger as a class, which cannot hold
    /// this namespace in the same assembly.
    /// </summary>
    public abstract class ImportExportDbLoggerBase
    {
        /// <summary>The Renraro folder under the user's temporary folder (created by the caller).</summary>
        public static DirectoryInfo GetRenraroStandardTmpDirectory()
        {
            return new DirectoryInfo(Path.Combine(Path.GetTempPath(), "Renraro"));
        }
    }
}
