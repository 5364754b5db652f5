using Renraro.Model;
using Renraro.Model.Binaries;
using Renraro.Model.ImporterCommon;
using Renraro.Utils;
using Pims.Api.Queries;
using Pims.Dal;
using System;
using System.Data;
using System.IO;

namespace Renraro.ImporterCommon {

  public static class BinaryUtil {

    /// <summary>
    /// Uploads the file to Renraro. OBS!!! OBS!!! If stream is a zip
    /// archive, it's uploaded as a stream. It is not unzipped!
    /// </summary>
    public static void UploadFileToRenraro(IBinaries binaries, Guid id, string fileName,
      Stream fileStream, BinaryDataType binaryDataType, IDbTransaction trans = null) {

      // The extension is stored without its leading dot, e.g. "photo.jpg" becomes "jpg"; a name
      // without an extension gives an empty string.
      BinaryInfo binaryInfo = new BinaryInfo(fileName) {
        FileExtension = Path.GetExtension(fileName).TrimStart('.'),
        ModifiedDate = DateTime.Now
      };

      IBinaryProcessingStatus  status = binaries.SaveBinaryData(id, BinaryVariantState.Original, fileStream, binaryDataType, binaryInfo, trans: trans);
      // A failed save is reported through the returned status rather than an exception, so it is
      // turned into one here to stop the import.
      if (status.CurrentState == ProgressUpdateState.Failed) {
        throw new RenraroImportImageUploadFailed("Error uploading Binary Data to Renraro. " +
          "Error returned was " + status.Error + ".");
      }
      return;
    }

    /// <summary>
    /// Uploads the file to Renraro. OBS!!! OBS!!! If stream is a zip
    /// archive, it's uploaded as a stream. It is not unzipped!
    /// </summary>
    public static void UploadFileToRenraro(IBinaries binaries, IBinaryData binaryData, IDbTransaction trans = null) {
      // The trans argument is not passed on; null is passed instead, so this overload saves
      // outside the caller's transaction.
      UploadFileToRenraro(binaries, binaryData.BinaryId.Value, binaryData.FileNameWithExtension,
        binaryData.BinaryStream.Data, (BinaryDataType)binaryData.DataType, null);
    }

    /// <summary>
    /// Wrapper to allow stream param to be a byte array too.
    /// </summary>
    public static void UploadFileToRenraro(IBinaries binaries, Guid id, string fileName,
      byte[] byteArray, BinaryDataType binaryDataType) {

      // The stream wraps the array and is disposed once the upload returns, so the save must
      // finish reading it before then.
      using (var memoryStream = new MemoryStream(byteArray)) {
        UploadFileToRenraro(binaries, id, fileName, memoryStream, binaryDataType);
      }
    }

    public static void DeleteBinaryFromRenraro(IBinaries binaries, Guid id) {
      binaries.DeleteBinaryData(id);
    }

    public static IBinaryDataInfo GetBinaryInfo(IBinaries binaries, Guid guid) {
      return (binaries.GetBinaryData(guid, false));
    }

    public static byte[] GetBinaryAsBytes(IBinaries binaries, Guid guid) {
      IBinaryDataInfo bi = binaries.GetBinaryData(guid, true);
      // Returns null when no binary info comes back for the id.
      return bi?.Data;
    }

    public static System.Threading.Tasks.Task CopyBinaryToAsync(IBinaries binaries, Guid sourceBinaryId, BinaryVariantState sourceBinaryVariantState, Guid targetBinaryId, IDbTransaction trans = null, int? commandTimeout = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
      return binaries.CopyBinaryToThrowsExceptions(sourceBinaryId, targetBinaryId, trans, sourceBinaryVariantState, commandTimeout, cancellationToken);
    }
  }
}
