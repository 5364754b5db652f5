/*
 * Wraps a native IPTC handle. It loads IPTC data from a loaded image, exposes items by position,
 * by name and by enumeration, lets callers add, replace and delete fields, and embeds the data
 * into JPEG files or byte arrays. Items are wrapped lazily into a list built on first access. Add
 * and Delete keep that list in step with the native order, so positions from the native IndexOf
 * serve as list indexes. Wrapped items are detached by resetting their handles when they are
 * replaced or deleted, and when the info is disposed.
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
		[Guid( "0B23099A-902D-4c23-A30B-9D130F45D5A4" )]
		[ComDefaultInterface( typeof( Internal.IGraphicIPTC ) )]
		[ProgId( "ImageGlue7.GraphicIPTC" )]
		[Category( "Component" )]
		[Description( "This object allows access and manipulation of IPTC data items." )]
		[ClassInterface( ClassInterfaceType.None )]
		public class IPTCInfo : Internal.IGraphicIPTC, IDisposable, IEnumerable
		{
			private IptcHandle mIPTC;

			Internal.IComFactory Internal.IGraphicIPTC.ComFactory
			{
				get { return Internal.ComFactory.Instance; }
			}

			System.Collections.IEnumerator Internal.IGraphicIPTC.GetEnumerator()
			{
				return ( (IEnumerable)this ).GetEnumerator();
			}

			object Internal.IGraphicIPTC.this[object key]
			{
				get 
				{
					// COM integer keys are 1-based, so key 1 reaches item 0. String keys go
					// through the name lookup, and any other key type yields null.
					if ( key is Int32 )
						return this[(int)key - 1];
					else if ( key is string )
						return this[(string)key];
					else
						return null;
				}
			}

			object Internal.IGraphicIPTC.Add( string field, Boolean replace )
			{
				return Add( field, replace );
			}

			object Internal.IGraphicIPTC.Embed( object image )
			{
				// A string is taken as a file path. Anything else is cast to byte[], so any other
				// type throws an InvalidCastException.
				if ( image is String )
					return Embed( (string)image );
				else
					return Embed( (byte[])image );
			}

			[Category( "Operation" )]
			[Description( "IPTCInfo Destructor." )]
			~IPTCInfo()
			{
				// The finalizer passes false, so only the native handle is freed and the managed
				// item list is left alone.
				Dispose( false );
			}

			public void Dispose()
			{
				Dispose( true );
				GC.SuppressFinalize( this );
			}

			private void Dispose( bool disposing )
			{
				if ( disposing )
				{
					// Cached items are detached only on explicit disposal. The handle is then
					// freed once and reset to default.
					DestroyRecords();
				}
				if ( !mIPTC.IsSatisfied() )
				{
					mIPTC.Free();
					mIPTC = default( IptcHandle );
				}
				GC.KeepAlive( this );
			}

			internal IPTCInfo()
			{
				mIPTC = IptcHandle.Create();
			}

			internal void LoadInfo( ImageLoader2 inImg )
			{
				string nError = null;
				if ( inImg != null && inImg.GetSource() != null )
				{
					mIPTC.LoadInfo( inImg.GetSource().NativeImage, out nError );
					GC.KeepAlive( this );
					GC.KeepAlive( inImg.GetSource() );
				}
				else
					nError = ManifestStrings.ResolveString( -42397101 );
				if ( nError != null )
					throw IGException.Create( nError );
			}

			private List<IPTCItem> mRecords = null;

			/// <summary>
			/// Wraps native items 0 through Count-1 in order. An unusable item handle throws before
			/// the list is stored, so the cache stays null and is rebuilt on the next access.
			/// </summary>
			private void CreateRecords()
			{
				if ( mRecords == null )
				{
					int nCount = Count;
					List<IPTCItem> nRecords = new List<IPTCItem>( nCount );
					for ( int ix = 0; ix < nCount; ix++ )
					{
						IptcItemHandle nRaw = mIPTC.GetItem( ix );
						if ( nRaw.IsSatisfied() )
							throw IGException.Create( ManifestStrings.ResolveString( -42396685 ) );
						nRecords.Add( new IPTCItem( nRaw, this ) );
					}
					GC.KeepAlive( this );
					mRecords = nRecords;
				}
			}

			private void DestroyRecords()
			{
				if ( mRecords != null )
				{
					foreach( IPTCItem nRec in mRecords )
						nRec.mRecord = default( IptcItemHandle );
					mRecords = null;
				}
			}

			/// <exclude/>
			[Category( "Operation" )]
			[Description( "An IPTC entry from the current graphic." )]
			public virtual IPTCItem this[int theIndex]
			{
				get
				{
					if ( theIndex < 0 )
						throw IGException.Create( ManifestStrings.ResolveString( -42396713 ) );
					CreateRecords();
					if ( theIndex >= mRecords.Count )
						throw IGException.Create( ManifestStrings.ResolveString( -42396992 ) );
					return mRecords[theIndex];
				}
			}

			/// <exclude/>
			[ Category( "Operation" )]
			[Description( "An IPTC entry from the current graphic." )]
			public virtual IPTCItem this[string theName]
			{
				get
				{
					CreateRecords();
					// The native IndexOf result is used directly as a list position. A negative or
					// out-of-range result returns null instead of throwing.
					int nIndex = mIPTC.IndexOf( theName );
					GC.KeepAlive( this );
					if ( nIndex < 0 || nIndex >= mRecords.Count )
						return null;
					return mRecords[nIndex];
				}
			}

			System.Collections.IEnumerator IEnumerable.GetEnumerator()
			{
				CreateRecords();
				return mRecords.GetEnumerator();
			}

			/// <exclude/>
			[Category( "Operation" )]
			[Description( "The number of IPTC items." )]
			public virtual int Count
			{
				get
				{
					int nItem = mIPTC.GetInt( 0 );
					GC.KeepAlive( this );
					return nItem;
				}
			}

			/// <exclude/>
			[Category( "Operation" )]
			[Description( "Adds or changes an item of IPTC information." )]
			public virtual IPTCItem Add( string inField, Boolean inReplace )
			{
				// The cache is built before native Add changes the native list, so the list
				// matches the native order that the later IndexOf and Insert rely on.
				CreateRecords();
				IPTCItem nIPTCItem = null;
				// When replacing, an existing wrapper is detached first and later given the new
				// handle, so callers holding it see the new field.
				if ( inReplace )
				{
					nIPTCItem = this[inField];
					if ( nIPTCItem != null )
						nIPTCItem.mRecord = default( IptcItemHandle );
				}
				IptcItemHandle nRecord = mIPTC.Add( inField, inReplace );
				if ( nRecord.IsSatisfied() )
					throw IGException.Create( ManifestStrings.ResolveString( -42397642 ) );
				IPTCItem nItem;
				if ( nIPTCItem != null )
				{
					nIPTCItem.mRecord = nRecord;
					nItem = nIPTCItem;
				}
				else
				{
					// A new wrapper goes where the native list now has the field. If native code
					// placed it at index 2 in a list of four, it is inserted at 2, and the old
					// items 2 and 3 move to 3 and 4.
					int nIndex = mIPTC.IndexOf( inField );
					mRecords.Insert( nIndex, new IPTCItem( nRecord, this ) );
					nItem = mRecords[nIndex];
				}
				GC.KeepAlive( this );
				return nItem;
			}

			/// <exclude/>
			[Category( "Operation" )]
			[Description( "Deletes an item of IPTC information." )]
			public virtual void Delete( string inField )
			{
				// Missing fields are ignored. The wrapper is detached before the native delete,
				// then removed from the list so that positions stay aligned.
				IPTCItem nItem = this[inField];
				if ( nItem != null )
				{
					nItem.mRecord = default( IptcItemHandle );
					mIPTC.DeleteItem( inField );
					GC.KeepAlive( this );
					mRecords.Remove( nItem );
				}
			}

			/// <exclude/>
			[Category( "Operation" )]
			[Description( "Combines an existing JPEG with the current IPTC information." )]
			public string Embed( string inPath )
			{
				string nError = null;
				mIPTC.EmbedString( inPath, out nError );
				GC.KeepAlive( this );
				if ( nError != null )
					throw IGException.Create( nError );
				return inPath;
			}

			/// <exclude/>
			[Category( "Operation" )]
			[Description( "Combines an existing JPEG with the current IPTC information." )]
			public byte[] Embed( byte[] inData )
			{
				IntPtr nItem;
				int nCount;
				string nError = null;
				// Native code returns a buffer and length. Inside the try block, the buffer is
				// freed in finally whether or not copying succeeds.
				mIPTC.EmbedData( inData, inData.Length, out nItem, out nCount, out nError );
				if ( nError != null )
					throw IGException.Create( nError );
				try
				{
					// A negative length is treated as empty, so the allocation cannot throw.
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

			/// <exclude/>
			[Category( "Operation" )]
			[Description( "Gets the value of a matching field." )]
			public string Value( string inField )
			{
				// Reads straight from the native handle without building or using the item cache.
				string nItem = mIPTC.GetValue( inField );
				GC.KeepAlive( this );
				return nItem;
			}

			/// <exclude/>
			[Category( "Operation" )]
			[Description( "Gets the values of all matching fields." )]
			public string Values( string inField, string inDelimiter )
			{
				string nItem = mIPTC.GetValues( inField, inDelimiter );
				GC.KeepAlive( this );
				return nItem;
			}
		}
	}
}
