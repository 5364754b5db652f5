/*
 * Exposes the rendering settings of a Doc and turns the current area of its current page into raw
 * data, a Bitmap or a saved file. Most properties pass straight through to typed option getters
 * and setters on the wrapped native document. SaveCompression and SaveAppend are instead stored as
 * info entries on object 0 of the Doc. GetBitmap reads the resolution, rotation and colour
 * settings, and may switch the document to 8-bit RGB for the render. It puts the caller's settings
 * back afterwards. The only field is the Doc passed to the constructor, so every setting lives in
 * that Doc.
 */
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;

using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf6
{
	/// <exclude />
	[ Category ( "Component" ), Description ( "XRendering Class." )]
	internal class XRendering
	{
		// MEMBERS

		private Doc mDoc;

		// CONSTRUCTOR

		internal XRendering(Doc inDoc)
		{
			// The Doc is kept by reference, so every setting read or written here is that Doc's
			// own setting.
			mDoc = inDoc;
		}

		// PROPERTIES

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "The output resolution in dots per inch." ) ]
		public virtual double DotsPerInch
		{
			get
			{
				// GC.KeepAlive after the native call keeps mDoc reachable until the call has
				// returned, so the Doc cannot be collected while its inner object is still in use.
				// The accessors that call mDoc.mDoc directly all follow this pattern.
				double returnValue = mDoc.mDoc.GetOptionDouble(XMethod.DotsPerInch);
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			set
			{
				mDoc.mDoc.SetOptionDouble(XMethod.DotsPerInch, value);
				System.GC.KeepAlive(mDoc);
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "The horizontal output resolution in dots per inch." ) ]
		public virtual double DotsPerInchX
		{
			// GetBitmap sizes its bitmap from this value and DotsPerInchY, not from DotsPerInch.
			get
			{
				double returnValue = mDoc.mDoc.GetOptionDouble(XMethod.DotsPerInchX);
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			set
			{
				mDoc.mDoc.SetOptionDouble(XMethod.DotsPerInchX, value);
				System.GC.KeepAlive(mDoc);
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "The vertical output resolution in dots per inch." ) ]
		public virtual double DotsPerInchY
		{
			get
			{
				double returnValue = mDoc.mDoc.GetOptionDouble(XMethod.DotsPerInchY);
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			set
			{
				mDoc.mDoc.SetOptionDouble(XMethod.DotsPerInchY, value);
				System.GC.KeepAlive(mDoc);
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "A string representation of the output colorspace." ) ]
		public virtual string ColorSpace
		{
			get
			{
				// GetBitmap compares this value with "gray", ignoring case, and may overwrite it
				// for the length of a render.
				string returnValue = mDoc.mDoc.GetOptionString(XMethod.ColorSpace);
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			set
			{
				mDoc.mDoc.SetOptionString(XMethod.ColorSpace, value);
				System.GC.KeepAlive(mDoc);
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "The output bits per color channel." ) ]
		public virtual int BitsPerChannel
		{
			get
			{
				// A value of 1 here combined with a gray ColorSpace is the only case that
				// GetBitmap renders as a 1-bit indexed bitmap.
				int returnValue = mDoc.mDoc.GetOptionInt(XMethod.BitsPerChannel);
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			set
			{
				mDoc.mDoc.SetOptionInt(XMethod.BitsPerChannel, value);
				System.GC.KeepAlive(mDoc);
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "Whether to anti-alias text." ) ]
		public virtual bool AntiAliasText
		{
			get
			{
				// The native options hold booleans as integers. Any nonzero value reads as true,
				// and writes store 1 or 0.
				bool returnValue = mDoc.mDoc.GetOptionInt(XMethod.AntiAliasText) != 0;
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			set
			{
				mDoc.mDoc.SetOptionInt(XMethod.AntiAliasText, value ? 1 : 0);
				System.GC.KeepAlive(mDoc);
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "Whether to anti-alias polygons." ) ]
		public virtual bool AntiAliasPolygons
		{
			get
			{
				bool returnValue = mDoc.mDoc.GetOptionInt(XMethod.AntiAliasPolygons) != 0;
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			set
			{
				mDoc.mDoc.SetOptionInt(XMethod.AntiAliasPolygons, value ? 1 : 0);
				System.GC.KeepAlive(mDoc);
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "Whether to anti-alias images." ) ]
		public virtual bool AntiAliasImages
		{
			get
			{
				bool returnValue = mDoc.mDoc.GetOptionInt(XMethod.AntiAliasImages) != 0;
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			set
			{
				mDoc.mDoc.SetOptionInt(XMethod.AntiAliasImages, value ? 1 : 0);
				System.GC.KeepAlive(mDoc);
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "Whether to apply entire scene anti-aliasing." ) ]
		public virtual bool AntiAliasScene
		{
			get
			{
				bool returnValue = mDoc.mDoc.GetOptionInt(XMethod.AntiAliasScene) != 0;
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			set
			{
				mDoc.mDoc.SetOptionInt(XMethod.AntiAliasScene, value ? 1 : 0);
				System.GC.KeepAlive(mDoc);
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "Whether to save the alpha channel." ) ]
		public virtual bool SaveAlpha
		{
			get
			{
				// This is stored under the AlphaChannel option. When it is true, GetBitmap picks a
				// 32-bit ARGB format instead of 24-bit RGB.
				bool returnValue = mDoc.mDoc.GetOptionInt(XMethod.AlphaChannel) != 0;
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			set
			{
				mDoc.mDoc.SetOptionInt(XMethod.AlphaChannel, value ? 1 : 0);
				System.GC.KeepAlive(mDoc);
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "The output file quality factor for lossy compression (0 to 100)." ) ]
		public virtual int SaveQuality
		{
			get
			{
				// The value is passed through as given. This accessor does not clamp it to 0 to
				// 100.
				int returnValue = mDoc.mDoc.GetOptionInt(XMethod.SaveQuality);
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			set
			{
				mDoc.mDoc.SetOptionInt(XMethod.SaveQuality, value);
				System.GC.KeepAlive(mDoc);
			}
		}

		/// <exclude/>
		public enum Compression {None=0, G3=3, G4=4, LZW=5, AdobeFlate=8, Flate=32946, PackBits=32773}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "The type of compression to prefer when saving." ) ]
		public virtual Compression SaveCompression
		{
			get
			{
				// The value is read from the "ImageCompression" info entry on object 0 and cast
				// straight to the enum. A stored number with no matching member therefore comes
				// back as an unnamed enum value.
				return ((Compression)mDoc.GetInfoInt(0, "ImageCompression"));
			}
			set
			{
				// The member's integer value is written as decimal text, so LZW is stored as "5".
				mDoc.SetInfo(0, "ImageCompression", ((((int)(value)).ToString())));
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "Whether to append to (rather than overwrite) existing image files." ) ]
		public virtual bool SaveAppend
		{
			get
			{
				// This lives in the "AppendTIFF" info entry rather than a native option, and any
				// nonzero value reads as true. Both Save overloads pass it on at call time.
				return mDoc.GetInfoInt(0, "AppendTIFF") != 0;
			}
			set
			{
				mDoc.SetInfo(0, "AppendTIFF", (value ? "1" : "0"));
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "The path to the default Gray ICC color profile." ) ]
		public virtual string IccGray
		{
			get
			{
				// The value is held as plain text. Nothing here checks that the path points to a
				// file.
				string returnValue = mDoc.mDoc.GetOptionString(XMethod.IccGray);
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			set
			{
				mDoc.mDoc.SetOptionString(XMethod.IccGray, value);
				System.GC.KeepAlive(mDoc);
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "The path to the default RGB ICC color profile." ) ]
		public virtual string IccRgb
		{
			get
			{
				string returnValue = mDoc.mDoc.GetOptionString(XMethod.IccRgb);
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			set
			{
				mDoc.mDoc.SetOptionString(XMethod.IccRgb, value);
				System.GC.KeepAlive(mDoc);
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "The path to the default CMYK ICC color profile." ) ]
		public virtual string IccCmyk
		{
			get
			{
				string returnValue = mDoc.mDoc.GetOptionString(XMethod.IccCmyk);
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			set
			{
				mDoc.mDoc.SetOptionString(XMethod.IccCmyk, value);
				System.GC.KeepAlive(mDoc);
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "The path to the Output ICC color profile." ) ]
		public virtual string IccOutput
		{
			get
			{
				string returnValue = mDoc.mDoc.GetOptionString(XMethod.IccOutput);
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			set
			{
				mDoc.mDoc.SetOptionString(XMethod.IccOutput, value);
				System.GC.KeepAlive(mDoc);
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "Whether to apply overprint." ) ]
		public virtual bool Overprint
		{
			get
			{
				bool returnValue = mDoc.mDoc.GetOptionInt(XMethod.Overprint) != 0;
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			set
			{
				mDoc.mDoc.SetOptionInt(XMethod.Overprint, value ? 1 : 0);
				System.GC.KeepAlive(mDoc);
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "Whether to render fields and annotations." ) ]
		public virtual bool DrawAnnotations
		{
			get
			{
				bool returnValue = mDoc.mDoc.GetOptionInt(XMethod.DrawAnnotations) != 0;
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			set
			{
				mDoc.mDoc.SetOptionInt(XMethod.DrawAnnotations, value ? 1 : 0);
				System.GC.KeepAlive(mDoc);
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "The named separation." ) ]
		public virtual string NamedSeparation
		{
			get
			{
				string returnValue = mDoc.mDoc.GetOptionString(XMethod.NamedSeparation);
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			set
			{
				mDoc.mDoc.SetOptionString(XMethod.NamedSeparation, value);
				System.GC.KeepAlive(mDoc);
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "Halftone type and options." ) ]
		public virtual string DefaultHalftone
		{
			get
			{
				string returnValue = mDoc.mDoc.GetOptionString(XMethod.DefaultHalftone);
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			set
			{
				mDoc.mDoc.SetOptionString(XMethod.DefaultHalftone, value);
				System.GC.KeepAlive(mDoc);
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "Whether to use embedded halftones." ) ]
		public virtual bool UseEmbeddedHalftone
		{
			get
			{
				bool returnValue = mDoc.mDoc.GetOptionInt(XMethod.UseEmbeddedHalftone) != 0;
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			set
			{
				mDoc.mDoc.SetOptionInt(XMethod.UseEmbeddedHalftone, value ? 1 : 0);
				System.GC.KeepAlive(mDoc);
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "Whether pages should be automatically rotated." ) ]
		public virtual bool AutoRotate
		{
			get
			{
				bool returnValue = mDoc.mDoc.GetOptionInt(XMethod.AutoRotate) != 0;
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			set
			{
				mDoc.mDoc.SetOptionInt(XMethod.AutoRotate, value ? 1 : 0);
				System.GC.KeepAlive(mDoc);
			}
		}

		/// <exclude/>
		[ Category ( "Settings" ), Description ( "The log for the last render." ) ]
		public virtual string Log
		{
			get
			{
				// There is no setter, so this text changes only through the native document.
				string returnValue = mDoc.mDoc.GetOptionString(XMethod.Log);
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
		}

		// METHODS

		/// <exclude/>
		[ Category ( "Operation" ), Description ( "Renders and saves the current area of the current page as data." ) ]
		public virtual byte[] GetData(string name)
		{
			// The name goes to the renderer together with the native document. The output uses
			// whatever options are set at the time of the call.
			byte[] returnValue = XUtils.RenderGetData(mDoc.mDoc, name);
			System.GC.KeepAlive(mDoc);
			return returnValue;
		}

		/// <exclude/>
		[ Description ( "Renders and saves the current area of the current page to a Bitmap." ) ]
		[ Category ( "Operation" ) ]
		public virtual Bitmap GetBitmap()
		{
			// Both axis resolutions are read first, because the pixel size of the bitmap is worked
			// out here and handed to the renderer.
			double dotsPerInchX = DotsPerInchX;
			double dotsPerInchY = DotsPerInchY;
			DirectRect mediaBox = mDoc.Rect.DirectRect;
			// Points are converted to pixels at 72 per inch and truncated toward zero. A 612 by
			// 792 point rect at 150 dpi gives 1275 by 1650. At 96 dpi, 100 points gives 133.33,
			// which is cut to 133.
			int width = (int)(mediaBox.Width * dotsPerInchX / 72);
			int height = (int)(mediaBox.Height * dotsPerInchY / 72);
			// The rotation comes from the current page's info, while the size above comes from the
			// Doc's current rect.
			int rotate = mDoc.GetInfoInt ( mDoc.Page, "Rotate" );
			// Only quarter turns swap the axes, and only when AutoRotate is on. 90 and 270 both
			// leave a remainder of 90, and -90 leaves -90, whose absolute value is 90. 0 and 180
			// leave 0 and keep the size as it is.
			if ((System.Math.Abs(rotate % 180)) == 90 && AutoRotate)
			{
				int aux = width;
				width = height;
				height = aux;
			}
			string colorSpace = ColorSpace;
			int bitsPerChannel = BitsPerChannel;
			// The 1-bit indexed format is kept only when the document is already set to 1 bit per
			// channel in gray. This variable also tells the finally block whether any settings
			// were overwritten.
			PixelFormat pixelFormat = PixelFormat.Format1bppIndexed;
			try
			{
				// A null colour space compares as unequal to "gray", so it also takes this path.
				// Here the document is switched to 8-bit RGB to line up with the 24-bit or 32-bit
				// format chosen next.
				if ((bitsPerChannel != 1) || ((string.Compare(colorSpace, "gray", System.StringComparison.OrdinalIgnoreCase)) != 0))
				{
					ColorSpace = "rgb";
					BitsPerChannel = 8;
					pixelFormat = (SaveAlpha ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb);
				}
				// Width and height already include any swap made for rotation.
				Bitmap returnValue = XUtils.RenderGetBitmap(mDoc.mDoc, width, height, pixelFormat);
				System.GC.KeepAlive(mDoc);
				return returnValue;
			}
			finally
			{
				// This runs even if the render throws, writing back the ColorSpace and
				// BitsPerChannel captured before the try. It is skipped when nothing was changed.
				if (pixelFormat != PixelFormat.Format1bppIndexed)
				{
					ColorSpace = colorSpace;
					BitsPerChannel = bitsPerChannel;
				}
			}
		}

		/// <exclude/>
		[ Category ( "Operation" ), Description ( "Renders and saves the current area of the current page as a file." ) ]
		public virtual void Save(string path)
		{
			// SaveAppend is read at the moment of the call, so set it beforehand to choose whether
			// an existing file is appended to.
			XUtils.RenderSave(mDoc.mDoc, path, SaveAppend);
			System.GC.KeepAlive(mDoc);
		}

		/// <exclude/>
		[ Category ( "Operation" ), 
			Description ( "Renders and saves the current area of the current page to a stream." ) ]
		public virtual void Save(string name, Stream stream)
		{
			// This works like the path overload but sends output to the caller's stream with the
			// given name. This method does not close the stream.
			XUtils.RenderSave(mDoc.mDoc, name, stream, SaveAppend);
			System.GC.KeepAlive(mDoc);
		}
	}
}
