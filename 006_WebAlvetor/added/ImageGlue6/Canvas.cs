using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;

namespace WebAlvetor.ImageGlue6
{
    public partial class Canvas : IDisposable
    {
        internal static readonly Color DEFAULT_BACKGROUNDCOLOR = System.Drawing.Color.White;
        internal static readonly Color DEFAULT_PAINTCOLOR = System.Drawing.Color.White;
        internal static readonly Color DEFAULT_PENCOLOR = System.Drawing.Color.Black;
        internal static readonly Color DEFAULT_TEXTCOLOR = System.Drawing.Color.Black;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal const double DEFAULT_HEIGHT = 256.0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal const double DEFAULT_WIDTH = 256.0;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private XColor mBackgroundColor = new XColor();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ImageRenderOptions mOptions;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Vector2 mSize = new Vector2();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Document2 mDoc;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ManagedImage mImg;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool mOkToSetWidth = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool mOkToSetHeight = true;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int mBitDepth = 32;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool mDither;

        [Category("Operation")]
        [Description("Canvas constructor.")]
        public Canvas()
        {
            Init();
        }

        ~Canvas()
        {
            Dispose(false);
        }

        [Category("Operation")]
        [Description("Recycles the Canvas.")]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer path (disposing false) touches no managed members. Only an explicit
        /// Dispose releases the document.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (mDoc != null)
                {
                    mDoc.Dispose();
                    mDoc = null;
                }
                if (mImg != null)
                {
                    mImg.Dispose();
                    mImg = null;
                }
            }
            GC.KeepAlive(this);
        }

        [Category("Settings")]
        [Description("Width of the canvas in pixels.")]
        public int Width
        {
            get { return GeneralUtilities.RoundToInt(mSize.GetX()); }
            // A public assignment always applies. It then locks the width, so internal SetWidth
            // calls return false until ClearDoc unlocks it again.
            set
            {
                mOkToSetWidth = true;
                SetWidth(value, true);
                mOkToSetWidth = false;
            }
        }

        [Category("Settings")]
        [Description("Height of the canvas in pixels.")]
        public int Height
        {
            get { return GeneralUtilities.RoundToInt(mSize.GetY()); }
            set
            {
                mOkToSetHeight = true;
                SetHeight(value, true);
                mOkToSetHeight = false;
            }
        }

        [Category("Settings")]
        [Description("Default color of the canvas.")]
        public XColor Color
        {
            get { return mBackgroundColor; }
            set { mBackgroundColor = value; }
        }

        [Category("Settings")]
        [Description("Default color for filling shapes on the canvas.")]
        public XColor PaintColor
        {
            get { return mOptions.GetPaintColor(); }
            set { mOptions.SetPaintColor(value); }
        }

        [Category("Settings")]
        [Description("Default color for drawing lines on the canvas.")]
        public XColor PenColor
        {
            get { return mOptions.GetPenColor(); }
            set { mOptions.SetPenColor(value); }
        }

        [Category("Settings")]
        [Description("Default color for drawing text on the canvas.")]
        public XColor TextColor
        {
            get { return mOptions.GetTextColor(); }
            set { mOptions.SetTextColor(value); }
        }

        [Category("Settings")]
        [Description("Default width of pen (in pixels) when drawing lines.")]
        public int PenSize
        {
            get { return mOptions.GetPenSize(); }
            set { mOptions.SetPenSize(value); }
        }

        [Category("Settings")]
        [Description("Default font when drawing text.")]
        public string TextFont
        {
            get { return mOptions.GetTextFont(); }
            set { mOptions.SetTextFont(value); }
        }

        [Category("Settings")]
        [Description("Default font size (in points) when drawing text.")]
        public int TextSize
        {
            get { return mOptions.GetTextSize(); }
            set { mOptions.SetTextSize(value); }
        }

        [Category("Settings")]
        [Description("Default font style when drawing text.")]
        public string TextStyle
        {
            get { return mOptions.GetTextStyle(); }
            // The style is applied to the document before it is stored.
            set { SetFontTextStyle(value); mOptions.SetTextStyle(value); }
        }

        [Category("Settings")]
        [Description("The text font language.")]
        public string Language
        {
            get { return mOptions.GetLanguage(); }
            set { mOptions.SetLanguage(value); }
        }

        [Category("Settings")]
        [Description("Default horizontal alignment for aligned objects.")]
        public double HAlignOffset
        {
            get { return mOptions.GetHAlignOffset(); }
            set { mOptions.SetHAlignOffset(value); }
        }

        [Category("Settings")]
        [Description("Default vertical alignment for aligned objects.")]
        public double VAlignOffset
        {
            get { return mOptions.GetVAlignOffset(); }
            set { mOptions.SetVAlignOffset(value); }
        }

        [Category("Settings")]
        [Description("The pattern (HBITMAP or HDC) to use when painting patterns.")]
        public IntPtr Pattern
        {
            get { return mOptions.GetPattern().GetHandle(); }
            set { mOptions.SetPattern(new ImageHandle2(false, value)); }
        }

        [Category("Settings")]
        [Description("Bit depth of the canvas.")]
        public int BitDepth
        {
            get { return mBitDepth; }
            set { mBitDepth = value; }
        }

        /// <summary>
        /// The depth as text (ICanvas: "Color depth of the canvas", beside the int BitDepth): the named form of
        /// BitDepth, as Graphic.Image.Depth is of its image's depth (ValueParser2.GetBitDepthName), and set
        /// through the parser the export's "Depth" option uses (ValueParser2.GetBitDepth).
        /// </summary>
        [Category("Settings")]
        [Description("Color depth of the canvas.")]
        public string Depth
        {
            get { return ValueParser2.GetBitDepthName(mBitDepth); }
            set { mBitDepth = ValueParser2.GetBitDepth(value); }
        }

        [Category("Settings")]
        [Description("Whether colors are dithered or not.")]
        public bool Dither
        {
            get { return mDither; }
            set { mDither = value; }
        }

        /// <summary>
        /// Switches the canvas to document mode: an image taken by RenderToInternalBitmap is drawn
        /// back into a fresh document first (ReplaceWithBitmap).
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Document2 Doc
        {
            get
            {
                if (mImg != null)
                {
                    ReplaceWithBitmap();
                }
                if (mDoc == null)
                {
                    mDoc = new Document2();
                    ClearDoc();
                }
                return mDoc;
            }
        }

        /// <summary>The raster image the canvas holds in image mode (RenderToInternalBitmap).</summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ManagedImage CurrentImage
        {
            get { return mImg; }
        }

        /// <summary>
        /// Switches the canvas to image mode, as ImageGlue7's canvas does through XImage.ToRaster: the
        /// document is exported as the raster type the library reads back through the Gdi module
        /// (-42287519, the type ToRaster exports and loads, and GraphicsWrapper.Unwrap decodes as a
        /// GDI+ bitmap) and loaded with that module; the document is dropped. Already in image mode,
        /// nothing changes.
        /// </summary>
        internal void RenderToInternalBitmap()
        {
            if (mImg != null) return;
            byte[] data = GetAs(ManifestStrings.ResolveString(-42287519), string.Empty);
            // The loader is not disposed: that would dispose the image the canvas keeps.
            ImageLoader2 loader = new ImageLoader2();
            loader.SetModuleTypes(new System.Collections.Generic.List<ImageLoader2.ModuleType> { ImageLoader2.ModuleType.Gdi });
            loader.Load(data, ManifestStrings.ResolveString(-42287519));
            mImg = loader.GetSource();
            if (mDoc != null)
            {
                mDoc.Dispose();
                mDoc = null;
            }
        }

        /// <summary>
        /// Takes the image back into the canvas (after GDI+ drawing on its bitmap, or a colour
        /// reduction): a fresh document is built and the image is drawn into it at full size, as
        /// ImageGlue7's canvas does when it leaves image mode. The image is disposed after the draw;
        /// if the draw fails it is kept, so the canvas stays usable in image mode.
        /// </summary>
        internal void ReplaceWithBitmap()
        {
            ManagedImage oldImg = mImg;
            if (oldImg == null) return;
            mImg = null;
            try
            {
                mDoc = new Document2();
                ClearDoc();
                // The size is zeroed so that drawing the image sizes the new document to the image.
                mSize.SetY(0);
                mSize.SetX(0);
                ImageLoader2 loader = new ImageLoader2(oldImg);
                loader.ComputeViewport(this, new ImageRenderOptions());
                loader.Dispose();
            }
            catch (Exception)
            {
                mImg = oldImg;
                throw;
            }
        }

        /// <summary>
        /// Reduces the canvas colours in image mode, as ImageGlue7's XImage.ReduceColors does on the
        /// canvas image (the palette text and the colour count go to the engine's reduction).
        /// </summary>
        [Category("Operation")]
        [Description("Reduces the number of colors on the canvas.")]
        public void ReduceColors(object palette, int colors, bool dither)
        {
            if (palette == null)
            {
                throw IGException.Create(ManifestStrings.ResolveString(-42342902));
            }
            try
            {
                RenderToInternalBitmap();
                mImg.SaveToFile(palette.ToString(), colors, dither);
            }
            catch (Exception e)
            {
                throw IGException.Create(e.Message);
            }
        }

        [Category("Operation")]
        [Description("Resets the canvas to a just-created state.")]
        public void Clear()
        {
            try
            {
                ClearDoc();
            }
            catch (Exception e)
            {
                throw IGException.Transcode(e);
            }
        }

        [Category("Operation")]
        [Description("Draws a graphic held in a file onto the canvas.")]
        public string DrawFile(string path, string param)
        {
            try
            {
                using (ImageLoader2 loader = new ImageLoader2(param, path, null, null, new ImageRenderOptions(this)))
                {
                    return new WebAlvetor.ImageGlue7.XRect(loader.ComputeViewport(this)).String;
                }
            }
            catch (Exception e)
            {
                throw IGException.Transcode(e);
            }
        }

        [Category("Operation")]
        [Description("Draws a graphic held as raw data onto the canvas.")]
        public string DrawData(byte[] data, string type, string param)
        {
            try
            {
                using (ImageLoader2 loader = new ImageLoader2(param, type, null, data, new ImageRenderOptions(this)))
                {
                    return new WebAlvetor.ImageGlue7.XRect(loader.ComputeViewport(this)).String;
                }
            }
            catch (Exception e)
            {
                throw IGException.Transcode(e);
            }
        }

        [Category("Operation")]
        [Description("Saves the canvas as a file in a particular file format.")]
        public void SaveAs(string path, string param)
        {
            ExportSettings export = new ExportSettings(this);
            export.ApplyOptions(param);
            export.SaveToFile(path);
        }

        [Category("Operation")]
        [Description("Gets the raw picture data in a particular file format.")]
        public byte[] GetAs(string path, string param)
        {
            ExportSettings export = new ExportSettings(this);
            export.ApplyOptions(param);
            return export.SaveToBytes(path);
        }

        private void Init()
        {
            try
            {
                mOptions = new ImageRenderOptions();
                mBackgroundColor.Color = DEFAULT_BACKGROUNDCOLOR;
                mDoc = new Document2();
                ClearDoc();
            }
            catch (Exception e)
            {
                throw IGException.Transcode(e);
            }
        }

        /// <summary>
        /// Resets the document but keeps the text style across Reset. The size goes back to 0 by 0
        /// and both dimensions are unlocked.
        /// </summary>
        private void ClearDoc()
        {
            string box = mDoc.TextStyle.ToString();
            mDoc.Reset();
            mDoc.CurrentPage = mDoc.AddPage();
            mDoc.TextStyle.StyleDescription = box;
            // These public setters lock both dimensions, so the unlock has to come after them.
            Width = 0;
            Height = 0;
            mOkToSetWidth = true;
            mOkToSetHeight = true;
        }

        /// <summary>
        /// Returns false without changing anything while the width is locked. When growing, only
        /// the new strip on the right is painted with the background color, and only when a height
        /// already exists.
        /// </summary>
        internal bool SetWidth(double value, bool colorBackground)
        {
            if (!mOkToSetWidth) return false;
            try
            {
                if (colorBackground && value > mSize.GetX() && mSize.GetY() > 0)
                {
                    double height = mSize.GetY() > 0 ? mSize.GetY() : DEFAULT_HEIGHT;
                    ColorBackground(new BoundingBox(mSize.GetX(), 0, value - mSize.GetX(), height));
                }
                mSize.SetX(value);
                return true;
            }
            catch (Exception e)
            {
                throw IGException.Transcode(e);
            }
        }

        /// <summary>
        /// Mirror of SetWidth for the strip at the bottom.
        /// </summary>
        internal bool SetHeight(double value, bool colorBackground)
        {
            if (!mOkToSetHeight) return false;
            try
            {
                if (colorBackground && value > mSize.GetY() && mSize.GetX() > 0)
                {
                    double width = mSize.GetX() > 0 ? mSize.GetX() : DEFAULT_WIDTH;
                    ColorBackground(new BoundingBox(0, mSize.GetY(), width, value - mSize.GetY()));
                }
                mSize.SetY(value);
                return true;
            }
            catch (Exception e)
            {
                throw IGException.Transcode(e);
            }
        }

        internal void SetTextSize(double size)
        {
            SetTextSize(Doc.TextStyle, size);
        }

        internal void SetFontTextStyle(string fontTextStyle)
        {
            SetFontTextStyle(Doc.TextStyle, fontTextStyle);
        }

        /// <summary>The ImageGlue6 callers reach the text-style helpers of the drawing options here.</summary>
        internal static void SetTextSize(TextStyle3 textStyle, double size)
        {
            WebAlvetor.ImageGlue7.DrawOptions.SetTextSize(textStyle, size);
        }

        internal static void SetFontTextStyle(TextStyle3 textStyle, string fontTextStyle)
        {
            WebAlvetor.ImageGlue7.DrawOptions.SetFontTextStyle(textStyle, fontTextStyle);
        }

        internal static bool CharSetRequiresUnicode(string textCharSet)
        {
            return WebAlvetor.ImageGlue7.Canvas.CharSetRequiresUnicode(textCharSet);
        }

        internal Vector2 GetSize()
        {
            return GetSize(DEFAULT_WIDTH, DEFAULT_HEIGHT);
        }

        /// <summary>
        /// Fills in a missing dimension using the aspect ratio of the requested size. With neither
        /// dimension set, the requested size is returned as is.
        /// </summary>
        internal Vector2 GetSize(double inWidth, double inHeight)
        {
            double width, height;
            if (mSize.GetX() <= 0 && mSize.GetY() <= 0)
            {
                width = inWidth;
                height = inHeight;
            }
            else if (mSize.GetX() <= 0)
            {
                width = height = mSize.GetY();
                if (inHeight != 0) width = mSize.GetY() * inWidth / (double)inHeight;
            }
            else if (mSize.GetY() <= 0)
            {
                width = height = mSize.GetX();
                if (inWidth != 0) height = mSize.GetX() * inHeight / (double)inWidth;
            }
            else
            {
                width = mSize.GetX();
                height = mSize.GetY();
            }
            return new Vector2(width, height);
        }

        /// <summary>
        /// The transformation width is changed only for this fill and then restored. The layer is
        /// switched to 0 and left there.
        /// </summary>
        private void ColorBackground(BoundingBox inRect)
        {
            string width = Doc.DefaultTransformation.StringForm;
            Doc.DefaultTransformation.StringForm = "0.0000002";
            Doc.DrawRectangle.Text = CoordinateTransform.ApplyTransform(inRect).GetString();
            if (Doc.GetLayer() != 0)
            {
                Doc.SetLayer(0);
            }
            Doc.DrawColor.CopyFrom(mBackgroundColor.mColor);
            Doc.FillRect();
            Doc.DefaultTransformation.StringForm = width;
        }

        internal int AddFont(string fontName, string language)
        {
            try
            {
                // Parsing ignores case, and an unknown language throws. If the name fails as given,
                // the name of an installed font resolved from it is tried once.
                TextEncoding languageType = (TextEncoding)Enum.Parse(typeof(TextEncoding), language, true);
                int id = AddFont(fontName, languageType);
                if (id == 0)
                {
                    string replacementFont = FamilyToFont(fontName);
                    if (replacementFont != null) id = AddFont(replacementFont, languageType);
                }
                return id;
            }
            catch (Exception e)
            {
                throw IGException.Transcode(e);
            }
        }

        private int AddFont(string fontName, TextEncoding languageType)
        {
            if (languageType == TextEncoding.Latin) return Doc.AddFont(fontName, languageType);
            return Doc.AddFont(fontName, languageType, false, true);
        }

        internal string FamilyToFont(string fontName)
        {
            InstalledFont font = InstalledFont.Resolve(fontName, InstalledFont.FontWeight.Normal, false);
            if (font != null) return font.FullName;
            InstalledFont[] fonts = InstalledFont.FindFamily(fontName);
            if (fonts.Length > 0) return fonts[0].FullName;
            return null;
        }
    }
}
