using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf7.Atoms;
using WebAlvetor.ABCpdf7.Objects;
using WebAlvetor.ABCpdf8.Internal;


using Math = System.Math;

namespace WebAlvetor.ABCpdf7
{
	/// <summary>
	/// XRendering class.
	/// </summary>
	[Category("Component")]
	[Description("XRendering Class.")]
	internal class XRendering
	{
		/// <summary>
		/// The wrapper document whose native inner document receives every rendering option and
		/// call.
		/// </summary>
		Doc mDoc;
		internal XRendering(Doc inDoc)
		{
			mDoc = inDoc;
		}

		#region Options

		/// <summary>
		/// An enum specifying the available compression methods.
		/// </summary>
		public enum Compression
		{
			/// <summary>
			/// No compression.
			/// </summary>
			None = 0,
			/// <summary>
			/// G3 CCITT RLE compression.
			/// </summary>
			G3 = 3,
			/// <summary>
			/// G4 CCITT RLE compression.
			/// </summary>
			G4 = 4,
			/// <summary>
			/// LZW compression.
			/// </summary>
			LZW = 5,
			/// <summary>
			/// Adobe Flate/Zlib compression.
			/// </summary>
			AdobeFlate = 8,
			/// <summary>
			/// Flate/Zlib compression.
			/// </summary>
			Flate = 32946,
			/// <summary>
			/// PackBits compression.
			/// </summary>
			PackBits = 32773,
		}

