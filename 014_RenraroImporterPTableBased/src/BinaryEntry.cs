using System;
using System.IO;
using System.Collections.Generic;

using Pims;
using Pims.Dal;

namespace Renraro.ImporterPTableBased
{
    /// <summary>
    /// Helper class for storing file (as MemoryStream) extracted from a zip file that
    /// are destined to be uploaded into Renraro.
    /// </summary>
    public class BinaryEntry
    {
        #region Constructor

        /// <summary>
        /// The stream must not be null, since its Length is read here. FileSize is fixed at
        /// construction and does not follow later writes.
        /// </summary>
        public BinaryEntry( string fileName, MemoryStream stream )
        {
            // Set read only properties
            this.FileName = fileName;
            this.Stream = stream;
            FileSize = stream.Length;
            // Null, not empty, marks "not needed". The upload filter tests for null.
            AssignedGuidTypePairs = null;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Assigns a new guid to this BinaryEntry object and then returns that same new guid so it
        /// can be used to assign to an asset.
        /// </summary>
        /// <param name="binaryDataType">Says if we are assigning a guid to a color or the main asset image</param>
        /// <returns>Nnew guid</returns>
        public Guid GetNewGuid( BinaryDataType binaryDataType )
        {
            // The list is created lazily, so an entry becomes uploadable only once it has been
            // asked for a GUID.
            if ( AssignedGuidTypePairs == null ) 
            {
                AssignedGuidTypePairs = new List<GuidTypePair>();
            }
            // A fresh GUID on every call. Repeated calls are never merged, even for the same
            // BinaryDataType.
            var newGuid = Guid.NewGuid();
            AssignedGuidTypePairs.Add( new GuidTypePair( newGuid, binaryDataType ) );
            return newGuid;
        }

        #endregion

        #region More properties

        /// <summary>
        /// Used to ensure that we don't send images to Renraro that they do not need. Images will
        /// be sent to the Renraro upload web service only if this list is not null/filled in.
        /// </summary>
        public List<GuidTypePair> AssignedGuidTypePairs { get; private set; }

        public readonly string FileName;
        public readonly MemoryStream Stream;
        public readonly long FileSize;

        #endregion
        #region ToString override

        public override string ToString()
        {
            // Prints "(null)" for entries never assigned a GUID, telling apart files that are not
            // uploaded.
            return "'" + FileName + "' Guids: " + ( AssignedGuidTypePairs != null ? string.Join( ",", AssignedGuidTypePairs ) : "(null)" );
        }

        #endregion
    }
}
