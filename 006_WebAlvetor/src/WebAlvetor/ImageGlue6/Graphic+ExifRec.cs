/*
 * Represents one Exif record as a view onto a native record handle owned by its parent ExifData,
 * which creates it while building its record cache. Each getter checks the handle, reads one
 * native property by a fixed selector, and keeps the parent alive so the parent's handle is not
 * freed mid-call. The parent resets mRecord to detach the record when it drops its cache.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue6
{
	public partial class Graphic
	{
		[ComVisible( true )]
		[Guid( "B758C678-68BD-45ea-8AD2-8B3E85C36497" )]
		[ComDefaultInterface( typeof( Internal.IExifRec ) )]
		[Category( "Component" )]
		[Description( "An Exif metadata record, contained in some picture files." )]
		[ClassInterface( ClassInterfaceType.None )]
		public class ExifRec : System.ComponentModel.Component, Internal.IExifRec
		{
			Internal.IComFactory Internal.IExifRec.ComFactory
			{
				get { return Internal.ComFactory.Instance; }
			}

			/// <summary>
			/// The COM Text member returns Value, not Name.
			/// </summary>
			string Internal.IExifRec.Text
			{
				get
				{
					return Value;
				}
			}

			object Internal.IExifRec.Data
			{
				get
				{
					return Data;
				}
			}

			internal ExifRec( ExifRecordHandle inRecord, ExifData inParent )
			{
				// Rejects an unusable handle or a missing parent, so every constructed record
				// starts attached.
				if ( inRecord.IsSatisfied() )
					throw IGException.Create( ManifestStrings.ResolveString( -42396814 ) );
				if ( inParent == null )
					throw IGException.Create( ManifestStrings.ResolveString( -42396839 ) );
				mRecord = inRecord;
				mParent = inParent;
			}

			/// <summary>
			/// Internal so that ExifData can reset it to default when it discards its records.
			/// </summary>
			internal ExifRecordHandle mRecord;
			/// <summary>
			/// Kept so that the getters can keep the owning ExifData reachable, because that object
			/// frees the native Exif handle in Dispose or its finalizer.
			/// </summary>
			internal ExifData mParent;

			private void CheckRecord()
			{
				// Throws a resolved error when the handle reports IsSatisfied, as a detached
				// record may.
				if ( mRecord.IsSatisfied() )
					throw IGException.Create( ManifestStrings.ResolveString( -42396751 ) );
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "The Exif Tag ID." )]
			public virtual int Tag
			{
				get
				{
					CheckRecord();
					int nItem = mRecord.GetPropertyInt( 0 );
					GC.KeepAlive( mParent );
					return nItem;
				}
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "The Exif Name field." )]
			public virtual string Name
			{
				get
				{
					CheckRecord();
					string nItem = mRecord.GetPropertyString( 1 );
					GC.KeepAlive( mParent );
					return nItem;
				}
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "The Value of the Exif record." )]
			public virtual string Value
			{
				get
				{
					CheckRecord();
					string nItem = mRecord.GetPropertyString( 2 );
					GC.KeepAlive( mParent );
					return nItem;
				}
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "The original byte data of the Exif record." )]
			public virtual byte[] Data
			{
				get
				{
					CheckRecord();
					IntPtr nItem;
					int nCount;
					mRecord.GetData( out nItem, out nCount );
					GC.KeepAlive( mParent );
					try
					{
						// Copies nCount bytes from the native pointer. A zero pointer leaves a
						// zero-filled array, and copy errors go through IGException.Transcode.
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
}
