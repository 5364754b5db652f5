/*
 * Keeps an ordered list of IVCategory wrappers on top of CollectionBase. The list is exposed in
 * two ways: as typed IVCategory items, and through the explicit ICategoryList indexer as the
 * Category objects they wrap. The internal constructor wraps each Category of a CategoryList,
 * keeping its order. Every insert, set, remove and validate passes through the On* hooks, which
 * throw ArgumentException for anything that is not an IVCategory. Because of that, the casts in
 * the indexers hold for items added through the list.
 */
using System;
using System.Collections.Generic;
using ImageStoreNET.Classes.Data;
using System.Collections;

namespace ImageStoreNET.Developer.Core {
    public class IVCategoryCollection : System.Collections.CollectionBase, ICategoryList {

        #region ICategoryList Members
        Category ICategoryList.this[int i] {
            // Returns the Category held inside the wrapper at position i, not the wrapper itself;
            // an out-of-range i throws from the underlying list.
            get { return ((IVCategory)List[i])._category; }
        }
        /// <summary>
        /// Gets the <see cref="IVCategory"/> at the specified i.
        /// </summary>
        /// <value></value>
        public IVCategory this[int i] {
            get { return List[i] as IVCategory; }
            set { List[i] = value; }
        }
        /// <summary>
        /// Gets or sets the category with the specified name.
        /// </summary>
        /// <value></value>
        public IVCategory this[string name] {
            // Linear, case-insensitive match on Name where the first match wins. With categories
            // "News" and "news" in that order, asking for "NEWS" returns the first one; no match
            // returns null.
            get {
                for( int i = 0; i < this.List.Count; i++ ) {
                    if( ( (IVCategory)List[i] ).Name.ToLower().Equals( name.ToLower() ) ) {
                        return (IVCategory)List[i];
                    }
                }
                return null;
            }
            // Replaces the first entry whose Name matches case-insensitively. A name not already
            // in the list throws ApplicationException instead of adding a new entry.
            set {
                for( int i = 0; i < this.List.Count; i++ ) {
                    if( ( (IVCategory)List[i] ).Name.ToLower().Equals( name.ToLower() ) ) {
                        List[i] = value;
                        return;
                    }
                }
                throw new ApplicationException( name + " is not a valid category" );
            }
        }

        #endregion

        public IVCategoryCollection() : base() {
        }

        internal IVCategoryCollection( CategoryList categories ) {
            foreach( Category cat in categories ) {
                this.Add( new IVCategory( cat ) );
            }
        }

        public int Add( IVCategory category ) {
            return this.List.Add( category );
        }
        public void Remove( IVCategory category ) {
            this.List.Remove( category );
        }
        /// <summary>
        /// Compares by reference, so an IVCategory that is equal but a different instance gives -1.
        /// </summary>
        public int GetIndex( IVCategory category ) {
            for( int i = 0; i < this.Count; i++ ) {
                if( this[i] == category ) {
                    return i;
                }
            }
            return -1;
        }
        public void Insert( int index, IVCategory category ) {
            this.List.Insert( index, category );
        }
        protected override void OnInsert( int index, object value ) {
            if( !( value is IVCategory ) ) {
                throw new ArgumentException( "value must be of type IVCategory.", "value" );
            }
        }
        protected override void OnRemove( int index, object value ) {
            if( !( value is IVCategory ) ) {
                throw new ArgumentException( "value must be of type IVCategory.", "value" );
            }
        }
        protected override void OnSet( int index, object oldValue, object newValue ) {
            if( !( newValue is IVCategory ) ) {
                throw new ArgumentException( "newValue must be of type IVCategory.", "newValue" );
            }
        }
        protected override void OnValidate( object value ) {
            if( !( value is IVCategory ) ) {
                throw new ArgumentException( "value must be of type IVCategory." );
            }
        }
    }
}
