using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using Pims;
using Pims.Dal;

using Renraro.Utils;
using Renraro.Formatters;
using Renraro.PTableImporterExporterCommon;
using Renraro.ImporterPTableBased.SupplierImportStatistics;

namespace Renraro.ImporterPTableBased
{
    /// <summary>
    /// This is a container for the BinaryEntry(s) created when extracting zipped stream and used for
    /// temporary storing the binaries to be uploaded to Renraro.
    /// </summary>
    public class BinaryContainer
    {
        #region Private fields

        /// <summary>
        /// File names from the zip are compared case-insensitively. Two entries that differ only in
        /// case would make Add throw.
        /// </summary>
        private Dictionary<string, BinaryEntry> dictionary = new Dictionary<string, BinaryEntry>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Set by UnzipStream in the stream constructor only. It stays 0 when the dictionary
        /// constructor is used, so validate is only meaningful after unzipping.
        /// </summary>
        public readonly long ZipFileSize;

        #endregion

        #region Static creator

        /// <summary>
        /// Static creator
        /// </summary>
        /// <param name="zippedBinariesFileStream">Contains the zipped stream (can be null if there are no binaries</param>
        /// <param name="statistics">The statistics object to update about the number of binaries and their sizes</param>
        /// <returns>a newly created BinaryContainer or null id zippedBinariesFileStream is null</returns>
        public static BinaryContainer CreateBinaryContainer(Stream zippedBinariesFileStream, ImporterSupplierItemsStatistics statistics)
        {
            // Returns null rather than an empty container when there is no zip stream. Callers
            // must handle null.
            BinaryContainer binaryContainer = null;

            if (zippedBinariesFileStream != null)
            {
                binaryContainer = new BinaryContainer(zippedBinariesFileStream);
                // Throws PImportFileTooLarge before statistics are recorded, so an oversized zip
                // leaves no unzip checkpoint.
                binaryContainer.validate();
                // Reports every extracted file, since NoOfFiles counts only entries with assigned
                // GUIDs and right after unzipping none have one.
                statistics.CheckPoint_UnzipBinaries(binaryContainer.dictionary.Count, binaryContainer.ZipFileSize);
            }
            else
            {
                // The checkpoint is still recorded with zero files and bytes, so statistics stay
                // complete when no assets are supplied.
                statistics.CheckPoint_UnzipBinaries(0, 0);
            }

            return binaryContainer;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The actual constructor that calls UnzipStream, that will unzip the stream into a dictionary
        /// of streams (MemoryStream) which are then converted into 'BinaryEntry' objects put into this
        /// own 'dictionary'
        /// </summary>
        /// <param name="zippedBinaries"></param>
        public BinaryContainer(Stream zippedBinaries)
        {
            Dictionary<string, MemoryStream> rawDictionary;
            // Fills both the file-name-to-stream map and ZipFileSize in one pass. The whole
            // archive is held in memory as MemoryStreams.
            StreamZipper.UnzipStream( zippedBinaries, 
                                      out rawDictionary, 
                                      out ZipFileSize );
            // Every extracted file becomes an entry. Which ones are uploaded is decided later
            // through GetNewGuid.
            foreach ( var keyValuePair in rawDictionary ) 
            {
                dictionary.Add( keyValuePair.Key, 
                                new BinaryEntry( keyValuePair.Key, 
                                                 keyValuePair.Value ) );
            }
        }

        /// <summary>
        /// Secondary constructor that given a fileName/MemoryStream dictionary will create binary entries
        /// to be input to RenraroWS
        /// </summary>
        /// <param name="fileNameStreamDictionary"></param>
        public BinaryContainer( Dictionary<string, MemoryStream> fileNameStreamDictionary )
        {
            // The streams are taken as given: size limits are not checked and ZipFileSize stays 0.
            foreach ( var keyValuePair in fileNameStreamDictionary ) 
            {
                dictionary.Add( keyValuePair.Key, 
                                new BinaryEntry( keyValuePair.Key, 
                                                 keyValuePair.Value ) );
            }
        }
        #endregion

        #region Validation

        /// <summary>
        /// Checks if the individually binary files or the sum total of the them exceeds limit sizes
        /// </summary>
        /// <exception cref="PImportFileTooLarge">If a limit is exceeded, an exception is thrown</exception>
        private void validate()
        {
            // The compressed archive size is checked first, so an oversized zip is reported even
            // when every single asset is within limits.
            if ( ZipFileSize > CommonConstants.MaxZipSize )
            {
                throw new PImportFileTooLarge( "The zip file containing assets is too large. "
                    + "Max size for all zipped assets is " 
                    + NumericUtils.GetNiceSizeString( CommonConstants.MaxZipSize ) + "." );
            }
            // Each file is checked separately against MaxBinaryFileSize. The message reports how
            // many files exceed it, not which ones.
            var list = dictionary.Values.Where( be => be.FileSize > CommonConstants.MaxBinaryFileSize );
            if ( list.Any() )
            {
                throw new PImportFileTooLarge( string.Format( "The zip file containing assets contains {0} asset(s) that are too large. ", list.Count() )
                    + "Max size allowed for an asset is " 
                    + NumericUtils.GetNiceSizeString( CommonConstants.MaxBinaryFileSize ) + "." );
            }
        }

        #endregion
        #region Properties

        /// <summary>
        /// Returns the number of file objects that actually need to be uploaded, i.e. that have
        /// received a 'GUID type pair' from calls to method .GetNewGuid
        /// </summary>
        public int NoOfFiles => GetBinariesToUpload().Count;

        /// <summary>
        /// Sums up the number of bytes that all associated file objects that need to be uploaded
        /// </summary>
        public long NoOfBytes => GetBinariesToUpload().Select( be => be.FileSize ).Sum();

        #endregion

        #region More public methods

        /// <summary>
        /// Uploads all binaries for which GUIDs have been obtained via method .GetNewGuid
        /// </summary>
        /// <param name="binaries">Renraro object used to do the actual upload</param>
        public void UploadBinaries( IBinaries binaries )
        {
            // Only entries that received at least one GUID are uploaded. Other extracted files are
            // dropped.
            var list = GetBinariesToUpload();

            foreach ( BinaryEntry binaryEntry in list )
            {
                // One upload per GUID. A file used both as main image and as color gets uploaded
                // once for each pairing.
                foreach ( GuidTypePair guidTypePair in binaryEntry.AssignedGuidTypePairs )
                {
                    // The stream is rewound before each upload, because the previous upload of the
                    // same entry leaves the position at the end.
                    binaryEntry.Stream.Position = 0;
                    BinaryUtil.UploadFileToRenraro( binaries, 
                                guidTypePair.Guid, 
                                binaryEntry.FileName, 
                                binaryEntry.Stream,
                                guidTypePair.BinaryDataType );
                }
            }
        }

        /// <summary>
        /// Convenient method to check if a given file name exists
        /// </summary>
        /// <param name="fileName">The file name</param>
        /// <returns>True if the file name exists</returns>
        public bool DoesFileExists( string fileName )
        {
            // The lookup ignores case, following the dictionary comparer.
            return dictionary.ContainsKey( fileName );
        }

        /// <summary>
        /// With a given file name returns a memory stream associated.
        /// </summary>
        /// <param name="fileName">The file name</param>
        /// <returns>The memory stream for the file name</returns>
        public MemoryStream GetStream( string fileName )
        {
            checkFileNameExists( fileName );
            // This is the shared stream of the entry, not a copy. Reading it moves the position
            // that UploadBinaries later resets.
            return dictionary[fileName].Stream;
        }

        /// <summary>
        /// Gets a new guid for a given file name and the kind of binaries associated to that guid.
        /// </summary>
        /// <param name="fileName">The file name</param>
        /// <param name="binaryDataType">The kind of binaries associated with the guid</param>
        /// <returns>The new guid</returns>
        public Guid GetNewGuid( string fileName, BinaryDataType binaryDataType )
        {
            checkFileNameExists( fileName );
            // Each call adds another GUID to the entry, so calling it twice for the same file
            // makes two uploads.
            return dictionary[fileName].GetNewGuid( binaryDataType );
        }

        private void checkFileNameExists( string fileName )
        {
            if ( !DoesFileExists( fileName ) )
            {
                // An unknown file name throws ArgumentException instead of KeyNotFoundException,
                // and the message names the file.
                throw new ArgumentException( "There is no file named '" + fileName + "' in BinaryContainer." );
            }
        }

        /// <summary>
        /// Returns a list of BinaryEntry objects that all belongs to either a color or main asset image
        /// and only those that 'AssignedGuids' has been initialized, hence the list smaller or equal
        /// to the total number of BinaryEntry objects in this container.
        /// </summary>
        /// <returns></returns>
        public List<BinaryEntry> GetBinariesToUpload()
        {
            // Returns a fresh list, so callers may change it without affecting the container.
            // Order follows the dictionary.
            return new List<BinaryEntry>(
                dictionary.Values.Where( be => be.AssignedGuidTypePairs != null ) );
        }

        #endregion
    }
}
