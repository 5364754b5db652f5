/*
 * Wraps a native Exif handle for one Graphic. It loads Exif data from a loaded image, exposes the
 * records by position, by name and by enumeration, and embeds the data into a JPEG file or byte
 * array. Records are wrapped lazily: the first indexer or enumerator call walks the native
 * iterator once and caches an ExifRec per record, and the cache lives until disposal. Calls into
 * the handle are followed by GC.KeepAlive so the object, whose finalizer frees the handle, cannot
 * be collected while native code still uses it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue6
{
	public partial class Graphic
	{
		[ComVisible( true )]
		[Guid( "31742A81-46A5-4407-AFD5-128F8E4A2A10" )]
		[ComDefaultInterface( typeof( Internal.IGraphicExif ) )]
		[ProgId( "ImageGlue7.GraphicExif" )]
		[Category( "Component" )]
		[Description( "This object allows access to Exif data items." )]
		[ClassInterface( ClassInterfaceType.None )]
		public partial class ExifData : IDisposable, Internal.IGraphicExif, System.Collections.IEnumerable
		{
			/// <summary>
			/// Native Exif handle, created in the constructor and freed in Dispose, after which it
			/// holds its default value.
			/// </summary>
			private NativeExifHandle mExif;

			Internal.IComFactory Internal.IGraphicExif.ComFactory
			{
				get { return Internal.ComFactory.Instance; }
			}

			/// <summary>
			/// COM indexer: integer keys are 1-based and shifted to the 0-based indexer, so key 1
			/// returns record 0. String keys look up by name, and any other key type yields null.
			/// </summary>
			object Internal.IGraphicExif.this[object key]
			{
				get 
				{
					if ( key is Int32 )
						return this[(int)key - 1];
					else if ( key is string )
						return this[(string)key];
					else
						return null;
				}
			}

			System.Collections.IEnumerator Internal.IGraphicExif.GetEnumerator()
			{
				return ( (System.Collections.IEnumerable)this ).GetEnumerator();
			}

			object Internal.IGraphicExif.All
			{
				get
				{
					return All;
				}
			}

			object Internal.IGraphicExif.Gps
			{
				get
				{
					return Gps;
				}
			}

			[Category( "Operation" )]
			[Description( "ExifData Destructor." )]
			~ExifData()
			{
				Dispose();
			}

			public void Dispose()
			{
				Dispose( true );
				GC.SuppressFinalize( this );
			}

			/// <summary>
			/// Cached records are cleared only when disposing is true. The native handle is freed
			/// only while it does not report IsSatisfied, and it is then reset to default, so a
			/// second call skips the free.
			/// </summary>
			private void Dispose( bool disposing )
			{
				if ( disposing )
				{
					DestroyRecords();
				}
				if ( !mExif.IsSatisfied() )
				{
					mExif.Free();
					mExif = default( NativeExifHandle );
				}
				// Keeps this object reachable until the native free has finished.
				GC.KeepAlive( this );
			}

			internal ExifData()
			{
				mExif = NativeExifHandle.Create();
			}

			/// <exclude/>
			[Category( "Operation" )]
			[Description( "Combines an existing JPEG with the current Exif information." )]
			public string Embed( string inPath )
			{
				string nError = null;
				// Native code writes the current Exif data into the JPEG at inPath. A non-null
				// error string becomes an IGException; otherwise the same path is returned.
				mExif.EmbedString( inPath, out nError );
				GC.KeepAlive( this );
				if ( nError != null )
					throw IGException.Create( nError );
				return inPath;
			}

			/// <exclude/>
			[Category( "Operation" )]
			[Description( "Combines an existing JPEG with the current Exif information." )]
			public byte[] Embed( byte[] inData )
			{
				IntPtr nItem;
				int nCount;
				string nError = null;
				// Native code hands back a buffer and its length. Once the try block is entered,
				// the finally block frees that buffer whether or not copying succeeds.
				mExif.EmbedData( inData, inData.Length, out nItem, out nCount, out nError );
				if ( nError != null )
					throw IGException.Create( nError );
				try
				{
					// A negative length is treated as empty, so the array allocation cannot throw.
					if ( nCount < 0 ) nCount = 0;
					byte[] nData = new byte[nCount];
					if ( nItem != IntPtr.Zero )
						NativeInterop.CopyArray( nItem, nData, 0, nCount );
					return nData;
				}
				catch ( Exception e )
				{
					throw IGException.Transcode( e );
				}
				finally
				{
					NativeFree.FreeData( nItem );
					GC.KeepAlive( this );
				}
			}

			internal void LoadInfo( ImageLoader2 inImg )
			{
				string nError = null;
				// A null loader or a loader without a source is reported through a resolved
				// message and thrown the same way as a native error.
				if ( inImg != null && inImg.GetSource() != null )
				{
					mExif.LoadInfo( inImg.GetSource().NativeImage, out nError );
					GC.KeepAlive( this );
					// The source must also stay alive while native code reads its image.
					GC.KeepAlive( inImg.GetSource() );
				}
				else
					nError = ManifestStrings.ResolveString( -42397101 );
				if ( nError != null )
					throw IGException.Create( nError );
			}

			/// <summary>
			/// Cache of wrapped records. It is null until first needed and null again after
			/// DestroyRecords.
			/// </summary>
			private ExifRec[] mRecords = null;

			/// <summary>
			/// Sizes the array from Count, calls SetIter(1) once, then calls GetRecord followed by
			/// SetIter(2) for each slot. For a Count of 3, that is three reads, each followed by
			/// one SetIter(2). The array is stored only after every slot is filled, so a throw
			/// leaves the cache null and the next access retries.
			/// </summary>
			private void CreateRecords()
			{
				if ( mRecords == null )
				{
					ExifRec[] nRecords = new ExifRec[Count];
					mExif.SetIter( 1 );
					for ( int ix = 0; ix < nRecords.Length; ix++ )
					{
						ExifRecordHandle nRaw = mExif.GetRecord();
						if ( nRaw.IsSatisfied() )
							throw IGException.Create( ManifestStrings.ResolveString( -42397054 ) );
						nRecords[ix] = new ExifRec( nRaw, this );
						mExif.SetIter( 2 );
						GC.KeepAlive( this );
					}
					mRecords = nRecords;
				}
			}

			/// <summary>
			/// Resets each record's handle to default before dropping the cache, so ExifRec objects
			/// still held by callers no longer carry the native record.
			/// </summary>
			private void DestroyRecords()
			{
				if ( mRecords != null )
				{
					foreach( ExifRec nRec in mRecords )
						nRec.mRecord = default( ExifRecordHandle );
					mRecords = null;
				}
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "Access to individual Exif Records." )]
			public virtual ExifRec this[int theIndex]
			{
				get
				{
					// Negative indexes are rejected before the cache is built. Indexes at or past
					// the record count throw after it is built.
					if ( theIndex < 0 )
						throw IGException.Create( ManifestStrings.ResolveString( -42396954 ) );
					CreateRecords();
					if ( theIndex >= mRecords.Length )
						throw IGException.Create( ManifestStrings.ResolveString( -42396992 ) );
					return mRecords[theIndex];
				}
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "Access to individual Exif Records." )]
			public virtual ExifRec this[string theName]
			{
				get
				{
					if ( theName == null )
						throw IGException.Create( ManifestStrings.ResolveString( -42396883 ) );
					CreateRecords();
					// Linear, case-insensitive name search that returns the first match. When
					// nothing matches, it throws with the name in the message.
					foreach ( ExifRec nRec in mRecords )
					{
						if ( GeneralUtilities.EqualsIgnoreCase( nRec.Name, theName ) )
							return nRec;
					}
					throw IGException.Create( String.Format( ManifestStrings.ResolveString( -42396924 ), theName ) );
				}
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				CreateRecords();
				// Enumerates the cached array, so it yields the same ExifRec objects as the
				// indexers.
				return mRecords.GetEnumerator();
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "The byte sequence of all the Exif data." )]

			public virtual byte[] All
			{
				get
				{
					return GetData( ExifDataKind.All );
				}
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "The byte sequence of all the Gps data." )]
			public virtual byte[] Gps
			{
				get
				{
					return GetData( ExifDataKind.Gps );
				}
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "The byte sequence of the jpeg thumbnail image within the Exif data." )]
			public virtual byte[] Thumbnail
			{
				get
				{
					return GetData( ExifDataKind.Thumb );
				}
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "A Text presentation of the Exif data." )]
			public virtual string Text
			{
				get
				{
					string nItem = mExif.GetPropString( 6 );
					GC.KeepAlive( this );
					return nItem;
				}
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "An Xml presentation of the Exif data." )]
			public virtual string Xml
			{
				get
				{
					string nItem = mExif.GetPropString( 7 );
					GC.KeepAlive( this );
					return nItem;
				}
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "The number of Exif Records." )]
			public virtual int Count
			{
				get
				{
					// Read from the native handle on every call. CreateRecords uses it to size the
					// cache.
					int nItem = mExif.GetPropInt( 0 );
					GC.KeepAlive( this );
					return nItem;
				}
			}

			private byte[] GetData( ExifDataKind whichData )
			{
				IntPtr nItem;
				int nCount;
				// The selected kind is passed to native code as its integer value.
				mExif.GetData( (int)whichData, out nItem, out nCount );
				GC.KeepAlive( this );
				try
				{
					// Copies nCount bytes from the native pointer. A zero pointer leaves a
					// zero-filled array of that length, and copy errors are rethrown through
					// IGException.Transcode.
					byte[] nData = new byte[nCount];
					if ( nItem != IntPtr.Zero )
						NativeInterop.CopyArray( nItem, nData, 0, nCount );
					return nData;
				}
				catch ( Exception e )
				{
					throw IGException.Transcode( e );
				}
			}
		}
	}
}
