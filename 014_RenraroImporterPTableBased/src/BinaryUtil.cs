using System;
using System.IO;

using Pims;
using Pims.Dal;

using Renraro.Utils;

namespace Renraro.ImporterPTableBased
{
    /// <summary>
    /// Static utility class with methods for uploading, reading, copying and deleting
    /// images/binaries in Renraro
    /// </summary>
    public static class BinaryUtil
    {
        #region Upload Image to Renraro from file

        /// <summary>
        /// This is a convenient method for uploading images in Renraro with their
        /// most common settings.
        /// </summary>
        /// <param name="binaries">Renraro binaries used to do the actual upload</param>
        /// <param name="id">The id of the binary to upload</param>
        /// <param name="fileName">The file name of the binary</param>
        /// <param name="fileStream">The stream to take the binary data from</param>
        /// <param name="binaryDataType">The kind of binary data</param>
        public static void UploadFileToRenraro( IBinaries binaries, Guid id, string fileName,
                                                Stream fileStream, BinaryDataType binaryDataType )
        {
            // The extension is stored without its leading dot: "photo.jpg" gives "jpg". A name
            // with no extension gives an empty string.
            var binaryInfo = new BinaryInfo( fileName, true )
            {
                FileExtension = Path.GetExtension( fileName ).TrimStart( new [] { '.' } ),
                ModifiedDate = DateTime.Now
            };

            // Reads from the stream's current position, so callers must rewind first, as
            // UploadBinaries does.
            var binaryData = fileStream.GetBinaryData();

            // Always saves the main variant. A failure is reported through the returned state, not
            // as an exception.
            var ips = binaries.SaveBinaryData( id,
                BinaryVariantState.Main /* default */,
                binaryData,
                binaryDataType,
                binaryInfo,
                0, null );

            // An error state becomes an exception, so a failed upload stops the caller's loop.
            if ( ips.CurrentState == ProgressUpdateState.Error )
            {
                throw new RenraroImportImageUploadFailed( "Error uploading Binary Data to Renraro. " + "Error returned was " + ips.Error + "."
                );
            }
        }

        public static void UploadFileToRenraro( IBinaries binaries, Guid id, string fileName,
                                                byte[] byteArray, BinaryDataType binaryDataType )
        {
            // The stream is disposed after the upload. The byte array itself is left unchanged.
            using ( var memoryStream = new MemoryStream( byteArray ) )
            {
                UploadFileToRenraro( binaries, id, fileName, memoryStream, binaryDataType );
            }
        }

        #endregion
        #region Delete Binary from Renraro

        /// <summary>
        /// Delete a binary in Renraro - THIS METHOD IS VERY '!!!' DANGEROUS SO ONLY CALL IT
        /// WHEN YOU KNOW EXACTLY WHAT YOU ARE DOING!!! You could delete an asset/series/subentity
        /// image giving (the guid et al), i.e. a reference, to an completely other binary!!!
        /// Unfortunately there is no syntax check of this or other checks to avoids such bugs
        /// </summary>
        /// <param name="binaries">Renraro binaries to do the actual delete</param>
        /// <param name="id">The id of deleted binary that you can leather get by using 
        /// Asset.MainImageGuid</param>
        public static void DeleteBinaryFromRenraro( IBinaries binaries, Guid id )
        {
            // Deletes whatever binary the id refers to, even if other assets still reference it.
            binaries.DeleteBinaryData( id );
        }

        #endregion
        #region Binaries and bytes

        public static byte[] GetBinaryAsBytes( IBinaries binaries, Guid guid )
        {
            // Returns the Data of the fetched binary directly.
            return binaries.GetBinaryData( guid )
                        .Data;
        }
        #endregion
        #region Copy a binary in Renraro to another binary

        public static void CopyBinaryTo( IBinaries binaries, Guid sourceBinaryId, Guid targetBinaryId )
        {
            // Copies the source binary to the target id.
            binaries.CopyBinaryToThrowsExceptions(sourceBinaryId, targetBinaryId, null);

        }
        #endregion
    }
}
