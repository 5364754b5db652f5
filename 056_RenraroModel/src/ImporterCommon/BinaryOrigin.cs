/*
 * Sources of an imported binary; aliases share values, and a member following an alias counts on
 * from it, so InOriginalBinaryVariantIndex is 4 + 1 = 5.
 */
namespace Renraro.Model.ImporterCommon
{
    public enum BinaryOrigin { None, Import, Binaries, BinaryDataPreviousSessions, BinaryDataUploadedTo, BinaryDataToImport = Import, InRenraro = Binaries, UploadedBinary = BinaryDataUploadedTo, InOriginalBinaryVariantIndex, UriLocation, FilePath, Idx }
}
