/*
 * Reads and writes rendering options for a Doc, and rasterizes the Doc's current area of the
 * current page into bytes, a Bitmap, a file or a stream. It keeps no options of its own: every
 * property forwards to the option getters and setters of the Doc's native document. Changes are
 * therefore shared by everything holding that Doc and affect later renders. Booleans are stored as
 * ints: the setters write 1 or 0, and any nonzero value reads back as true. GetBitmap derives the
 * pixel size from the Doc's rectangle and resolution, and may switch color settings temporarily
 * before restoring them.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf5
{
	/// <summary>
	/// XRendering 类
	/// </summary>
	[System.ComponentModel.Description("XRendering Class.")]
	[System.ComponentModel.Category("Component")]
	internal class XRendering
	{
		/// <summary>
		/// The owning Doc, whose inner mDoc is the native document that receives every option call
		/// and render request. GC.KeepAlive on it keeps the Doc reachable while each native call
		/// runs.
		/// </summary>
		private Doc mDoc;

		/// <summary>
		/// XRendering 构造函数
		/// </summary>
		internal XRendering(Doc inDoc)
		{
			mDoc = inDoc;
		}

		/// <summary>
		/// Output resolution in dots per inch
		/// </summary>
		[System.ComponentModel.Description("The output resolution in dots per inch.")]
		[System.ComponentModel.Category("Settings")]
		public virtual double DotsPerInch
		{
			get 
			{ 
				// The general resolution. GetBitmap reads the separate X and Y values instead, so
				// the bitmap's pixel size follows those.
				double returnDouble = Convert.ToDouble(mDoc.mDoc.GetOptionDouble(XMethod.DotsPerInch));
				GC.KeepAlive(mDoc);
				return returnDouble;
			}
			set 
			{
				mDoc.mDoc.SetOptionDouble(XMethod.DotsPerInch, Convert.ToDouble(value));
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// Horizontal output resolution in dots per inch
		/// </summary>
		[System.ComponentModel.Description("The horizontal output resolution in dots per inch.")]
		[System.ComponentModel.Category("Settings")]
		internal virtual double DotsPerInchX
		{
			get 
			{ 
				// The internal per-axis resolution that GetBitmap uses to size the bitmap
				// horizontally.
				double returnDouble = Convert.ToDouble(mDoc.mDoc.GetOptionDouble(XMethod.DotsPerInchX));
				GC.KeepAlive(mDoc);
				return returnDouble;
			}
			set 
			{
				mDoc.mDoc.SetOptionDouble(XMethod.DotsPerInchX, Convert.ToDouble(value));
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// Vertical output resolution in dots per inch
		/// </summary>
		[System.ComponentModel.Description("The vertical output resolution in dots per inch.")]
		[System.ComponentModel.Category("Settings")]
		internal virtual double DotsPerInchY
		{
			get 
			{ 
				double returnDouble = Convert.ToDouble(mDoc.mDoc.GetOptionDouble(XMethod.DotsPerInchY));
				GC.KeepAlive(mDoc);
				return returnDouble;
			}
			set 
			{
				mDoc.mDoc.SetOptionDouble(XMethod.DotsPerInchY, Convert.ToDouble(value));
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// Output colorspace
		/// </summary>
		[System.ComponentModel.Description("A string representation of the output colorspace.")]
		[System.ComponentModel.Category("Settings")]
		public virtual string ColorSpace
		{
			get 
			{ 
				// Strings are passed to the native document as given, with no checks here.
				// GetBitmap compares this value against GRAY to choose its pixel format.
				string returnString = mDoc.mDoc.GetOptionString(XMethod.ColorSpace);
				GC.KeepAlive(mDoc);
				return returnString;
			}
			set 
			{
				mDoc.mDoc.SetOptionString(XMethod.ColorSpace, value);
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// Output bits per channel
		/// </summary>
		[System.ComponentModel.Description("The output bits per color channel.")]
		[System.ComponentModel.Category("Settings")]
		public virtual int BitsPerChannel
		{
			get 
			{ 
				int returnInt = Convert.ToInt32(mDoc.mDoc.GetOptionInt(XMethod.BitsPerChannel));
				GC.KeepAlive(mDoc);
				return returnInt;
			}
			set 
			{
				mDoc.mDoc.SetOptionInt(XMethod.BitsPerChannel, Convert.ToInt32(value));
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// Should anti alias text?
		/// </summary>
		[System.ComponentModel.Description("Whether to anti-alias text.")]
		[System.ComponentModel.Category("Settings")]
		public virtual bool AntiAliasText
		{
			get 
			{ 
				// Zero reads as false and any other stored value as true, while the setter writes
				// 1 or 0. The other boolean options use the same mapping.
				bool returnBool = mDoc.mDoc.GetOptionInt(XMethod.AntiAliasText) == 0 ? false : true;
				GC.KeepAlive(mDoc);
				return returnBool;
			}
			set 
			{
				mDoc.mDoc.SetOptionInt(XMethod.AntiAliasText, value == true ? 1 : 0);
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// Should anti-alias polygons?
		/// </summary>
		[System.ComponentModel.Description("Whether to anti-alias polygons.")]
		[System.ComponentModel.Category("Settings")]
		public virtual bool AntiAliasPolygons
		{
			get 
			{ 
				bool returnBool = mDoc.mDoc.GetOptionInt(XMethod.AntiAliasPolygons) == 0 ? false : true;
				GC.KeepAlive(mDoc);
				return returnBool;
			}
			set 
			{
				mDoc.mDoc.SetOptionInt(XMethod.AntiAliasPolygons, value == true ? 1 : 0);
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// Should anti-alias images?
		/// </summary>
		[System.ComponentModel.Description("Whether to anti-alias images.")]
		[System.ComponentModel.Category("Settings")]
		public virtual bool AntiAliasImages
		{
			get 
			{ 
				bool returnBool = mDoc.mDoc.GetOptionInt(XMethod.AntiAliasImages) == 0 ? false : true;
				GC.KeepAlive(mDoc);
				return returnBool;
			}
			set 
			{
				mDoc.mDoc.SetOptionInt(XMethod.AntiAliasImages, value == true ? 1 : 0);
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// Should anti-alias scene?
		/// </summary>
		[System.ComponentModel.Description("Whether to apply entire scene anti-aliasing.")]
		[System.ComponentModel.Category("Settings")]
		public virtual bool AntiAliasScene
		{
			get 
			{ 
				bool returnBool = mDoc.mDoc.GetOptionInt(XMethod.AntiAliasScene) == 0 ? false : true;
				GC.KeepAlive(mDoc);
				return returnBool;
			}
			set 
			{
				mDoc.mDoc.SetOptionInt(XMethod.AntiAliasScene, value == true ? 1 : 0);
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// Output file quality factor
		/// </summary>
		[System.ComponentModel.Description("The output file quality factor for lossy compression (0 to 100).")]
		[System.ComponentModel.Category("Settings")]
		public virtual int SaveQuality
		{
			get 
			{ 
				int returnInt = Convert.ToInt32(mDoc.mDoc.GetOptionInt(XMethod.SaveQuality));
				GC.KeepAlive(mDoc);
				return returnInt;
			}
			set 
			{
				// The value is passed through without clamping to the 0 to 100 range given in the
				// description.
				mDoc.mDoc.SetOptionInt(XMethod.SaveQuality, Convert.ToInt32(value));
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// ICC Gray profile
		/// </summary>
		[System.ComponentModel.Description("The path to the default Gray ICC color profile.")]
		[System.ComponentModel.Category("Settings")]
		public virtual string IccGray
		{
			get 
			{ 
				string returnString = mDoc.mDoc.GetOptionString(XMethod.IccGray);
				GC.KeepAlive(mDoc);
				return returnString;
			}
			set 
			{
				mDoc.mDoc.SetOptionString(XMethod.IccGray, value);
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// ICC RGB profile
		/// </summary>
		[System.ComponentModel.Description("The path to the default RGB ICC color profile.")]
		[System.ComponentModel.Category("Settings")]
		public virtual string IccRgb
		{
			get 
			{ 
				string returnString = mDoc.mDoc.GetOptionString(XMethod.IccRgb);
				GC.KeepAlive(mDoc);
				return returnString;
			}
			set 
			{
				mDoc.mDoc.SetOptionString(XMethod.IccRgb, value);
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// ICC CMYK profile
		/// </summary>
		[System.ComponentModel.Description("The path to the default CMYK ICC color profile.")]
		[System.ComponentModel.Category("Settings")]
		public virtual string IccCmyk
		{
			get 
			{ 
				string returnString = mDoc.mDoc.GetOptionString(XMethod.IccCmyk);
				GC.KeepAlive(mDoc);
				return returnString;
			}
			set 
			{
				mDoc.mDoc.SetOptionString(XMethod.IccCmyk, value);
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// ICC output profile
		/// </summary>
		[System.ComponentModel.Description("The path to the Output ICC color profile.")]
		[System.ComponentModel.Category("Settings")]
		public virtual string IccOutput
		{
			get 
			{ 
				string returnString = mDoc.mDoc.GetOptionString(XMethod.IccOutput);
				GC.KeepAlive(mDoc);
				return returnString;
			}
			set 
			{
				mDoc.mDoc.SetOptionString(XMethod.IccOutput, value);
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// Should do overprint
		/// </summary>
		[System.ComponentModel.Description("Whether to apply overprint.")]
		[System.ComponentModel.Category("Settings")]
		public virtual bool Overprint
		{
			get 
			{ 
				bool returnBool = mDoc.mDoc.GetOptionInt(XMethod.Overprint) == 0 ? false : true;
				GC.KeepAlive(mDoc);
				return returnBool;
			}
			set 
			{
				mDoc.mDoc.SetOptionInt(XMethod.Overprint, value == true ? 1 : 0);
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// Should draw annotations?
		/// </summary>
		[System.ComponentModel.Description("Whether to render fields and annotations.")]
		[System.ComponentModel.Category("Settings")]
		public virtual bool DrawAnnotations
		{
			get 
			{ 
				bool returnBool = mDoc.mDoc.GetOptionInt(XMethod.DrawAnnotations) == 0 ? false : true;
				GC.KeepAlive(mDoc);
				return returnBool;
			}
			set 
			{
				mDoc.mDoc.SetOptionInt(XMethod.DrawAnnotations, value == true ? 1 : 0);
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// Named separation
		/// </summary>
		[System.ComponentModel.Description("The named separation.")]
		[System.ComponentModel.Category("Settings")]
		public virtual string NamedSeparation
		{
			get 
			{ 
				string returnString = mDoc.mDoc.GetOptionString(XMethod.NamedSeparation);
				GC.KeepAlive(mDoc);
				return returnString;
			}
			set 
			{
				mDoc.mDoc.SetOptionString(XMethod.NamedSeparation, value);
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// Default halftone
		/// </summary>
		[System.ComponentModel.Description("Halftone type and options.")]
		[System.ComponentModel.Category("Settings")]
		public virtual string DefaultHalftone
		{
			get 
			{ 
				string returnString = mDoc.mDoc.GetOptionString(XMethod.DefaultHalftone);
				GC.KeepAlive(mDoc);
				return returnString;
			}
			set 
			{
				mDoc.mDoc.SetOptionString(XMethod.DefaultHalftone, value);
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// Use embedded halftone
		/// </summary>
		[System.ComponentModel.Description("Whether to use embedded halftones.")]
		[System.ComponentModel.Category("Settings")]
		public virtual bool UseEmbeddedHalftone
		{
			get 
			{ 
				bool returnBool = mDoc.mDoc.GetOptionInt(XMethod.UseEmbeddedHalftone) == 0 ? false : true;
				GC.KeepAlive(mDoc);
				return returnBool;
			}
			set 
			{
				mDoc.mDoc.SetOptionInt(XMethod.UseEmbeddedHalftone, value == true ? 1 : 0);
				GC.KeepAlive(mDoc);
			}
		}

		/// <summary>
		/// Log of last render
		/// </summary>
		[System.ComponentModel.Description("The log for the last render.")]
		[System.ComponentModel.Category("Settings")]
		public virtual string Log
		{
			get 
			{ 
				// Read-only, returning whatever text the native document holds under the Log
				// option.
				string returnString = mDoc.mDoc.GetOptionString(XMethod.Log);
				GC.KeepAlive(mDoc);
				return returnString;
			}
		}

		/// <summary>
		/// Rasterize current area of current page to data
		/// </summary>
		[System.ComponentModel.Description("Renders and saves the current area of the current page as data.")]
		[System.ComponentModel.Category("Operation")]
		public virtual byte[] GetData(string name)
		{
			// The name is passed unchanged to XUtils.RenderGetData along with the native document,
			// so the options currently set on the document apply.
			byte[] outByteArray = XUtils.RenderGetData(mDoc.mDoc, name);
			GC.KeepAlive(mDoc);
			return outByteArray;
		}

		/// <summary>
		/// Rasterize current area of current page to a bitmap object
		/// </summary>
		[System.ComponentModel.Description("Renders and saves the current area of the current page to a Bitmap.")]
		[System.ComponentModel.Category("Operation")]
		public virtual Bitmap GetBitmap()
		{
			// The per-axis resolutions are read first so the pixel dimensions can be computed here
			// and handed to the renderer.
			double horizontalResolution = this.DotsPerInchX;
			double verticalResolution = this.DotsPerInchY;
			DirectRect mediaBox = mDoc.Rect.DirectRect;
			// Rectangle sizes are in PDF points, 72 per inch, so a 612 by 792 area at 150 dpi
			// gives 1275 by 1650 pixels. The int cast truncates rather than rounds, so 793.7
			// becomes 793.
			int horizontalPixels = (int)(mediaBox.Width * horizontalResolution / 72.0);
			int verticalPixels = (int)(mediaBox.Height * verticalResolution / 72.0);
			// Reads the current page's Rotate value so that quarter-turn rotations can be
			// detected.
			int pageRotate = Convert.ToInt32(mDoc.GetInfoInt(mDoc.Page, "Rotate"));
			// Rotations of 90, 270 or -90 leave a remainder of magnitude 90 and swap width and
			// height, so 1275 by 1650 becomes 1650 by 1275. Rotations of 0 and 180 leave the
			// dimensions unchanged.
			if (Math.Abs((pageRotate % 180)) == 90)
			{
				int originalHorizontalPixels = horizontalPixels;
				horizontalPixels = verticalPixels;
				verticalPixels = originalHorizontalPixels;
			}
			// The current color settings are saved so the finally block can put them back.
			string originalColorSpace = this.ColorSpace;
			int originalBitsPerChannel = this.BitsPerChannel;
			// The 1-bit indexed format is kept only when the document is already set to 1 bit per
			// channel in GRAY, compared case-insensitively. Any other combination switches the
			// document to 8-bit rgb and produces a 24-bit RGB bitmap.
			PixelFormat outputPixelFormat = PixelFormat.Format1bppIndexed;
			try
			{
				if (originalBitsPerChannel != 1 || string.Compare(originalColorSpace, "GRAY", StringComparison.OrdinalIgnoreCase) != 0)
				{
					this.ColorSpace = "rgb";
					this.BitsPerChannel = 8;
					outputPixelFormat = PixelFormat.Format24bppRgb;
				}
				// Renders with the pixel size, already swapped for quarter-turn rotations, and the
				// chosen format, using the options now set on the document.
				Bitmap outBitmap = XUtils.RenderGetBitmap(mDoc.mDoc, horizontalPixels, verticalPixels, outputPixelFormat);
				GC.KeepAlive(mDoc);
				return outBitmap;
			}
			finally
			{
				// The settings are restored only when they were changed, which the chosen pixel
				// format records. Because this runs in finally, the original settings come back
				// even if rendering throws.
				if (outputPixelFormat != PixelFormat.Format1bppIndexed)
				{
					this.ColorSpace = originalColorSpace;
					this.BitsPerChannel = originalBitsPerChannel;
				}
			}
		}

		/// <summary>
		/// Rasterize current area of current page and save to file
		/// </summary>
		[System.ComponentModel.Description("Renders and saves the current area of the current page as a file.")]
		[System.ComponentModel.Category("Operation")]
		public virtual void Save(string path)
		{
			// The AppendTIFF info of object 0 is read on every call and passed to RenderSave as a
			// flag, with nonzero meaning true.
			XUtils.RenderSave(mDoc.mDoc, path, mDoc.GetInfoInt(0, "AppendTIFF") == 0 ? false : true);
			GC.KeepAlive(mDoc);
		}

		/// <summary>
		/// Rasterize current area of current page and save to stream
		/// </summary>
		[System.ComponentModel.Description("Renders and saves the current area of the current page to a stream.")]
		[System.ComponentModel.Category("Operation")]
		public virtual void Save(string name, System.IO.Stream stream)
		{
			// Works like the file overload, except the output goes to the given stream, with the
			// name passed alongside it.
			XUtils.RenderSave(mDoc.mDoc, name, stream, mDoc.GetInfoInt(0, "AppendTIFF") == 0 ? false : true);
			GC.KeepAlive(mDoc);
		}
	}
}
