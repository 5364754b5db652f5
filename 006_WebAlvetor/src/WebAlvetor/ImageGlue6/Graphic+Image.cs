/*
 * Holds a snapshot of one image's properties, read from an ImageLoader2 in the constructor at
 * whichever frame the loader currently points to. Graphic creates these while loading, and the
 * values stay fixed after the loader is disposed. Each public property only returns a stored
 * field, or in one case formats it.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace WebAlvetor.ImageGlue6
{
	public partial class Graphic
	{
		[ComVisible( true )]
		[Guid("70D3F4F4-463E-418d-A3F7-99FFD0870C4B")]
		[ComDefaultInterface( typeof( Internal.IGraphicImage ) )]
		[Category( "Component" )]
		[Description( "This object contains basic image properties." )]
		[ClassInterface( ClassInterfaceType.None )]
		public class Image : System.ComponentModel.Component, Internal.IGraphicImage
		{
			Internal.IComFactory Internal.IGraphicImage.ComFactory
			{
				get { return Internal.ComFactory.Instance; }
			}

			/// <summary>
			/// COM sees Resolution truncated to an int, so 72.9 becomes 72.
			/// </summary>
			int Internal.IGraphicImage.Resolution
			{
				get
				{
					return (int)this.Resolution;
				}
			}

			internal Image( ImageLoader2 inImage )
			{
				// Every value is copied now because the loader is disposed once loading ends, and
				// later reads never touch it.
				mDepth = inImage.GetPageCount();
				mResolution = inImage.GetDpiX();
				// The viewport is stored only in its string form.
				mRectangle = inImage.GetViewport().GetString();
				mRotation = inImage.GetFrameCount();
				mTime = inImage.GetDuration();
				mWidth = inImage.GetPixelWidth();
				mHeight = inImage.GetPixelHeight();
				mColorProfile = inImage.HasAlpha();
				mColorSpace = inImage.GetColorSpace().ToString();
			}

			private int mDepth;
			private double mResolution;
			private string mRectangle;
			private int mRotation;
			private int mTime;
			private int mWidth;
			private int mHeight;
			private bool mColorProfile;
			private string mColorSpace;

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "The natural color depth of the image." )]
			public virtual string Depth
			{
				get
				{
					// The stored integer is converted to a name by ValueParser2 on each read.
					return ValueParser2.GetBitDepthName( mDepth );
				}
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "The natural resolution of the image." )]
			public virtual double Resolution
			{
				get { return mResolution; }
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "The color space of the image." )]
			public virtual string ColorSpace
			{
				get { return mColorSpace; }
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "Whether the image contains an embedded color profile." )]
			public virtual bool ColorProfile
			{
				get { return mColorProfile; }
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "The natural rectangle of the image." )]
			public virtual string Rectangle
			{
				get { return mRectangle; }
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "The natural width of the image." )]
			public virtual int Width
			{
				get { return mWidth; }
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "The natural height of the image." )]
			public virtual int Height
			{
				get { return mHeight; }
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "The rotation (in degrees) required to properly view this image." )]
			public virtual int Rotation
			{
				get { return mRotation; }
			}

			/// <exclude/>
			[Category( "Settings" )]
			[Description( "The length of the media in seconds." )]
			public virtual double Time
			{
				// The stored int is widened to double, so there are never fractional seconds.
				get { return mTime; }
			}
		}
	}
}
