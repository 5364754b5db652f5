using System;
using System.IO;

namespace WebAlvetor.ImageGlue9 {

	/// <summary>
	/// <c>EncoderParameters</c> provides encoder options for working with various image formats. Use these options with <c>Encoders.Encode(..,EncoderParameters)</c>.
	/// </summary>
	/// <remarks>
	/// See <c>Guidelines&lt;&gt;</c> for typical property usage.
	/// See the 'Getting Started' section for more information on development with ImageGlue.NET 9.
	/// </remarks>
	public class EncoderParameters {

		/// <summary>
		/// Apply to image output or color conversion.
		/// </summary>
		public string EmbedColorProfile { get; set; } = "Default";

		/// <summary>
		/// Get/set the name of the ICC RGB profile used as the source for color conversions. If <c>EmbedColorProfile</c> is non-<c>None</c>, an RGB profile will still be embedded.
		/// </summary>
		public string IccRgb { get; set; } = XSettings.Iccrgb;

		/// <summary>
		/// Get/set the name of the ICC CMYK profile used as the source for color conversions. If <c>EmbedColorProfile</c> is non-<c>None</c>, a CMYK profile will still be embedded.
		/// </summary>
		public string IccCmyk { get; set; } = XSettings.Iccrgb;

		/// <summary>
		/// Get/set the name of the ICC Gray profile used as the source for color conversions. If <c>EmbedColorProfile</c> is non-<c>None</c>, a Gray profile will still be embedded.
		/// </summary>
		public string IccGray { get; set; } = XSettings.Iccrgb;

		/// <summary>
		/// Halftone information for GIF encoders. If provided, it will be applied during a conversion to CMYK. A default <c>Halftone</c> will be used if one is not provided. Halftone information is not saved to output and is only used while halftoning during color conversion.<br/>
		/// Required to enable the ability to set halftone frequency in bitmap graphics backends (Direct2D, etc).
		/// </summary>
		public Halftone DefaultHalftone { get; set; } = new Halftone();

		/// <summary>
		/// Name embedded in PDF output. Can be any string if non-null.
		/// </summary>
		public string Author { get; set; } = string.Empty;

		/// <summary>
		/// Title embedded in PDF output. Can be any string if non-null.
		/// </summary>
		public string Title { get; set; } = string.Empty;

		/// <summary>
		/// Comment embedded in PDF output. Can be any string if non-null.
		/// </summary>
		public string Comment { get; set; } = string.Empty;

		/// <summary>
		/// Set the <c>CompressionType</c> used in output. Defaults to <c>CompressionType.PackBits</c>.<br/>
		/// <c>CompressionType.JpegColor</c> encoding is only available with libjpeg-turbo.<br/>
		/// <c>CompressionType.CcittGroup4</c> Group 4 FAX encoding is only supported when <c>BitonalType.BitonalFax</c> is used.
		/// </summary>
		public CompressionType Compression { get; set; } = CompressionType.PackBits;

		/// <summary>
		/// Allow <c>RenderingIntent.RelativeColorimetric</c> to be substituted for <c>RenderingIntent.Perceptual</c>, <c>RenderingIntent.Saturation</c> or <c>RenderingIntent.AbsoluteColorimetric</c>.
		/// </summary>
		public bool AllowIntentChanges { get; set; } = true;

		/// <summary>
		/// Represents color conversion intent.
		/// </summary>
		public RenderingIntent RenderingIntent { get; set; } = RenderingIntent.RelativeColorimetric;

		/// <summary>
		/// Save images with horizontal resolution values rounded to the nearest multiple of 50.
		/// </summary>
		public bool RoundResolution { get; set; } = true;

		/// <summary>
		/// Alter the horizontal resolution of an image. Set to <c>null</c> to clear.
		/// </summary>
		public double? HorizontalResolution { get; set; }

		/// <summary>
		/// Alter the vertical resolution of an image. Set to <c>null</c> to clear.
		/// </summary>
		public double? VerticalResolution { get; set; }

		/// <summary>
		/// Jpeg quality.
		/// </summary>
		public int Quality { get; set; } = 50;

		/// <summary>
		/// Pixel coordinate to use as fully transparent for color conversion or when converting from a source containing alpha to one that does not.
		/// </summary>
		public PointF? TransparentPoint { get; set; }

		/// <summary>
		/// Pixel color to use as fully transparent for color conversion or when converting from a source containing alpha to one that does not.
		/// </summary>
		public Color? TransparentColor { get; set; }

