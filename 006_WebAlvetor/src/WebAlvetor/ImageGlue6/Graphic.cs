/*
 * Loads an image from a file, byte array or stream through a temporary ImageLoader2 and keeps what
 * it learned: the format name, a set of Image snapshots and, when requested, Exif and IPTC
 * metadata. Each load clears earlier results but keeps the AutoRotate and ReadImages choices. It
 * applies the ReadExif and ReadIPTC flags to the loader before loading, then reads metadata and
 * builds the snapshots while the loader is still open. Caught load failures are stored instead of
 * thrown and mark the graphic as not drawable. COM clients use explicit interface members with
 * 1-based indexes.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue6
{
	[ComVisible( true )]
	[Guid( "8BCF3878-BED3-4c63-8429-55B583E28B3F" )]
	[ComDefaultInterface( typeof( Internal.IGraphic ) )]
	[ProgId( "ImageGlue7.Graphic" )]
	[Category( "Component" )]
	[Description( "An object that allows you to access information about images." )]
	[ClassInterface( ClassInterfaceType.None )]
	public partial class Graphic : Component, Internal.IGraphic, System.Collections.IEnumerable
	{
		Internal.IComFactory Internal.IGraphic.ComFactory
		{
			get { return Internal.ComFactory.Instance; }
		}

		/// <exclude/>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private Image[] mImages = null;
		/// <exclude/>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mReadIPTC = false;
		/// <exclude/>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mReadExif = false;
		/// <exclude/>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mReadImages = true;
		/// <exclude/>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mAutoRotate = true;
		/// <exclude/>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private bool mDrawable = true;
		/// <exclude/>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private string mFormat = String.Empty;
		/// <exclude/>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private IPTCInfo mIPTCInfo = null;
		/// <exclude/>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private ExifData mExifInfo = null;
		/// <exclude/>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private string mException = null;
		/// <exclude/>
		[Category( "Operation" )]
		[Description( "A graphic image representing a particular image within the current graphic." )]
		public virtual Image this[int ix]
		{
			get
			{
				// Indexes at or past Count, or any index before a load, return null.
				return ( mImages != null && ix < mImages.Length ) ? mImages[ix] : null;
			}
		}

		object Internal.IGraphic.this[int key]
		{
			get 
			{
				// COM index 1 maps to image 0.
				return this[key - 1];
			}
		}

		System.Collections.IEnumerator Internal.IGraphic.GetEnumerator()
		{
			return ( (System.Collections.IEnumerable)this ).GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			if ( mImages != null )
				return mImages.GetEnumerator();
			// Before any load, enumeration yields nothing instead of failing.
			return new Image[0].GetEnumerator();
		}

		void Internal.IGraphic.SetData( object data, string type )
		{
			SetData( (byte[])data, type );
		}

		protected override void Dispose( bool disposing )
		{
			// Image snapshots are disposed only on explicit disposal. The Exif and IPTC objects
			// are not disposed here.
			if ( disposing && mImages != null )
			{
				for ( int ix = 0; ix < mImages.Length; ix++ )
					if ( mImages[ix] != null )
						mImages[ix].Dispose();
				mImages = null;
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The number of images in the graphic.
		/// </summary>
		[Category( "Operation" )]
		[Description( "The number of images in the graphic." )]
		public virtual int Count
		{
			get
			{
				return mImages != null ? mImages.Length : 0;
			}
		}

		object Internal.IGraphic.IPTC
		{
			get
			{
				return IPTC;
			}
		}

		object Internal.IGraphic.Exif
		{
			get
			{
				return Exif;
			}
		}

		/// <exclude/>
		[Category( "Settings" )]
		[Description( "Whether to look for IPTC metadata." )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public virtual bool ReadIPTC
		{
			get { return mReadIPTC; }
			set { mReadIPTC = value; }
		}

		/// <exclude/>
		[Category( "Settings" )]
		[Description( "Whether to look for Exif metadata." )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public virtual bool ReadExif
		{
			get { return mReadExif; }
			set { mReadExif = value; }
		}

		/// <exclude/>
		[Category( "Settings" )]
		[Description( "Whether to look for multiple images." )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public virtual bool ReadImages
		{
			get { return mReadImages; }
			set { mReadImages = value; }
		}

		/// <exclude/>
		[Category( "Settings" )]
		[Description( "The human readable name of the format." )]
		public virtual string Format
		{
			get { return mFormat; }
		}

		/// <exclude/>
		[Category( "Settings" )]
		[Description( "Whether the graphic is drawable." )]
		public virtual bool Drawable
		{
			get { return mDrawable; }
		}

		/// <exclude/>
		[Category( "Settings" )]
		[Description( "Whether to use the desired rotation when returning image dimensions." )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public virtual bool AutoRotate
		{
			get { return mAutoRotate; }
			set { mAutoRotate = value; }
		}

		/// <exclude/>
		[Category( "Settings" )]
		[Description( "An object containing a collection of IPTC Items." )]
		public virtual IPTCInfo IPTC
		{
			get
			{
				// Created on first access even when nothing was loaded, so this getter never
				// returns null. Clear drops it, so the next load starts with a new object.
				if ( mIPTCInfo == null )
					mIPTCInfo = new IPTCInfo();
				return mIPTCInfo;
			}
		}

		/// <exclude/>
		[Category( "Settings" )]
		[Description( "An object containing ExifData properties including a collection of Exif Records." )]
		public virtual ExifData Exif
		{
			get
			{
				if ( mExifInfo == null )
					mExifInfo = new ExifData();
				return mExifInfo;
			}
		}

		/// <exclude/>
		[Category( "Operation" )]
		[Description( "Clears the graphic object." )]
		public virtual void Clear()
		{
			if ( mImages != null )
			{
				for ( int ix = 0; ix < mImages.Length; ix++ )
					if ( mImages[ix] != null )
						mImages[ix].Dispose();
				mImages = null;
			}
			// Clear resets AutoRotate and ReadImages to true, so any other value must be set again
			// after a call to Clear. ReadExif and ReadIPTC are not reset. The stored exception message is
			// kept as well.
			mAutoRotate = true;
			mReadImages = true;
			mDrawable = true;
			mFormat = String.Empty;
			mIPTCInfo = null;
			mExifInfo = null;
		}

		// Clears the graphic but keeps the AutoRotate and ReadImages values that Clear resets.
		private void ClearKeepingLoadOptions()
		{
			// Saves the two options that Clear resets, so a caller's choices survive each new
			// load.
			bool autoRotate = mAutoRotate, readImages = mReadImages;
			Clear();
			mAutoRotate = autoRotate;
			mReadImages = readImages;
		}

		/// <exclude/>
		[Category( "Operation" )]
		[Description( "Assigns a file to the graphic object." )]
		public virtual void SetFile( string inFile )
		{
			try
			{
				ClearKeepingLoadOptions();
				// A missing file is not an error: the graphic stays cleared with no images, and
				// Drawable stays true.
				if ( System.IO.File.Exists( inFile ) )
				{
					// The loader is disposed when this block ends, so LoadMetaData and
					// CreateImages must copy out everything needed later before then.
					using ( ImageLoader2 image = new ImageLoader2() )
					{
						// Order matters here: the read flags go into the loader's options before
						// Load, and metadata and snapshots are taken after it.
						this.SetPreLoadProperties( image );
						image.Load( inFile );
						this.LoadMetaData( image );
						this.CreateImages( image );
					}
				}
			}
			catch ( WebAlvetor.ImageGlue.Internal.IGException e )
			{
				// The message is kept in mException, and the only visible sign of failure is
				// Drawable becoming false. Images loaded before the failure are not kept, since
				// the clear already ran.
				mException = e.Message;
				mDrawable = false;
			}
		}

		/// <exclude/>
		[Category( "Operation" )]
		[Description( "Assigns raw data to the graphic object." )]
		public virtual void SetData( byte[] inData, string inType )
		{
			try
			{
				ClearKeepingLoadOptions();
				using ( ImageLoader2 image = new ImageLoader2() )
				{
					this.SetPreLoadProperties( image );
					image.Load( inData, inType );
					this.LoadMetaData( image );
					this.CreateImages( image );
				}
			}
			catch ( WebAlvetor.ImageGlue.Internal.IGException e )
			{
				mException = e.Message;
				mDrawable = false;
			}
		}

		/// <exclude/>
		[Category( "Operation" )]
		[Description( "Assigns raw data to the graphic object." )]
		public virtual void SetStream( System.IO.Stream inStream, string inType )
		{
			try
			{
				ClearKeepingLoadOptions();
				using ( ImageLoader2 image = new ImageLoader2() )
				{
					this.SetPreLoadProperties( image );
					image.Load( inStream, inType );
					this.LoadMetaData( image );
					this.CreateImages( image );
				}
			}
			catch ( WebAlvetor.ImageGlue.Internal.IGException e )
			{
				mException = e.Message;
				mDrawable = false;
			}
		}

		private void CreateImages( ImageLoader2 inImage )
		{
			if ( inImage != null )
			{
				// Stores the format name and passes AutoRotate to the source's SetSmoothing.
				mFormat = inImage.GetFormatName();
				inImage.GetSource().SetSmoothing( AutoRotate );
				if ( ReadImages )
				{
					// GetBitDepth() sets the number of snapshots, and frames are selected 1-based.
					// A value of 3 selects frames 1, 2 and 3 into mImages[0] to mImages[2].
					mImages = new Image[inImage.GetBitDepth()];
					for ( int ix = 1; ix <= inImage.GetBitDepth(); ix++ )
					{
						inImage.SetCurrentFrame( ix );
						// Each frame is selected and refreshed before the Image constructor reads
						// from the loader.
						inImage.RefreshLayout();
						mImages[ix - 1] = new Image( inImage );
					}
				}
				else
				{
					// Without ReadImages, only one snapshot is taken, at the loader's current
					// frame.
					mImages = new Image[1];
					mImages[0] = new Image( inImage );
				}
			}
		}

		/// <exclude/>
		internal void SetPreLoadProperties( ImageLoader2 inImage )
		{
			// Sets an export flag on the loader's options for each kind of metadata requested. The
			// flags must be in place before Load is called.
			if ( ReadExif )
				inImage.GetOptions().SetFlag( ExportFormat.Exif, true );
			if ( ReadIPTC )
				inImage.GetOptions().SetFlag( ExportFormat.IPTC, true );
		}

		/// <exclude/>
		internal void LoadMetaData( ImageLoader2 inImage )
		{
			// Any metadata error is swallowed, so a bad Exif or IPTC block does not stop the
			// snapshots from being created.
			try
			{
				if ( ReadExif )
					Exif.LoadInfo( inImage );
				if ( ReadIPTC )
					IPTC.LoadInfo( inImage );
			}
			catch { }
		}
	}
}
