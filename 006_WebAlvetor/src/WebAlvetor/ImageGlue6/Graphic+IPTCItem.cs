/*
 * Represents one IPTC dataset as a view onto a native item handle owned by its parent IPTCInfo,
 * which creates, re-points and detaches it as the item list changes. Getters and the Text setter
 * check the handle, call native code with a fixed property selector, and keep the parent alive so
 * its handle is not freed during the call. Text is the only writable property, and Data returns a
 * managed copy of the raw bytes.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue6
{
	public partial class Graphic
	{
		[ComVisible( true )]
		[Guid( "4BF4B8F8-D161-48b6-BCE6-E9E8E2EFB88E" )]
		[ComDefaultInterface( typeof( Internal.IIPTCItem ) )]
		[Category( "Component" )]
		[Description( "An individual item within an IPTC record (IPTC-NAA Information Interchange Model Version 4)." )]
		[ClassInterface( ClassInterfaceType.None )]
		public class IPTCItem : Internal.IIPTCItem
		{
			Internal.IComFactory Internal.IIPTCItem.ComFactory
			{
				get { return Internal.ComFactory.Instance; }
			}

			object Internal.IIPTCItem.Data
			{
				get
				{
					return Data;
				}
			}

			internal IPTCItem( IptcItemHandle inRecord, IPTCInfo inParent )
			{
				// Rejects an unusable handle or a missing parent, so every item starts attached.
				if ( inRecord.IsSatisfied() )
					throw IGException.Create( ManifestStrings.ResolveString( -42397673 ) );
				if ( inParent == null )
					throw IGException.Create( ManifestStrings.ResolveString( -42396839 ) );
				mRecord = inRecord;
				mParent = inParent;
			}

			/// <summary>
			/// Reassigned by IPTCInfo.Add when replacing, and reset to default on delete or
			/// disposal. CheckRecord guards every use.
			/// </summary>
			internal IptcItemHandle mRecord;
			internal IPTCInfo mParent;

			private void CheckRecord()
			{
				// Throws a resolved error when the handle reports IsSatisfied, as it may after
				// detaching.
				if ( mRecord.IsSatisfied() )
					throw IGException.Create( ManifestStrings.ResolveString( -42397582 ) );
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "The IPTC DataSet ID." )]
			public virtual int DataSet
			{
				get
				{
					CheckRecord();
					int nItem = mRecord.GetPropInt( 0 );
					GC.KeepAlive( mParent );
					return nItem;
				}
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "The IPTC Record ID." )]
			public virtual int Record
			{
				get
				{
					CheckRecord();
					int nItem = mRecord.GetPropInt( 1 );
					GC.KeepAlive( mParent );
					return nItem;
				}
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "The name of the field." )]
			public virtual string Name
			{
				get
				{
					CheckRecord();
					string nItem = mRecord.GetPropString( 2 );
					GC.KeepAlive( mParent );
					return nItem;
				}
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "The text held within the IPTC field." )]
			public virtual string Text
			{
				get
				{
					CheckRecord();
					string nItem = mRecord.GetPropString( 3 );
					GC.KeepAlive( mParent );
					return nItem;
				}
				set
				{
					CheckRecord();
					// Writes straight to the native item. No value is held on the managed side.
					mRecord.SetPropString( 3, value );
					GC.KeepAlive( mParent );
				}
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "The data held within the IPTC field." )]
			public virtual byte[] Data
			{
				get
				{
					CheckRecord();
					IntPtr nItem;
					int nCount;
					// The buffer returned here is freed in the finally block after copying, even
					// if the copy throws. The parent is kept alive until that free is done.
					mRecord.GetData( out nItem, out nCount );
					try
					{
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
						GC.KeepAlive( mParent );
					}
				}
			}
		}
	}
}