		/// <summary>
		/// Color space to produce in the output image. If the source color space doesn't match the requested value, colors are transformed (which may result in a loss of visual quality).<br/>
		/// For instance, you might use <c>ColorSpace.Gray</c> to convert a color bitmap to grayscale, which would cause it to save smaller, but look different.
		/// </summary>
		public ColorSpace? ColorSpace { get; set; }

		/// <summary>
		/// If <c>null</c>, a standard PNG representation will be created with the current <c>ColorSpace</c>. <c>Palette</c> sets a palette to the output image and is only supported with PNG file format. OS X Preview only supports adaptive palettes for PNG-32, all others are supported for PNG-8 files.
		/// </summary>
		public ColorPaletteType Palette { get; set; }

		/// <summary>
		/// Enable or disable alpha channel in output. Allows a color space conversion while copying alpha over from the source or ignoring it if <c>UseAlpha</c> is <c>false</c>. Only applies when saving to non-alpha-enabled encoders, otherwise <c>Encoder.SetAlpha()</c> should be used directly.
		/// </summary>
		public bool? UseAlpha { get; set; }

		/// <summary>
		/// Interlace an output image.
		/// </summary>
		public bool Interlace { get; set; }

		/// <summary>
		/// Dither a bitmap that is being reduced in palette size.
		/// </summary>
		public bool Dither { get; set; }

		/// <summary>
		/// Number of strips to write for TIFF output.
		/// </summary>
		public int NumTiffStrips { get; set; }

		/// <summary>
		/// Enable or disable multi-page TIFF output. This option is ignored if the number of canvases being written is 1. When <c>false</c>, the frame at index 0 is used. When <c>true</c>, all frames are saved to a multi-page TIFF.
		/// </summary>
		public bool MultipageTiff { get; set; }

		/// <summary>
		/// Create a progressive jpeg output image.
		/// </summary>
		public bool Progressive { get; set; }

		/// <summary>
		/// Anti-aliasing setting adjusts the amount of fuzzy-ness applied to a bitmap.
		/// </summary>
		public bool AntiAlias { get; set; }

		/// <summary>
		/// Process screen-setting overprint (OPM=1) value for color conversions. Color values in bitmaps are set to zero if overprint is non-zero.
		/// </summary>
		public bool Overprint { get; set; }

		internal string TransparentColorString(double hres,double vres) {
			if (TransparentColor!=null) {
				var _this=TransparentColor.Value;
				// A colour takes precedence over a point; it is packed as a 24-bit RGB integer, so
				// R 255, G 0, B 0 is written as 16711680.
				return string.Format(System.Globalization.NumberFormatInfo.InvariantInfo,"{0}",(_this.R<<16) | (_this.G<<8) | (_this.B));
			}
			if (TransparentPoint!=null) {
				// Pixel coordinates are converted to points at 72 per inch using the resolution;
				// at 144 dpi a pixel x of 100 becomes 50.
				double _h=TransparentPoint.Value.X*(72/hres);
				double _v=TransparentPoint.Value.Y*(72/vres);
				// The point is written as "x~y" with invariant formatting so the decimal separator
				// does not depend on culture.
				return string.Format(System.Globalization.NumberFormatInfo.InvariantInfo,"{0}~{1}",_h,_v);
			}
			// With neither a colour nor a point set, null means no transparent colour.
			return null;
		}

		internal static string ResolveColorProfile(string nameOrFile) {
			// An existing file path wins, then a file in the profile directory, then the reserved
			// names; the names None, Default and the RGB profile name are passed through unchanged
			// without a file.
			if (File.Exists(nameOrFile)) {
				return Path.GetFullPath(nameOrFile);
			}
			// The directory is joined by plain concatenation, so it must already end with a
			// separator.
			if (File.Exists(XSettings.ColorProfileDirectory+nameOrFile)) {
				return XSettings.ColorProfileDirectory+nameOrFile;
			}
			if (GeneralUtilities.EqualsIgnoreCase("None",nameOrFile) || GeneralUtilities.EqualsIgnoreCase("Default",nameOrFile) || GeneralUtilities.EqualsIgnoreCase(XSettings.Iccrgb,nameOrFile)) {
				return nameOrFile;
			}
			// Any other name that matches no file throws rather than falling back to a default.
			throw new Exception("Unable to open profile: "+nameOrFile+".");
		}
	}
}
