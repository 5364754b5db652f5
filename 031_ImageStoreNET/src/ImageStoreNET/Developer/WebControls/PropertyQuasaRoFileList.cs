/*
 * Stores file ids as a comma-separated string in a long-string page property and lets callers
 * enumerate the matching IVFileData objects. FileIds splits the stored Value into an int array and
 * keeps it in _fileIds for later reads while Value stays non-null. Files turns each positive id
 * into a file through IVDataFactory.GetFile, and GetEnumerator walks that collection.
 * CreatePropertyControl supplies PropertyFileListControl for editing.
 */
using System;
using System.Collections.Generic;
using EPiServer.Core;
using EPiServer.PlugIn;
using ImageStoreNET.Classes.Data;
using ImageStoreNET.Developer.Core;
using log4net;
using Meridium;

namespace ImageStoreNET.Developer.WebControls {
    [Serializable]
    [PageDefinitionTypePlugIn]
    public class PropertyQuasaRoFileList : PropertyLongString, System.Collections.IEnumerable {
        private readonly static ILog _log = LogManager.GetLogger(typeof(PropertyQuasaRoFileList));
        private int[] _fileIds;
        internal int[] FileIds {
            get {
                if( _fileIds == null && Value != null ) {
                    // For example, a Value of "12,7,0" splits into three pieces, and each piece
                    // goes through StringUtil.ToInt to give one array slot.
                    string[] fileIdStrings = Value.ToString().Split( ',' );
                    _fileIds = new int[fileIdStrings.Length];
                    for( int i = 0; i < fileIdStrings.Length; i++ ) {
                        _fileIds[i] = StringUtil.ToInt( fileIdStrings[i] );
                    }
                    if( _fileIds == null ) {
                        _fileIds = new int[0];
                    }
                } else if( Value == null ) {
                    // A null Value always yields an empty array, so Files then builds an empty
                    // collection.
                    _fileIds = new int[0];
                }
                return _fileIds;
            }
        }

        private IVFileDataCollection Files {
            get {
                IVFileDataCollection collection = new IVFileDataCollection();
                if( this.FileIds != null ) {
                    for( int i = 0; i < this.FileIds.Length; i++ ) {
                        if( _log.IsDebugEnabled )
                            _log.Debug( "FileIds[" + i + " ] = " + this.FileIds[i] );
                        // Ids of zero or below are skipped and never looked up.
                        if( FileIds[i] > 0 )
                            try {
                                IVFileData fileData = IVDataFactory.GetFile( FileIds[i] );
                                if( fileData != null ) {
                                    if( _log.IsDebugEnabled )
                                        _log.Debug( "Adding IVFileData " + fileData.Id );
                                    collection.Add( fileData );
                                }
                            } catch { }
                    }
                }
                return collection;
            }
        }
        /// <summary>
        /// Returns a new control on every call, so repeated calls never share one
        /// instance.
        /// </summary>
        public override IPropertyControl CreatePropertyControl() {
            return new PropertyFileListControl();
        }
        #region IEnumerable Members

        /// <summary>
        /// Each enumeration rebuilds Files, calling GetFile again for every id.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator() {
            return Files.GetEnumerator();
        }

        #endregion
    }
}
