/*
 * Exposes the rendering settings of a Doc and renders its current page area to bytes, a Bitmap, a
 * file or a stream. Nearly every property is a thin read or write of a keyed option on the native
 * object mDoc.mDoc, so the settings live in that object rather than in this class. SaveCompression
 * and SaveAppend instead use the Doc's own info entries on object 0. The only state held here is
 * the Metadata dictionary, which each export method pushes into the native document through
 * XUtils.ApplyMetadata just before it renders. GetBitmap derives the pixel size from the current
 * rect and resolution, may switch the color settings for the render, and restores them in a
 * finally block.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf8 {
    /// <summary>
    /// Apart from Metadata, no setting is cached here, so values read back are whatever the native
    /// option store currently holds, including changes made through other code sharing the same
    /// Doc.
    /// </summary>
    [System.ComponentModel.Category("Component"),
    System.ComponentModel.Description("XRendering Class.")]
    internal class XRendering {
        /// <summary>
        /// Values round-trip as their names through ColorSpaceString, so the native option must
        /// hold one of these names (any letter case) or ColorSpace's getter throws.
        /// </summary>
        public enum ColorSpaceType : int {
            Rgb,
            Gray,
            Cmyk,
            Lab,
            Indexed,
        }

        /// <summary>
        /// Stored as a plain integer under the "ImageCompression" info key; reading casts without
        /// validation, so an integer not listed here comes back as an undeclared enum value.
        /// </summary>
        public enum Compression : int {
            None = 0,
            G3 = 3,
            G4 = 4,
            LZW = 5,
            AdobeFlate = 8,
            Flate = 0x80B2, //32946
            PackBits = 0x8005, //32773
        }

        /// <summary>
        /// Owning document; every option call goes through its inner mDoc field.
        /// </summary>
        Doc mDoc;
        /// <summary>
        /// Held only in managed memory and null until assigned; it reaches the native document only
        /// when an export method runs.
        /// </summary>
        IDictionary<string, string> mMetadata;

        /// <summary>
        /// No null check: a null Doc surfaces as a NullReferenceException on the first property or
        /// export call.
        /// </summary>
        internal XRendering(Doc inDoc) {
            mDoc = inDoc;
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("The output resolution in dots per inch."),
        ]
        public virtual double DotsPerInch {
            get {
                // GC.KeepAlive keeps the Doc wrapper reachable until the native call on its inner
                // object has returned; every accessor below repeats this after its call.
                double retVal = mDoc.mDoc.GetOptionDouble(XMethod.DotsPerInch); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionDouble(XMethod.DotsPerInch, value); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("The horizontal output resolution in dots per inch."),
        ]
        public virtual double DotsPerInchX {
            // GetBitmap reads this value to compute the pixel width and to stamp the bitmap's
            // horizontal resolution.
            get {
                double retVal = mDoc.mDoc.GetOptionDouble(XMethod.DotsPerInchX); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionDouble(XMethod.DotsPerInchX, value); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("The vertical output resolution in dots per inch."),
        ]
        public virtual double DotsPerInchY {
            // GetBitmap reads this value to compute the pixel height and to stamp the bitmap's
            // vertical resolution.
            get {
                double retVal = mDoc.mDoc.GetOptionDouble(XMethod.DotsPerInchY); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionDouble(XMethod.DotsPerInchY, value); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("The output colorspace."),
        ]
        public virtual ColorSpaceType ColorSpace {
            get {
                // Parsing ignores case, so "rgb" and "Rgb" both map to Rgb; an empty or unknown
                // string throws ArgumentException instead of returning a default.
                return (ColorSpaceType)Enum.Parse(typeof(ColorSpaceType), ColorSpaceString, true);
            }
            set {
                // Writes the enum name, for example "Gray"; an undefined numeric value writes its
                // digits, which Enum.Parse also accepts when read back.
                ColorSpaceString = value.ToString();
            }
        }

        /// <summary>
        /// Private string view of the option that both ColorSpace accessors and GetBitmap's save
        /// and restore go through.
        /// </summary>
        string ColorSpaceString {
            get {
                string retVal = mDoc.mDoc.GetOptionString(XMethod.ColorSpace); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionString(XMethod.ColorSpace, value); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("The output bits per color channel."),
        ]
        public virtual int BitsPerChannel {
            get {
                int retVal = mDoc.mDoc.GetOptionInt(XMethod.BitsPerChannel); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionInt(XMethod.BitsPerChannel, value); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("The number of colors in the palette for indexed color output."),
        ]
        public virtual int PaletteSize {
            get {
                int retVal = mDoc.mDoc.GetOptionInt(XMethod.PaletteSize); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionInt(XMethod.PaletteSize, value); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("Whether to anti-alias text."),
        ]
        public virtual bool AntiAliasText {
            get {
                // Boolean options are stored as integers: any nonzero value reads as true, while
                // the setter writes only 0 or 1.
                bool retVal = (mDoc.mDoc.GetOptionInt(XMethod.AntiAliasText) != 0); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionInt(XMethod.AntiAliasText, (int)(value ? 1 : 0)); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("Whether to anti-alias polygons."),
        ]
        public virtual bool AntiAliasPolygons {
            get {
                bool retVal = (mDoc.mDoc.GetOptionInt(XMethod.AntiAliasPolygons) != 0); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionInt(XMethod.AntiAliasPolygons, (int)(value ? 1 : 0)); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("Whether to anti-alias images."),
        ]
        public virtual bool AntiAliasImages {
            get {
                bool retVal = (mDoc.mDoc.GetOptionInt(XMethod.AntiAliasImages) != 0); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionInt(XMethod.AntiAliasImages, (int)(value ? 1 : 0)); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("Whether to apply entire scene anti-aliasing."),
        ]
        public virtual bool AntiAliasScene {
            get {
                bool retVal = (mDoc.mDoc.GetOptionInt(XMethod.AntiAliasScene) != 0); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionInt(XMethod.AntiAliasScene, (int)(value ? 1 : 0)); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("Whether to save the alpha channel."),
        ]
        public virtual bool SaveAlpha {
            get {
                // Besides being a native option, this value decides in GetBitmap between a 32bpp
                // ARGB and a 24bpp RGB bitmap.
                bool retVal = (mDoc.mDoc.GetOptionInt(XMethod.AlphaChannel) != 0); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionInt(XMethod.AlphaChannel, (int)(value ? 1 : 0)); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("The output file quality factor for lossy compression (0 to 100)."),
        ]
        public virtual int SaveQuality {
            get {
                // Passed through unchanged; no clamping to the described 0 to 100 range happens
                // here.
                int retVal = mDoc.mDoc.GetOptionInt(XMethod.SaveQuality); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionInt(XMethod.SaveQuality, value); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("The type of compression to prefer when saving."),
        ]
        public virtual Compression SaveCompression {
            get {
                // Uses the Doc's info on object ID 0 rather than the native option store used by
                // most other properties.
                return (Compression)mDoc.GetInfoInt(0, "ImageCompression");
            }
            set {
                mDoc.SetInfo(0, "ImageCompression", (int)value);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("Whether to append to (rather than overwrite) existing image files."),
        ]
        public virtual bool SaveAppend {
            get {
                // Read as an integer but written below as the string "1" or "0"; the read is true
                // for any nonzero value.
                return (mDoc.GetInfoInt(0, "AppendTIFF") != 0);
            }
            set {
                // This flag is passed to every RenderSave call, so it applies to both Save
                // overloads.
                mDoc.SetInfo(0, "AppendTIFF", value ? "1" : "0");
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("The path to the default Gray ICC color profile.")
        ]
        public virtual string IccGray {
            get {
                string retVal = mDoc.mDoc.GetOptionString(XMethod.IccGray); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionString(XMethod.IccGray, value); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("The path to the default RGB ICC color profile.")
        ]
        public virtual string IccRgb {
            get {
                string retVal = mDoc.mDoc.GetOptionString(XMethod.IccRgb); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionString(XMethod.IccRgb, value); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("The path to the default CMYK ICC color profile.")
        ]
        public virtual string IccCmyk {
            get {
                string retVal = mDoc.mDoc.GetOptionString(XMethod.IccCmyk); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionString(XMethod.IccCmyk, value); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("The path to the Output ICC color profile.")
        ]
        public virtual string IccOutput {
            get {
                string retVal = mDoc.mDoc.GetOptionString(XMethod.IccOutput); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionString(XMethod.IccOutput, value); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("Whether to apply overprint."),
        ]
        public virtual bool Overprint {
            get {
                bool retVal = (mDoc.mDoc.GetOptionInt(XMethod.Overprint) != 0); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionInt(XMethod.Overprint, (int)(value ? 1 : 0)); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("Whether to render fields and annotations."),
        ]
        public virtual bool DrawAnnotations {
            get {
                bool retVal = (mDoc.mDoc.GetOptionInt(XMethod.DrawAnnotations) != 0); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionInt(XMethod.DrawAnnotations, (int)(value ? 1 : 0)); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("The named separation."),
        ]
        public virtual string NamedSeparation {
            get {
                string retVal = mDoc.mDoc.GetOptionString(XMethod.NamedSeparation); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionString(XMethod.NamedSeparation, value); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("Halftone type and options."),
        ]
        public virtual string DefaultHalftone {
            get {
                string retVal = mDoc.mDoc.GetOptionString(XMethod.DefaultHalftone); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionString(XMethod.DefaultHalftone, value); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("Whether to use embedded halftones."),
        ]
        public virtual bool UseEmbeddedHalftone {
            get {
                bool retVal = (mDoc.mDoc.GetOptionInt(XMethod.UseEmbeddedHalftone) != 0); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionInt(XMethod.UseEmbeddedHalftone, (int)(value ? 1 : 0)); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("Whether pages should be automatically rotated."),
        ]
        public virtual bool AutoRotate {
            get {
                // GetBitmap also consults this flag when deciding whether to swap the pixel width
                // and height for rotated pages.
                bool retVal = (mDoc.mDoc.GetOptionInt(XMethod.AutoRotate) != 0); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionInt(XMethod.AutoRotate, (int)(value ? 1 : 0)); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("Number of strips to generate when writing a tiff file."),
        ]
        public virtual int NumTiffStrips {
            get {
                int retVal = mDoc.mDoc.GetOptionInt(XMethod.NumTiffStrips); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionInt(XMethod.NumTiffStrips, value); GC.KeepAlive(mDoc);
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("A collection of TIFF tags that should be written to the output file"),
        ]
        public virtual IDictionary<string, string> Metadata {
            get {
                // Returns the stored reference itself, so edits made to the dictionary after
                // assignment still take effect at the next export.
                return mMetadata;
            }
            set {
                mMetadata = value;
            }
        }

        /// <summary>
        /// The internal options from here on follow the same get and set pattern but carry no
        /// Category or Description attributes.
        /// </summary>
        internal int Depth {
            get {
                int retVal = mDoc.mDoc.GetOptionInt(XMethod.Depth); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionInt(XMethod.Depth, value); GC.KeepAlive(mDoc);
            }
        }
        internal string Palette {
            get {
                string retVal = mDoc.mDoc.GetOptionString(XMethod.Palette); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionString(XMethod.Palette, value); GC.KeepAlive(mDoc);
            }
        }
        internal string Author {
            get {
                string retVal = mDoc.mDoc.GetOptionString(XMethod.Author); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionString(XMethod.Author, value); GC.KeepAlive(mDoc);
            }
        }
        internal string Title {
            get {
                string retVal = mDoc.mDoc.GetOptionString(XMethod.Title); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionString(XMethod.Title, value); GC.KeepAlive(mDoc);
            }
        }
        internal string Comment {
            get {
                string retVal = mDoc.mDoc.GetOptionString(XMethod.Comment); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionString(XMethod.Comment, value); GC.KeepAlive(mDoc);
            }
        }
        internal bool Interlace {
            get {
                bool retVal = (mDoc.mDoc.GetOptionInt(XMethod.Interlace) != 0); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionInt(XMethod.Interlace, (int)(value ? 1 : 0)); GC.KeepAlive(mDoc);
            }
        }
        internal bool Dither {
            get {
                bool retVal = (mDoc.mDoc.GetOptionInt(XMethod.Dither) != 0); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionInt(XMethod.Dither, (int)(value ? 1 : 0)); GC.KeepAlive(mDoc);
            }
        }
        internal string TransparentColor {
            get {
                string retVal = mDoc.mDoc.GetOptionString(XMethod.TransparentColor); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionString(XMethod.TransparentColor, value); GC.KeepAlive(mDoc);
            }
        }
        internal string TiffCompression {
            get {
                string retVal = mDoc.mDoc.GetOptionString(XMethod.TiffCompression); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionString(XMethod.TiffCompression, value); GC.KeepAlive(mDoc);
            }
        }
        /// <summary>
        /// Embedded resolution options are kept separate from the rendering DotsPerInchX and
        /// DotsPerInchY values.
        /// </summary>
        internal double EmbedDotsPerInchX {
            get {
                double retVal = mDoc.mDoc.GetOptionDouble(XMethod.EmbedDotsPerInchX); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionDouble(XMethod.EmbedDotsPerInchX, value); GC.KeepAlive(mDoc);
            }
        }
        internal double EmbedDotsPerInchY {
            get {
                double retVal = mDoc.mDoc.GetOptionDouble(XMethod.EmbedDotsPerInchY); GC.KeepAlive(mDoc);
                return retVal;
            }
            set {
                mDoc.mDoc.SetOptionDouble(XMethod.EmbedDotsPerInchY, value); GC.KeepAlive(mDoc);
            }
        }

        /// <summary>
        /// Static and independent of any Doc instance; each read queries NDoc again rather than
        /// caching the list.
        /// </summary>
        internal static string[] Exporters {
            get {
                string error;
                string[] exporters = NDoc.GetExporters(out error);
                // A null or empty error string counts as success; any other text is turned into an
                // exception, and the array is then not returned.
                if (error != null && error.Length > 0) {
                    throw PDFException.Create(error);
                }
                return exporters;
            }
        }

        [
        System.ComponentModel.Category("Settings"),
        System.ComponentModel.Description("The log for the last render."),
        ]
        public virtual string Log {
            // Read-only here; it reflects whatever the native side recorded for the last render.
            get {
                string retVal = mDoc.mDoc.GetOptionString(XMethod.Log); GC.KeepAlive(mDoc);
                return retVal;
            }
        }
        
        /* Exports */
        [
        System.ComponentModel.Category("Operation"),
        System.ComponentModel.Description("Renders and saves the current area of the current page as data."),
        ]
        public virtual byte[] GetData(string name) {
            // Metadata is applied before rendering so the tags are in place when the output is
            // produced; the same order is kept in GetBitmap and both Save overloads.
            XUtils.ApplyMetadata(mDoc.mDoc, mMetadata);
            // The name argument is passed to the renderer unchanged; its interpretation is left to
            // XUtils.RenderGetData.
            byte[] retVal = XUtils.RenderGetData(mDoc.mDoc, name); GC.KeepAlive(mDoc);
            return retVal;
        }

        [
        System.ComponentModel.Category("Operation"),
        System.ComponentModel.Description("Renders and saves the current area of the current page to a Bitmap."),
        ]
        public virtual Bitmap GetBitmap() {
            // Both resolutions are read before any color settings change, so they are the caller's
            // values even if the render fails.
            double hdpi = DotsPerInchX;
            double vdpi = DotsPerInchY;
            DirectRect dRect = mDoc.Rect.DirectRect;
            // The rect is measured in points at 72 per inch, so pixels equal points times dpi
            // divided by 72: a 612-point width at 150 dpi gives 1275, and a 100-point width at 96
            // dpi gives 133.33, truncated to 133.
            int pixelWidth = (int)(dRect.Width * hdpi / 72);
            int pixelHeight = (int)(dRect.Height * vdpi / 72);
            // The rotation comes from the current page's "Rotate" entry, so the swap below depends
            // on which page is current when this runs.
            int rotate = mDoc.GetInfoInt(mDoc.Page, "Rotate");
            // Math.Abs of the remainder catches 90, 270, -90 and -270 alike, while 0 and 180 give
            // 0 and leave the size alone; the swap happens only when AutoRotate is on.
            if (Math.Abs(rotate % 180) == 90 && AutoRotate) {
                int itemp = pixelWidth;
                pixelWidth = pixelHeight;
                pixelHeight = itemp;
            }
            // The caller's color settings are captured so the finally block can put them back
            // after a forced change.
            ColorSpaceType origSpace = ColorSpace;
            int origBits = BitsPerChannel;
            // Starts as the 1-bit format and doubles as a marker: it changes only when the color
            // settings are overridden, and the finally block tests it to decide whether to restore
            // them.
            PixelFormat f = PixelFormat.Format1bppIndexed;
            Bitmap bmp;
            try {
                // Only exactly 1 bit per channel in Gray renders natively as a 1bpp indexed
                // bitmap; every other combination, such as 8-bit Gray or 16-bit Rgb, is forced to
                // 8-bit Rgb.
                if (origBits != 1 || origSpace != XRendering.ColorSpaceType.Gray) {
                    ColorSpace = XRendering.ColorSpaceType.Rgb;
                    BitsPerChannel = 8;
                    // With SaveAlpha set, the bitmap gets an alpha channel; otherwise it is plain
                    // 24-bit RGB.
                    f = (SaveAlpha ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb);
                }
                XUtils.ApplyMetadata(mDoc.mDoc, mMetadata);
                bmp = XUtils.RenderGetBitmap(mDoc.mDoc, pixelWidth, pixelHeight, f);
                // Stamping the dpi keeps the bitmap's physical size equal to the rect's size in
                // inches, so 1275 pixels at 150 dpi describe 8.5 inches.
                bmp.SetResolution((float)hdpi, (float)vdpi);
                GC.KeepAlive(mDoc);
            } finally {
                // Runs even when rendering throws, so a failed GetBitmap still leaves the
                // document's color settings as the caller had them.
                if (f != PixelFormat.Format1bppIndexed) {
                    ColorSpace = origSpace;
                    BitsPerChannel = origBits;
                }
            }
            return bmp;
        }

        [
        System.ComponentModel.Category("Operation"),
        System.ComponentModel.Description("Renders and saves the current area of the current page as a file."),
        ]
        public virtual void Save(string path) {
            // The file is written by XUtils.RenderSave, which is given the path and the SaveAppend
            // flag.
            XUtils.ApplyMetadata(mDoc.mDoc, mMetadata);
            XUtils.RenderSave(mDoc.mDoc, path, SaveAppend);
            GC.KeepAlive(mDoc);
        }

        [
        System.ComponentModel.Category("Operation"),
        System.ComponentModel.Description("Renders and saves the current area of the current page to a stream."),
        ]
        public virtual void Save(string name, Stream stream) {
            // The name and the stream go to the renderer together; this method neither flushes nor
            // closes the stream.
            XUtils.ApplyMetadata(mDoc.mDoc, mMetadata);
            XUtils.RenderSave(mDoc.mDoc, name, stream, SaveAppend);
            GC.KeepAlive(mDoc);
        }
    }
}
