/*
 * Keeps an ordered list of IVMetaData wrappers on top of CollectionBase. Callers reach it by
 * index, by OriginalName or by Id, and the explicit IMetaDataList indexer hands out the wrapped
 * MetaData objects instead. The internal constructor wraps each MetaData of a MetaDataList,
 * keeping its order. The On* hooks reject any value that is not an IVMetaData on insert, set,
 * remove and validate, which keeps the casts in the indexers and lookups valid.
 */
using System;
using System.Collections.Generic;
using ImageStoreNET.Classes.Data;
using System.Collections;
using Meridium;

namespace ImageStoreNET.Developer.Core {
    public class IVMetaDataCollection : System.Collections.CollectionBase, IMetaDataList {

        #region IMetaDataList Members

        public IVMetaData this[int i] {
            get { return (IVMetaData)List[i]; }
            set { this.List[i] = value; }
        }
        MetaData IMetaDataList.this[int i] {
            // Unwraps the entry at i and returns its MetaData rather than the IVMetaData wrapper.
            get { return ((IVMetaData)List[i])._metaData; }
        }
        /// <summary>
        /// Gets the object with the specified name
        /// </summary>
        /// <value>The Metadata having the name</value>
        public IVMetaData this[string name] {
            // Matches on OriginalName, case-insensitively, and returns the first hit; a name found
            // nowhere returns null.
            get {
                foreach( IVMetaData iVMetadata in this.List ) {
                    if( iVMetadata.OriginalName.ToLower().Equals( name.ToLower() ) ) {
                        return iVMetadata;
                    }
                }
                return null;
            }
            // Overwrites only an existing entry with that OriginalName; an unknown name throws
            // ApplicationException and nothing is added.
            set {
                for( int i = 0; i < this.List.Count; i++ ) {
                    if( ( (IVMetaData)List[i] ).OriginalName.ToLower().Equals( name.ToLower() ) ) {
                        List[i] = value;
                        return;
                    }
                }
                throw new ApplicationException(name + " is not a valid metadata name");
            }
        }
        #endregion

        public IVMetaDataCollection() : base() {
        }

        internal IVMetaDataCollection( MetaDataList metaDataList ) {
            foreach( MetaData md in metaDataList ) {
                this.Add( new IVMetaData( md ) );
            }
        }

        public int Add( IVMetaData metaData ) {
            return this.List.Add( metaData );
        }
        public void Remove( IVMetaData iVMetaData ) {
            this.List.Remove( iVMetaData );
        }
        /// <summary>
        /// Reference comparison: only the same instance is found, otherwise -1.
        /// </summary>
        public int GetIndex( IVMetaData iVMetaData ) {
            for( int i = 0; i < this.Count; i++ ) {
                if( this[i] == iVMetaData ) {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Linear scan by Id that returns the first entry with that Id, or null when none has it.
        /// </summary>
        public IVMetaData GetByID( int ivMetadataID ) {
            for( int i = 0; i < this.Count; i++ ) {
                if( this[i].Id == ivMetadataID ) {
                    return this[i];
                }
            }
            return null;
        }
        public void Insert( int index, IVMetaData iVMetaData ) {
            this.List.Insert( index, iVMetaData );
        }
        protected override void OnInsert( int index, object value ) {
            if( !( value is IVMetaData ) ) {
                throw new ArgumentException( "value must be of type IVMetaData.", "value" );
            }
        }
        protected override void OnRemove( int index, object value ) {
            if( !( value is IVMetaData ) ) {
                throw new ArgumentException( "value must be of type IVMetaData.", "value" );
            }
        }
        protected override void OnSet( int index, object oldValue, object newValue ) {
            if( !( newValue is IVMetaData ) ) {
                throw new ArgumentException( "newValue must be of type IVMetaData.", "newValue" );
            }
        }
        protected override void OnValidate( object value ) {
            if( !( value is IVMetaData ) ) {
                throw new ArgumentException( "value must be of type IVMetaData." );
            }
        }
    }
}
