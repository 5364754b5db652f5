/*
 * Run modes for the importer; several names alias the first three modes.
 */
namespace Renraro.Model.ImporterStandardItems
{
    public enum OperatingMode
    {
        Normal,
        QuickValidate,
        FullValidate,
        ValidateOnly,
        // The names the common importer code uses.
        ImportData = Normal,
        QuickValidation = QuickValidate,
        FullValidation = FullValidate,
        InitialImportFullValidation,
        /// <summary>
        /// Equals Normal (0), as ImportData also does.
        /// </summary>
        UploadAndCreateXmlInDb = Normal
    }
}
