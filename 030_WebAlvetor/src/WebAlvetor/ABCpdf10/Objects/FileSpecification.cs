using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace WebAlvetor.ABCpdf10.Objects {
	/// <summary>
	/// PDF file specification.
	/// </summary>
	[Category("Component")]
	sealed class FileSpecification: byv, IEquatable<FileSpecification> {

		/// <summary>
		/// The key currently used for the file name.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string filespec = car.aive( -715244508 );

		/// <summary>
		/// List of valid encodings.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		readonly List<string> encodings = new List<string>( new string[] { car.aive( -715244508 ), car.aive( -715249419 ), car.aive( -715244481 ), car.aive( -715244535 ), car.aive( -715244541 ) } );

		/// <summary>
		/// Create from id.
		/// </summary>
		internal FileSpecification( dxb b, drg e ) : base( b, e ) {
		}

		/// <summary>
		/// Create from id.
		/// </summary>
		internal FileSpecification( int b, drg e ) : base( e.bays( b ), e ) {
		}

		/// <summary>
		/// Creates a FileSpecification associated with a document.
		/// </summary>
		/// <param name="doc">
		/// The document to associate this object with 
		/// </param>
		[Category("Settings")]
		[Description("FileSpecification constructor.")]
		public FileSpecification(drg doc)
			: base(car.aive( -715244516 )) {
			// A null document is allowed here and simply leaves the object unattached. The path
			// overload has no such check.
			if (doc != null)
				doc.bayx(this);
		}

		/// <summary>
		/// Creates a FileSpecification associated with a document using a file.
		/// </summary>
		/// <param name="doc">
		/// The document to associate this object with 
		/// </param>
		/// <param name="fullPath">
		/// The file
		/// </param>
		[Description("FileSpecification constructor.")]
		[Category("Settings")]
		public FileSpecification(drg doc, string fullPath)
			: base(car.aive( -715244516 )) {
			doc.bayx( this );
			// Only the file name part of the path is stored as the specification string, not its
			// directories.
			MakeFileSpecString( cgt.alkr(Path.GetFileName(fullPath)) );
			SetEmbeddedFile( new cyz( doc, fullPath ) );
		}

		/// <summary>
		/// Test whether the two FileSpecifications are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two FileSpecifications are the same.")]
		public bool Equals(FileSpecification item) {
			return base.Equals(item);
		}

		/// <summary>
		/// Gets the collection item value. May be null.
		/// </summary>
		public string GetCollections() {
			return aiiy( car.aive( -715244297 ) );
		}

		/// <summary>
		/// Sets the collection item value.
		/// </summary>
		public void SetCollections( string value ) {
			aiiz( car.aive( -715244297 ), value );
		}

		/// <summary>
		/// Gets the file specification key used for reading and writing.
		/// </summary>
		public string GetEncoding() {
			return filespec;
		}

		/// <summary>
		/// Sets the file specification key used for reading and writing. Unknown keys are ignored.
		/// </summary>
		public void SetEncoding( string value ) {
			// Only names in the encodings list are accepted. Null or unknown values leave the
			// current key unchanged and raise no error.
			if ( value != null && encodings.Contains( value ) )
				filespec = value;
		}

		/// <summary>
		/// Fetches' relative path / file-name using appropriate keys.
		/// </summary>
		/// <returns>
		/// May be null.
		/// </returns>
		public string MakeFileSpecString() {
            var r = GetValue( filespec );
            // The default key falls back to the second standard key. A name written only under
            // that key is still found. Other keys get no fallback and may return null.
            if ( r == null && filespec == car.aive( -715244508 ) ) r = GetValue( car.aive( -715249419 ) );
			return r;
		}

		/// <summary>
		/// Sets' relative path / file-name string using multiple keys to maximize compatibility. May be null.
		/// </summary>
		public void MakeFileSpecString( string value ) {
			if ( value != null ) {
                if ( filespec == car.aive( -715244508 ) || filespec == car.aive( -715249419 ) ) {
                    var uri = new Uri( value, UriKind.RelativeOrAbsolute );
                }
			}
            SetValue( filespec, value );
            // Writing under the default key also writes the second standard key, so readers that
            // look at either key get the same name.
            if ( filespec == car.aive( -715244508 ) ) SetValue( car.aive( -715249419 ), value );
		}

		/// <summary>
		/// Fetches embedded file for current encoding from collection. May be null.
		/// </summary>
		public cyz GetEmbeddedFile() {
            var r = fetchEmbeddedFile( filespec );
            if ( r == null && filespec == car.aive( -715244508 ) ) r = fetchEmbeddedFile( car.aive( -715249419 ) );
			return r;
		}

		/// <summary>
		/// Sets' embedded file using multiple keys to maximize compatibility. May be null.
		/// </summary>
		public void SetEmbeddedFile(cyz item) {
			// The list is cleared before the single file is written. SetEmbeddedFiles rewrites the
			// single entry from the list's head, so calling it afterwards would overwrite the file
			// just set.
			SetEmbeddedFiles( null );
            setEmbeddedFile( filespec, item );
			if ( filespec == car.aive( -715244508 ) ) setEmbeddedFile( car.aive( -715249419 ), item );
		}

		/// <summary>
		/// Fetches' embedded files array for current encoding. May be null.
		/// </summary>
		/// <remarks>
		/// Each entry pairs a description with its file.
		/// </remarks>
		public Tuple<string, cyz>[] GetEmbeddedFiles() {
            var r = fetchEmbeddedFiles( filespec );
            if ( r == null && filespec == car.aive( -715244508 ) ) r = fetchEmbeddedFiles( car.aive( -715249419 ) );
			return r;
		}

		/// <summary>
		/// Replaces' all embedded files and description.
		/// </summary>
		public void SetEmbeddedFiles(Tuple<string, cyz>[] value) {
            setEmbeddedFiles( filespec, value );
			if ( filespec == car.aive( -715244508 ) ) setEmbeddedFiles( car.aive( -715249419 ), value );
            // Only the first pair's file also becomes the single embedded file. An empty or null
            // array removes that entry, so the single entry always mirrors the head of the list.
            var ef = value != null && value.Length > 0 ? value[0].Item2 : null;
            setEmbeddedFile( filespec, ef );
			if ( filespec == car.aive( -715244508 ) ) setEmbeddedFile( car.aive( -715249419 ), ef );
		}

		/// <summary>
		/// Hint that this file spec is for volatile content that doesn't need to be preserved.
		/// </summary>
		public bool GetVolatile() {
			bool? f = aijg( car.aive( -715244349 ) );
			// An absent flag is read as false.
			if ( !f.HasValue ) return false;
			return f.Value;
		}

		/// <summary>
		/// Sets the volatile content hint.
		/// </summary>
		public void SetVolatile( bool value ) {
			aijh( car.aive( -715244349 ), value );
		}

		/// <summary>
		/// Duplicates file keys across the two standard keys.
		/// </summary>
		[Category("Settings")]
		internal void DuplicateFileKeys() {
            // Find first non-null values (for the list, the first non-empty one).
            string fileSpec = null;
            cyz fileContent = null;
            Tuple<string, cyz>[] files = null;
            // The scan follows the order of the encodings list. The first key with a value wins
            // each slot independently, so the name, the file and the list may come from different
            // keys.
            foreach (string key in encodings) {
                if (fileSpec == null) fileSpec = GetValue(key);
                if (fileContent == null) fileContent = fetchEmbeddedFile(key);
                if (files == null || files.Length == 0) files = fetchEmbeddedFiles(key);
            }
            // Clear everything except the two standard keys.
            foreach ( string key in encodings ) {
				// The two standard keys are kept here and overwritten with the collected values
				// below. The other keys are emptied so that only the standard pair remains.
				if ( key == car.aive( -715244508 ) || key == car.aive( -715249419 ) ) continue;
                SetValue(key, null);
                setEmbeddedFile(key, null);
                setEmbeddedFiles(key, null);
            }
            // Set all keys to those values.
            SetValue(car.aive( -715244508 ), fileSpec);
            setEmbeddedFile(car.aive( -715244508 ), fileContent);
            setEmbeddedFiles(car.aive( -715244508 ), files);
            SetValue(car.aive( -715249419 ), fileSpec);
            setEmbeddedFile(car.aive( -715249419 ), fileContent);
            setEmbeddedFiles(car.aive( -715249419 ), files);
		}

		/// <summary>
		/// Fetches value for a file key. May be null.
		/// </summary>
		[Category("Settings")]
		public string GetValue(string key) {
            var item = aiij( bge.aatd( aiig(), key ) ) as dsl;
            if ( item == null ) return null;
			return item.bbgr();
		}

		/// <summary>
		/// Sets value for a file key. May be null.
		/// </summary>
		[Category("Settings")]
		public string SetValue(string key, string value) {
			if ( value != null ) {
				if ( key == car.aive( -715249419 ) )
					value = Encoding.ASCII.GetString( Encoding.ASCII.GetBytes( value ) );
				// A null value goes down the other branch and writes an empty string under a
				// different suffix. Callers therefore get back null, not the empty string, after
				// clearing.
				aijm( car.aive( -715244326 ) + key + car.aive( -715244334 ), value );
			} else {
				aijm( car.aive( -715244326 ) + key + car.aive( -715248084 ), string.Empty );
			}
			return value;
		}

		/// <summary>
		/// Fetches embedded file from collection of a given name.
		/// </summary>
		internal cyz fetchEmbeddedFile( string key ) {
            var ef = aiij( bge.aatd( aiig(), car.aive( -715244370 ) ) ) as bvv;
            // The stream is disposed once its data has been copied into the returned object.
            using ( var stream = aiil( bge.aatd( ef, key ) ) as dex ) {
				return stream == null ? null : new cyz( stream.aihy(), stream.aiim().asbf() );
			}
		}

		/// <summary>
		/// Sets embedded file to collection of a given name.
		/// </summary>
		internal void setEmbeddedFile( string key, cyz item ) {
            var ef = aiij( bge.aatd( aiig(), car.aive( -715244370 ) ) ) as bvv;
            if ( item != null ) {
                // The container is created only when a file is being stored. Clearing never
                // creates an empty container.
                if ( ef == null ) ef = bge.aatg( aiig(), car.aive( -715244370 ), new bvv() ) as bvv;
                ef.agud( key, new cfv( aiiv( item ) ) );
			} else {
				if ( ef != null ) ef.agup( key );
			}
		}

		/// <summary>
		/// Fetches embedded files from collection of a given name. May be null.
		/// </summary>
		internal Tuple<string, cyz>[] fetchEmbeddedFiles( string key ) {
			List<Tuple<string, cyz>> items = null;
            var ef = aiij( bge.aatd( aiig(), car.aive( -715244359 ) ) ) as bvv;
            if ( ef != null ) {
                // When the container exists but the key does not, an empty array is returned, not
                // null. Null means the container itself is absent.
                items = new List<Tuple<string, cyz>>();
                var fss = aiij( bge.aatd( ef, key ) ) as pn;
                // Entries are stored as flat description/stream pairs. An odd trailing element is
                // dropped by the integer halving. For example, 5 elements give 2 pairs.
                var n = fss != null ? fss.Count / 2 : 0;
                for ( int i = 0; i < n; ++i ) {
                    var fs = aiij( fss[i * 2] ) as dsl;
                    using ( var stream = aiil( fss[i * 2 + 1] ) as dex ) {
                        // A missing description becomes an empty string and a missing stream
                        // becomes null. The pair is still added, so the array keeps the same
                        // positions as the stored list.
                        var description = fs != null ? fs.bbgr() : string.Empty;
                        var item = stream != null ? new cyz( stream.aihy(), stream.aiim().asbf() ) : null;
                        items.Add( new Tuple<string, cyz>( description, item ) );
                    }
                }
			}
			return items == null ? null : items.ToArray();
		}

		/// <summary>
		/// Sets embedded files to a collection of a given name.
		/// </summary>
		internal void setEmbeddedFiles(string key, Tuple<string, cyz>[] items) {
            var ef = aiij( bge.aatd( aiig(), car.aive( -715244359 ) ) ) as bvv;
			if ( items != null ) {
                if ( ef == null ) ef = bge.aatg( aiig(), car.aive( -715244359 ), new bvv() ) as bvv;
                // Items are appended to whatever list already exists under this key. Replacing the
                // list relies on it being removed first, as SetEmbeddedFile does by passing null.
                var ff = bge.aatg( ef, key, new pn() ) as pn;
				foreach ( var item in items ) {
                    ff.kgp( new dsl( item.Item1 ) );
                    ff.kgp( new cfv( aiiv(item.Item2) ) );
				}
			} else {
				if ( ef != null ) ef.agup( key );
			}
		}
	}
} // End of namespace
