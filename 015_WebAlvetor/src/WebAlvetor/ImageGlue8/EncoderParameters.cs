/*
 * Holds the settings an image encoder reads, with defaults set by property initializers, plus two
 * helpers that turn some of them into strings. TransparentColorString picks a color over a point
 * when both are set, and returns null when neither is. ResolveColorProfile maps a profile name or
 * path to something usable, and throws when nothing matches.
 */
using System;
using System.Globalization;
using System.IO;

namespace WebAlvetor.ImageGlue8 {
    /// <summary>Settings used when encoding an image.</summary>
    public class EncoderParameters {
        public EncoderParameters() { }

        public int Quality { get; set; } = 50;
        public bool RoundResolution { get; set; } = true;
        public string EmbedColorProfile { get; set; } = Messages.kColorProfileEmbedDefault;
        public string IccRgb { get; set; } = Messages.kColorProfileDefault;
        public string IccCmyk { get; set; } = Messages.kColorProfileDefault;
        public string IccGray { get; set; } = Messages.kColorProfileDefault;
        public Halftone DefaultHalftone { get; set; } = new Halftone();
        public string Author { get; set; } = string.Empty;
        public string Title { get; set; } = string.Empty;
        public string Comment { get; set; } = string.Empty;
        public CompressionType Compression { get; set; } = CompressionType.PackBits;
        public bool AllowIntentChanges { get; set; } = true;
        public RenderingIntent RenderingIntent { get; set; } = RenderingIntent.RelativeColorimetric;
        public double? HorizontalResolution { get; set; }
        public double? VerticalResolution { get; set; }
        public PointF? TransparentPoint { get; set; }
        public Color? TransparentColor { get; set; }
        public ColorSpace? ColorSpace { get; set; }
        public ColorPaletteType Palette { get; set; }
        public bool? UseAlpha { get; set; }
        public bool Interlace { get; set; }
        public bool Dither { get; set; }
        public int NumTiffStrips { get; set; }
        public bool MultipageTiff { get; set; }
        public bool Progressive { get; set; }
        public bool AntiAlias { get; set; }
        public bool Overprint { get; set; }

        internal string TransparentColorString(double hres, double vres) {
            // A color takes priority, so TransparentPoint is ignored whenever TransparentColor has
            // a value.
            if(TransparentColor.HasValue) {
                Color color = TransparentColor.Value;
                // Packs the channels into one integer, with red in the high byte: for example
                // R=255, G=128, B=0 gives 0xFF8000 (16744448).
                return string.Format(NumberFormatInfo.InvariantInfo, Messages.kTransparentColorFormat, color.R << 16 | color.G << 8 | color.B);
            }
            if(TransparentPoint.HasValue) {
                // Converts pixel coordinates to units of 72 per inch: X=150 at hres 300 gives 150
                // × 0.24 = 36.
                double x = TransparentPoint.Value.X * (72.0 / hres);
                double y = TransparentPoint.Value.Y * (72.0 / vres);
                return string.Format(NumberFormatInfo.InvariantInfo, Messages.kTransparentPointFormat, x, y);
            }
            return null;
        }

        /// <summary>
        /// The checks run in order. A path that exists as given wins over the profile directory,
        /// and the reserved names are returned unchanged only when no file by that name exists.
        /// </summary>
        internal static string ResolveColorProfile(string nameOrFile) {
            if(File.Exists(nameOrFile))
                return Path.GetFullPath(nameOrFile);
            // The directory and name are joined by plain concatenation, so the directory string
            // must end with a separator for this lookup to find the file.
            if(File.Exists(XSettings.ColorProfileDirectory + nameOrFile))
                return XSettings.ColorProfileDirectory + nameOrFile;
            if(MiscUtil.EqualsIgnoreCase(Messages.kColorProfileReserved, nameOrFile)
                || MiscUtil.EqualsIgnoreCase(Messages.kColorProfileDefault, nameOrFile)
                || MiscUtil.EqualsIgnoreCase(Messages.kColorProfileEmbedDefault, nameOrFile))
                return nameOrFile;
            throw new Exception(Messages.kCustomErrorColorProfileNotFound + nameOrFile + Messages.kCustomErrorCheckSpelling);
        }
    }
}