		/// <summary>
		/// The output resolution in dots per inch. 
		/// </summary>
		[Category("Settings")]
		[Description("The output resolution in dots per inch.")]
		public virtual double DotsPerInch
		{
			// GC.KeepAlive keeps the wrapper Doc reachable until the native call on its inner
			// document returns. Without it, the wrapper could be finalized in the middle of the
			// call. The same pattern is used by every accessor below.
			get { double v = mDoc.mDoc.GetOptionDouble(WebAlvetor.ABCpdf8.Internal.XMethod.DotsPerInch); GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionDouble(WebAlvetor.ABCpdf8.Internal.XMethod.DotsPerInch, value); GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// The horizontal output resolution in dots per inch. 
		/// </summary>
		[Category("Settings")]
		[Description("The horizontal output resolution in dots per inch.")]
		public virtual double DotsPerInchX
		{
			get { double v = mDoc.mDoc.GetOptionDouble(WebAlvetor.ABCpdf8.Internal.XMethod.DotsPerInchX); GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionDouble(WebAlvetor.ABCpdf8.Internal.XMethod.DotsPerInchX, value); GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// The vertical output resolution in dots per inch. 
		/// </summary>
		[Category("Settings")]
		[Description("The vertical output resolution in dots per inch.")]
		public virtual double DotsPerInchY
		{
			get { double v = mDoc.mDoc.GetOptionDouble(WebAlvetor.ABCpdf8.Internal.XMethod.DotsPerInchY); GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionDouble(WebAlvetor.ABCpdf8.Internal.XMethod.DotsPerInchY, value); GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// A string representation of the output colorspace.
		/// </summary>
		[Category("Settings")]
		[Description("A string representation of the output colorspace.")]
		public virtual string ColorSpace
		{
			get { string v = mDoc.mDoc.GetOptionString(WebAlvetor.ABCpdf8.Internal.XMethod.ColorSpace); GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionString(WebAlvetor.ABCpdf8.Internal.XMethod.ColorSpace, value); GC.KeepAlive(mDoc); }
		}
		
		/// <summary>
		/// The output bits per color channel. 
		/// </summary>
		[Category("Settings")]
		[Description("The output bits per color channel.")]
		public virtual int BitsPerChannel
		{
			get { int v = mDoc.mDoc.GetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.BitsPerChannel); GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.BitsPerChannel, value); GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// Whether to anti-alias text. 
		/// </summary>
		[Category("Settings")]
		[Description("Whether to anti-alias text.")]
		public virtual bool AntiAliasText
		{
			get { bool v = mDoc.mDoc.GetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.AntiAliasText) != 0; GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.AntiAliasText, value ? 1 : 0); GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// Whether to anti-alias polygons. 
		/// </summary>
		[Category("Settings")]
		[Description("Whether to anti-alias polygons.")]
		public virtual bool AntiAliasPolygons
		{
			get { bool v = mDoc.mDoc.GetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.AntiAliasPolygons) != 0; GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.AntiAliasPolygons, value ? 1 : 0); GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// Whether to anti-alias images. 
		/// </summary>
		[Category("Settings")]
		[Description("Whether to anti-alias images.")]
		public virtual bool AntiAliasImages
		{
			get { bool v = mDoc.mDoc.GetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.AntiAliasImages) != 0; GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.AntiAliasImages, value ? 1 : 0); GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// Whether to apply entire scene anti-aliasing.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to apply entire scene anti-aliasing.")]
		public virtual bool AntiAliasScene
		{
			get { bool v = mDoc.mDoc.GetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.AntiAliasScene) != 0; GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.AntiAliasScene, value ? 1 : 0); GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// Whether to save the alpha channel.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to save the alpha channel.")]
		public virtual bool SaveAlpha
		{
			get { bool v = mDoc.mDoc.GetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.AlphaChannel) != 0; GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.AlphaChannel, value ? 1 : 0); GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// The output file quality factor for lossy compression (0 to 100). 
		/// </summary>
		[Category("Settings")]
		[Description("The output file quality factor for lossy compression (0 to 100).")]
		public virtual int SaveQuality
		{
			get { int v = mDoc.mDoc.GetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.SaveQuality); GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.SaveQuality, value); GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// The type of compression to prefer when saving.
		/// </summary>
		[Category("Settings")]
		[Description("The type of compression to prefer when saving.")]
		public virtual Compression SaveCompression
		{
			// Compression is stored as a document info value on object 0 rather than as a render
			// option. The enum values are cast straight to and from that integer.
			get { return (Compression)mDoc.GetInfoInt(0, "ImageCompression"); }
			set { mDoc.SetInfo(0, "ImageCompression", (int)value); }
		}

		/// <summary>
		/// Whether to append to (rather than overwrite) existing image files. 
		/// </summary>
		[Category("Settings")]
		[Description("Whether to append to (rather than overwrite) existing image files.")]
		public virtual bool SaveAppend
		{
			get { return mDoc.GetInfoInt(0, "AppendTIFF") != 0; }
			// The value is written as the string "1" or "0". The getter reads it back as an
			// integer, and any nonzero value counts as true.
			set { mDoc.SetInfo(0, "AppendTIFF", value ? "1" : "0"); }
		}

		/// <summary>
		/// The path to the default Gray ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the default Gray ICC color profile.")]
		public virtual string IccGray
		{
			get { string v = mDoc.mDoc.GetOptionString(WebAlvetor.ABCpdf8.Internal.XMethod.IccGray); GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionString(WebAlvetor.ABCpdf8.Internal.XMethod.IccGray, value); GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// The path to the default RGB ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the default RGB ICC color profile.")]
		public virtual string IccRgb
		{
			get { string v = mDoc.mDoc.GetOptionString(WebAlvetor.ABCpdf8.Internal.XMethod.IccRgb); GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionString(WebAlvetor.ABCpdf8.Internal.XMethod.IccRgb, value); GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// The path to the default CMYK ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the default CMYK ICC color profile.")]
		public virtual string IccCmyk
		{
			get { string v = mDoc.mDoc.GetOptionString(WebAlvetor.ABCpdf8.Internal.XMethod.IccCmyk); GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionString(WebAlvetor.ABCpdf8.Internal.XMethod.IccCmyk, value); GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// The path to the Output ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the Output ICC color profile.")]
		public virtual string IccOutput
		{
			get { string v = mDoc.mDoc.GetOptionString(WebAlvetor.ABCpdf8.Internal.XMethod.IccOutput); GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionString(WebAlvetor.ABCpdf8.Internal.XMethod.IccOutput, value); GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// Whether to apply overprint.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to apply overprint.")]
		public virtual bool Overprint
		{
			get { bool v = mDoc.mDoc.GetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.Overprint) != 0; GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.Overprint, value ? 1 : 0); GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// Whether to render fields and annotations.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to render fields and annotations.")]
		public virtual bool DrawAnnotations
		{
			get { bool v = mDoc.mDoc.GetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.DrawAnnotations) != 0; GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.DrawAnnotations, value ? 1 : 0); GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// The named separation.
		/// </summary>
		[Category("Settings")]
		[Description("The named separation.")]
		public virtual string NamedSeparation
		{
			get { string v = mDoc.mDoc.GetOptionString(WebAlvetor.ABCpdf8.Internal.XMethod.NamedSeparation); GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionString(WebAlvetor.ABCpdf8.Internal.XMethod.NamedSeparation, value); GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// Halftone type and options.
		/// </summary>
		[Category("Settings")]
		[Description("Halftone type and options.")]
		public virtual string DefaultHalftone
		{
			get { string v = mDoc.mDoc.GetOptionString(WebAlvetor.ABCpdf8.Internal.XMethod.DefaultHalftone); GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionString(WebAlvetor.ABCpdf8.Internal.XMethod.DefaultHalftone, value); GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// Whether to use embedded halftones.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to use embedded halftones.")]
		public virtual bool UseEmbeddedHalftone
		{
			get { bool v = mDoc.mDoc.GetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.UseEmbeddedHalftone) != 0; GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.UseEmbeddedHalftone, value ? 1 : 0); GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// Whether pages should be automatically rotated.
		/// </summary>
		[Category("Settings")]
		[Description("Whether pages should be automatically rotated.")]
		public virtual bool AutoRotate
		{
			get { bool v = mDoc.mDoc.GetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.AutoRotate) != 0; GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.AutoRotate, value ? 1 : 0); GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// Number of strips to generate when writing a tiff file.
		/// </summary>
		[Category("Settings")]
		[Description("Number of strips to generate when writing a tiff file.")]
		public virtual int NumTiffStrips
		{
			get { int v = mDoc.mDoc.GetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.NumTiffStrips); GC.KeepAlive(mDoc); return v; }
			set { mDoc.mDoc.SetOptionInt(WebAlvetor.ABCpdf8.Internal.XMethod.NumTiffStrips, value); GC.KeepAlive(mDoc); }
		}

		/// <summary>
		/// The log for the last render.
		/// </summary>
		[Category("Settings")]
		[Description("The log for the last render.")]
		public virtual string Log
		{
			get { string v = mDoc.mDoc.GetOptionString(WebAlvetor.ABCpdf8.Internal.XMethod.Log); GC.KeepAlive(mDoc); return v; }
		}

		#endregion

		/// <summary>
		/// Renders and saves the current area of the current page as data.
		/// </summary>
		[Category("Operation")]
		[Description("Renders and saves the current area of the current page as data.")]
		public virtual byte[] GetData(string name)
		{
			// The name is passed through to the renderer together with the current area of the
			// current page.
			byte[] v = XUtils.RenderGetData(mDoc.mDoc, name); GC.KeepAlive(mDoc); return v;
		}

		/// <summary>
		/// Renders and saves the current area of the current page to a Bitmap.
		/// </summary>
		[Category("Operation")]
		[Description("Renders and saves the current area of the current page to a Bitmap.")]
		public virtual System.Drawing.Bitmap GetBitmap()
		{
			double dpix = DotsPerInchX;
			double dpiy = DotsPerInchY;
			DirectRect rct = mDoc.Rect.DirectRect;
			double width = rct.Width;
			double height = rct.Height;
			// A PDF point is 1/72 inch, so the pixel size is points times dpi over 72, truncated
			// toward zero. For example, a 612 by 792 point area at 150 by 150 dpi gives 1275 by
			// 1650 pixels.
			int iwidth = (int)(width * dpix / 72d);
			int iheight = (int)(height * dpiy / 72d);
			int rotate = mDoc.GetInfoInt(mDoc.Page, "Rotate");
			// A page rotated by 90 or 270 degrees, negative values included, renders with its
			// width and height exchanged, but only when AutoRotate is on. With AutoRotate off, the
			// bitmap keeps the unrotated size.
			if (Math.Abs(rotate % 180) == 90 && (AutoRotate == true))
			{
				int swap = iwidth;
				iwidth = iheight;
				iheight = swap;
			}
			string cs = ColorSpace;
			int bpc = BitsPerChannel;
			System.Drawing.Imaging.PixelFormat pf = System.Drawing.Imaging.PixelFormat.Format1bppIndexed;
			try
			{
				// Only 1 bit per channel GRAY keeps the 1bpp indexed format. Every other
				// combination is forced to 8 bit RGB for the render, since the bitmap formats used
				// here are 24bpp RGB or 32bpp ARGB.
				if (bpc != 1 || string.Compare(cs, "GRAY", StringComparison.OrdinalIgnoreCase) != 0)
				{
					ColorSpace = "rgb";
					BitsPerChannel = 8;
					// Alpha requires the 32bpp ARGB format; without SaveAlpha, 24bpp RGB is
					// enough.
					pf = SaveAlpha ? System.Drawing.Imaging.PixelFormat.Format32bppArgb : System.Drawing.Imaging.PixelFormat.Format24bppRgb;
				}
				System.Drawing.Bitmap v = XUtils.RenderGetBitmap(mDoc.mDoc, iwidth, iheight, pf); GC.KeepAlive(mDoc); return v;
			}
			finally
			{
				// The pixel format changes only when the colour settings were overridden, so it
				// shows whether the caller's ColorSpace and BitsPerChannel must be restored. The
				// restore still runs if rendering throws.
				if (pf != System.Drawing.Imaging.PixelFormat.Format1bppIndexed)
				{
					ColorSpace = cs;
					BitsPerChannel = bpc;
				}
			}
		}

		/// <summary>
		/// Renders and saves the current area of the current page as a file.
		/// </summary>
		[Category("Operation")]
		[Description("Renders and saves the current area of the current page as a file.")]
		public virtual void Save(string path)
		{
			// The append flag is read from SaveAppend at call time, so it must be set before
			// saving.
			XUtils.RenderSave(mDoc.mDoc, path, SaveAppend); GC.KeepAlive(mDoc);
		}

		/// <summary>
		/// Renders and saves the current area of the current page to a stream.
		/// </summary>
		[Category("Operation")]
		[Description("Renders and saves the current area of the current page to a stream.")]
		public virtual void Save(string name, System.IO.Stream stream)
		{
			XUtils.RenderSave(mDoc.mDoc, name, stream, SaveAppend); GC.KeepAlive(mDoc);
		}
	}
}
