using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace WebAlvetor.ImageGlue9
{
    /// <summary>
    /// Acts as a container for parameters that are passed to bitmap encoders during a save operation.
    /// </summary>
    public class EncoderParameters
    {
        /// <summary>
        /// The indicated JPEG quality level in the range [0..100].  Defaults to 50.
        /// </summary>
        public int Quality { get; set; } = 50;

        /// <summary>
        /// True to round the resolution to the nearest integer value.  Defaults to true.
        /// </summary>
        public bool RoundResolution { get; set; } = true;

        /// <summary>
        /// The indicated new horizontal resolution of the document in pixels per inch, or null.
        /// </summary>
        public double? HorizontalResolution { get; set; } = null;

        /// <summary>
        /// The indicated new vertical resolution of the document in pixels per inch, or null
        /// </summary>
        public double? VerticalResolution { get; set; } = null;

        /// <summary>
        /// True to anti-alias the image when encoding, false otherwise.  Defaults to false.
        /// </summary>
        public bool AntiAlias { get; set; } = false;

        /// <summary>
        /// True to use overprint when encoding, false otherwise.  Defaults to false.
        /// </summary>
        public bool Overprint { get; set; } = false;

        /// <summary>
        /// The author of the document.
        /// </summary>
        public string Author { get; set; } = string.Empty;

        /// <summary>
        /// The title of the document.
        /// </summary>
        public string Title { get; set; } = string.Empty;

        /// <summary>
        /// The comment of the document.
        /// </summary>
        public string Comment { get; set; } = string.Empty;

        /// <summary>
        /// The point, in pixels, whose color should be kept TRANSPARENT after the document
        /// is encoded, or null if no point should be encoded as TRANSPARENT.
        /// </summary>
        public PointF? TransparentPoint { get; set; } = null;

        /// <summary>
        /// The color to be kept TRANSPARENT after the document is encoded, or null
        /// if no color should be encoded in the document as TRANSPARENT.
        /// </summary>
        public Color? TransparentColor { get; set; } = null;

        /// <summary>
        /// Gets or sets the <c>ColorSpace</c> to use when encoding.  Defaults to null.
        /// </summary>
        public ColorSpace? ColorSpace { get; set;}

        /// <summary>
        /// Gets or sets the palette of colors to use when writing a file which
        /// contains a color palette.
        /// </summary>
        public ColorPaletteType Palette { get; set; }

        /// <summary>
        /// Gets or sets whether alpha data on the image is written to the output.  Defaults to null.
        /// </summary>
        public bool? UseAlpha { get; set; }

        /// <summary>
        /// True if images should be interlaced, false otherwise.  Defaults to false.
        /// </summary>
        public bool Interlace { get; set; } = false;

        /// <summary>
        /// True to dither color to the target format's Palette, false otherwise.  Defaults to false.
        /// </summary>
        public bool Dither { set; get; } = false;

        /// <summary>
        /// The number of strips to write in a TIFF image.  Defaults to 0 for automatic assignment.
        /// </summary>
        public int NumTiffStrips { get; set; } = 0;

        /// <summary>
        /// True if multiple pages should be encoded in a TIFF, false otherwise.  Defaults to false.
        /// </summary>
        public bool MultipageTiff { get; set; } = false;

        /// <summary>
        /// True to encode a progressive JPEG, false otherwise.  Defaults to false.
        /// </summary>
        public bool Progressive { set; get; } = false;

        /// <summary>
        /// The default halftone for pages written by this object.
        /// </summary>
        public Halftone DefaultHalftone { get; set; } = new Halftone();

        /// <summary>
        /// The color profile to use for RGB data.
        /// </summary>
        public string IccRgb { get; set; } = XSettings.ColorProfileNone;

        /// <summary>
        /// The color profile to use for CMYK data.
        /// </summary>
        public string IccCmyk { get; set; } = XSettings.ColorProfileNone;

        /// <summary>
        /// The color profile to use for grayscale data.
        /// </summary>
        public string IccGray { get; set; } = XSettings.ColorProfileNone;
        
        /// <summary>
        /// Gets or sets the color profile to embed.  The default
        /// value is <c>XSettings.ColorProfilePdf</c>.
        /// </summary>
        public string EmbedColorProfile { get; set; } = XSettings.ColorProfilePdf;

        /// <summary>
        /// Gets or sets the compression method to use when writing an image.  Defaults to <c>CompressionType.PackBits</c>.
        /// </summary>
        public CompressionType Compression { get; set; } = CompressionType.PackBits;

        /// <summary>
        /// Gets or sets whether changes of rendering intent are allowed.  Defaults to true.
        /// </summary>
        public bool AllowIntentChanges { get; set; } = true;

        /// <summary>
        /// Gets or sets the rendering intent.  Defaults to <c>RenderingIntent.RelativeColorimetric</c>.
        /// </summary>
        public RenderingIntent RenderingIntent { get; set; } = RenderingIntent.RelativeColorimetric;

        /// <summary>
        /// Formats the transparency setting for the given resolution, or returns null if none is set.
        /// </summary>
        internal string? TransparentColorString(double hres, double vres)
        {
            // TransparentColor takes precedence, so TransparentPoint is used only when no colour
            // is set.
            if(TransparentColor != null)
            {
                var c = (Color)TransparentColor;
                return string.Format(System.Globalization.NumberFormatInfo.InvariantInfo,
                    " %%TransparentChroma(0x{0:x6})", (c.R << 16) | (c.G << 8) | c.B);
            }

            if(TransparentPoint != null)
            {
                // Converts pixels to points at 72 per inch; for example, x=150 at 300 dpi gives
                // 36.000.
                double x = TransparentPoint.Value.X * (72.0 / hres);
                double y = TransparentPoint.Value.Y * (72.0 / vres);
                return string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, " %%TransparentXY({0:0.000}, {1:0.000})", x, y);
            }

            return null;
        }

        /// <summary>
        /// Resolves a color profile given as a file or as one of the
        /// named profiles.
        /// </summary>
        /// <param name="nameOrFile">A color profile name or path.</param>
        /// <returns>A color profile name or full path</returns>
        /// <exception cref="Exception">If the profile can not be found</exception>
        internal static string ResolveColorProfile(string nameOrFile)
        {
            // Lookup order is the path as given, then the path under the profile directory, then
            // the named profiles.
            if(File.Exists(nameOrFile))
            {
                return Path.GetFullPath(nameOrFile);
            }
            // Plain concatenation is used, so ColorProfileDirectory must end with a separator.
            if(File.Exists(XSettings.ColorProfileDirectory + nameOrFile))
            {
                return XSettings.ColorProfileDirectory + nameOrFile;
            }
            // Named profiles are compared case-insensitively and returned as given.
            if(MiscUtil.EqualsIgnoreCase(XSettings.ColorProfileImageGlue, nameOrFile) ||
                MiscUtil.EqualsIgnoreCase(XSettings.ColorProfileNone, nameOrFile) ||
                MiscUtil.EqualsIgnoreCase(XSettings.ColorProfilePdf, nameOrFile))
            {
                return nameOrFile;
            }
            throw new Exception(Strings.EDC_IO + nameOrFile + Strings.EDC_IO_E);
        }
    }
}
