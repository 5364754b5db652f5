using Renraro.Model.ImporterCommon;

namespace Renraro.ImporterCommon
{
    /// <summary>Where an import uploads the binaries its cells name.</summary>
    public interface IBinaryDataDb
    {
        /// <summary>The container with binaries already uploaded in place of identical ones to import.</summary>
        BinaryCellStringContainer ExchangeBinaryDataWithTheOnesAlreadyInBinaryData(int sessionId, BinaryCellStringContainer binaryCellStrings, int commandTimeout);

        /// <summary>Uploads the binary and returns it as uploaded (with its new id).</summary>
        IBinaryData UploadToDatabase(IBinaryData binaryData, int commandTimeout);
    }
}
