/*
 * Describes one binary to export: its Guid, its original name and extension, the feature it
 * belongs to, and the export name derived from them.
 */
using System;

namespace Renraro.ExporterSupplierItems
{
    public class FileInformation
    {
        public readonly Guid Guid;
        public readonly string OriginalFileName;
        public readonly string OriginalFileExtension;
        public readonly string FeatureName;
        /// <summary>
        /// Stays null until MakeFileNameValid runs. PostFixNewFileNameWithNumber builds on the
        /// cleaned value, so MakeFileNameValid must be called first.
        /// </summary>
        public string NewFullFileName { get; private set; }

        public FileInformation(Guid guid, string originalFileName, string originalFileExtension, string featureName)
        {
            OriginalFileName = originalFileName;
            OriginalFileExtension = originalFileExtension;
            Guid = guid;
            FeatureName = featureName;
        }

        public void MakeFileNameValid()
        {
            NewFullFileName = FileHelper.ConvertToValidFullFileName(OriginalFileName, OriginalFileExtension);
        }

        public void PostFixNewFileNameWithNumber(int no)
        {
            NewFullFileName = FileHelper.PostFixFileNameWithNumber(NewFullFileName, no);
        }

        public override string ToString()
        {
            return OriginalFileName + "." + OriginalFileExtension + " on product with key ";
        }
    }
}
