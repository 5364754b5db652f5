/*
 * Bitmap keeps a pixel image as a single-page Document2 and produces raster pixels from it when
 * they are needed. The page size is in points: the pixel size times 72 over the resolution.
 * Constructors build a blank page through InitBitmap, draw another Image onto one, or read a file
 * or stream, and the read yields either a document or a canvas. Resize and SetResolution rewrite
 * the page rectangle and add content layers that reposition the existing drawing. Pixel access
 * goes through LockBits and UnlockBits: they rasterize the page to a PixMap, convert it to the
 * requested format, and convert edits back, and GetPixel, SetPixel and SetPixelFormat build on the
 * same path.
 */
namespace WebAlvetor.ImageGlue9;
  
public sealed class Bitmap : Image
{
    public Bitmap(Size size) : this(size.Width, size.Height) {}

    public Bitmap(int width, int height)
    {
        InitBitmap(width, height, null, null);
    }

    public Bitmap(int width, int height, PixelFormat format)
    {
        InitBitmap(width, height, null, null);
        PixelFormat = format;
    }

    public Bitmap(Image image) : this(image, new Size(image.Width, image.Height)) {}

    public Bitmap(Image image, int width, int height) : this(image, new Size(width, height)) {}

    public Bitmap(Image image, Size size)
    {
        InitBitmap(size.Width, size.Height, null, null);
        // The source image is drawn into this bitmap's full Bounds, which already have the
        // requested size.
        using (Graphics graphics = Graphics.FromImage(this))
        {
            graphics.DrawImage(image, Bounds);
        }
    }

    internal Bitmap(SizeF size, SizeF resolution)
    {
        // Unlike the public constructors, this one passes an explicit resolution, so the page size
        // in points follows it instead of 96 dpi.
        InitBitmap(size.Width, size.Height, resolution.Width, resolution.Height);
    }

    public Bitmap(string filename)
    {
        DateTime start = DateTime.Now;
        // The existence check runs before any document is created, so a missing path throws
        // FileNotFoundException without allocating one.
        if (!File.Exists(filename))
        {
            throw new FileNotFoundException("A file with the path provided could not be found.", filename);
        }
        Document2 doc = new();
        try
        {
            using ReadOptions compression = new();
            compression.SetIgnoreErrors(true);
            compression.SetPageLimit(8);
            using RenderContext2 context = new(96, 96);
            // Reading leaves either a canvas in the context or only the document. The canvas case
            // goes to InitImage; otherwise the document itself becomes the image at the context's
            // resolution.
            compression.Read(doc, filename, context);
            if (context.GetCanvas() == null)
            {
                Init(doc, context.GetDpiX(), context.GetDpiY());
                // Clearing doc keeps the finally block from disposing the document just passed to
                // Init. In the canvas branch doc stays set, and the unused document is disposed
                // there.
                doc = null;
            }
            else
            {
                InitImage(context);
            }
        }
        finally
        {
            doc?.Dispose();
        }
        LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, "Bitmap(string)", start, _log.Revision++);
    }

    public Bitmap(Stream stream)
    {
        DateTime start = DateTime.Now;
        Document2 doc = new();
		try
		{
            using ReadOptions compression = new();
            compression.SetIgnoreErrors(true);
            compression.SetPageLimit(8);
            using RenderContext2 context = new(96, 96);
            {
                if (stream.CanSeek)
                {
                    // A seekable stream is rewound so that data just written to it, as in
                    // FromSystemDrawingBitmap, is read from the start. A non-seekable stream is
                    // read from its current position.
                    stream.Position = 0;
                }
                compression.Read(doc, stream, context);
                if (context.GetCanvas() == null)
                {
                    Init(doc, 96, 96);
                    // As in the file constructor, clearing doc stops the finally block from
                    // disposing the document handed to Init.
                    doc = null;
                }
                else
                {
                    InitImage(context);
                }
            }
        }
        finally
        {
            doc?.Dispose();
        }
        LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, "Bitmap(Stream)", start, _log.Revision++);
    }

    private void InitBitmap(double width, double height, double? hres, double? vres)
    {
        CheckSize(width, height);
        // A null resolution falls back to 96 dpi, separately for each direction.
        double horizontalResolution = hres ?? 96;
        double verticalResolution = vres ?? 96;

        DateTime start = DateTime.Now;
        Document2 doc = new();
        try
        {
            // The page is sized in points, as pixels times 72 over dpi, so 200 by 100 pixels at 96
            // dpi gives a 150 by 75 page.
            doc.PageSize.SetBounds(0, 0, width * (72 / horizontalResolution), height * (72 / verticalResolution));
            doc.CurrentPage = doc.AddPage();
            Init(doc, horizontalResolution, verticalResolution);
            doc = null;
        }
        catch
        {
            // On failure the partly built document is disposed before the exception is rethrown.
            doc.Dispose();
            throw;
        }
        LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, "ResizeBitmap", start, _log.Revision++);
    }

    /// <summary>
    ///  Load an image previouslyread from a file or stream. 
    /// </summary>
    /// <param name="result">Result of reading an image.</param>
    private void InitImage(RenderContext2 result)
    {
        Init(result.GetCanvas());
        // ImageType is read from the canvas before the context's reference to it is cleared below.
        string? extension = result.GetCanvas().ImageType;

        // Reset the canvas of the result, since the Bitmap object has taken it over.
        result.SetCanvas(null);

        // The format comes from the canvas image type with a dot prepended, so "png" becomes
        // ".png". Failing that it comes from the context title, and failing both it is MemoryBmp.
        ImageFormat? format = extension == null ? null : ImageFormat.FromExtension("." + extension);

        if (format == null && result.GetTitle() != null)
        {
            format = ImageFormat.FromExtension(result.GetTitle());
        }

        RawFormat = format ?? ImageFormat.MemoryBmp;
    }

    /// <summary>
    /// Convert System.Drawing.Bitmap to WebAlvetor.ImageGlue9.Bitmap
    /// </summary>
    /// <param name="bitmap">A System.Drawing.Bitmap instance from which an ImageGlue Bitmap will be created.</param>
    /// <returns>An ImageGlue Bitmap created from the System.Drawing.Bitmap parameter.</returns>
    public static Bitmap FromSystemDrawingBitmap(System.Drawing.Bitmap bitmap)
    {
        // The GDI+ bitmap is round-tripped through an in-memory BMP, and the Stream constructor
        // rewinds the seekable MemoryStream before reading it.
        DateTime start = DateTime.Now;
        if (bitmap == null) throw new NullReferenceException("bitmap");

        Bitmap? result = null;
        using MemoryStream stream = new();
        bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
        result = new Bitmap(stream);

        LogWriter.Write(LogWriter.LogKind.CanvasLog, result._log.Identifier, "FromSystemDrawingBitmap", start, result._log.Revision++);

        return result;
    }

    /// <summary>
    /// Convert WebAlvetor.ImageGlue9.Bitmap to System.Drawing.Bitmap
    /// </summary>
    /// <param name="bitmap">A WebAlvetor.ImageGlue9.Bitmap instance from which a System.Drawing.Bitmap will be created.</param>
    /// <returns>A System.Drawing.Bitmap created from the WebAlvetor.ImageGlue9.Bitmap parameter.</returns>
    public static System.Drawing.Bitmap ToSystemDrawingBitmap(Bitmap bitmap)
    {
        DateTime start = DateTime.Now;
        if (bitmap == null) throw new NullReferenceException("bitmap");

        MemoryStream stream = new();
        bitmap.Save(stream, ImageFormat.Bmp);
        // The stream is rewound after Save so that System.Drawing.Bitmap reads the BMP from its
        // first byte.
        stream.Position = 0;
        System.Drawing.Bitmap result = new(stream);

        LogWriter.Write(LogWriter.LogKind.CanvasLog, bitmap._log.Identifier, "ToSystemDrawingBitmap", start, bitmap._log.Revision++);

        return result;
    }

    public override Image Clone()
    {
        // A full clone copies the whole Bounds in the current format through the rectangle
        // overload.
        return Clone(Bounds, PixelFormat);
    }

    public Bitmap Clone(RectangleF rect, PixelFormat format)
    {
        // The result is sized to rect and takes this bitmap's resolution, so its page size in
        // points matches the cropped area.
        Bitmap result = new((Size)rect.Size);
        result.SetResolution(Resolution);
        using(Graphics g = Graphics.FromImage(result))
        {
            if (rect == Bounds)
            {
                g.DrawImage(this, rect);
            }
            else
            {
                g.SetClip(result.Bounds);
                // For a sub-rectangle the whole source is drawn shifted by -rect.Location and
                // clipped to the result. For example, rect (10,20,50,50) draws the source at
                // (-10,-20), so the result shows source pixels 10..59 across and 20..69 down.
                g.DrawImage(this, (RectangleF)Bounds - rect.Location);
            }
        }
        // The requested format is applied last, after the drawing is done.
        result.PixelFormat = new PixelFormat(format);
        return result;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal Document2 Doc
    {
        get { return _doc; }
    }

    public void Resize(Size size)
    {
        Resize(size.Width, size.Height);
    }

    public void Resize(int width, int height)
    {
        DateTime start = DateTime.Now;
        GetFrame();
        // Resize keeps the frame's resolution and passes no matrix, so existing content moves only
        // by the change in page bottom.
        Resize(new RectangleF(0, 0, width, height), null);
        LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, "Resize", start, _log.Revision++);
    }

    internal void Resize(RectangleF rect, Matrix matrix)
    {
        FrameState frame = RealizeFrame();

        Rectangle newBaseRectangle = (Rectangle)rect;

        // Nothing changes when the bounds already match and no matrix was given. A supplied matrix
        // forces the layer rewrite even at the same size.
        if (frame.Bounds == newBaseRectangle && matrix == null)
        {
            return;
        }

        double prior = _doc.PageSize.Bottom;

        frame.Bounds = newBaseRectangle;

        frame.PhysicalBounds = frame.Bounds;
        // Physical bounds are the pixel bounds in points: 300 pixels wide at 150 dpi becomes 300 *
        // 72 / 150 = 144.
        frame.PhysicalBounds.Scale(72.0 / frame.HorizontalResolution, 72.0 / frame.VerticalResolution);

        _doc.PageSize.SetRect(frame.PhysicalBounds.ToXRect());
        _doc.SetInfo(_doc.CurrentPage, ManifestStrings.ResolveString(-42375306), _doc.PageSize.Text);

        // The renderer is closed before the layer changes below, and its bounds are applied again
        // after them.
        PageRenderer2 doEvents = ToCanvas();
        doEvents.TryClose();

        double now = _doc.PageSize.Bottom;

        // Layers are added only when content exists and either the page bottom moved or a matrix
        // was given.
        if (_doc.LayerCount > 0)
        {
            if (prior != now || matrix != null)
            {
                // The matrix layer is appended after every existing layer, then a fixed layer is
                // inserted at position 1 ahead of them. The insertion point is left at 1.
                _doc.InsertionPosition = _doc.LayerCount + 1;
                if (matrix == null)
                {
                    matrix = new Matrix();
                    // Without a caller matrix, the translation is the change in page bottom: a
                    // bottom moving from 75 to 150 shifts content by 75 in y.
                    matrix._affine.Translate(0.0, now - prior);
                }
                _doc.SetInfo(_doc.AddContentLayer(), ManifestStrings.ResolveString(-42186374), "cm " + Formatter.Format(matrix._affine) + "\n");
                _doc.InsertionPosition = 1;
                _doc.SetInfo(_doc.AddContentLayer(), ManifestStrings.ResolveString(-42186374), "Q q 0 0 m 0 0 l S Q\n");
            }
        }
        doEvents.ApplyBounds(frame.HorizontalResolution, frame.VerticalResolution);
        doEvents.widget?.LoadSettings();
    }

    public void SetResolution(SizeF res)
    {
        SetResolution(res.Width, res.Height);
    }

    public void SetResolution(double hres, double vres)
    {
        DateTime start = DateTime.Now;
        FrameState frame = GetFrame();
        // Unchanged resolutions return early, without touching the page or logging.
        if (hres == frame.HorizontalResolution && vres == frame.VerticalResolution)
        {
            return;
        }
        // Scale factors are old dpi over new dpi. Going from 96 to 192 gives 0.5, so a 720 point
        // wide page shrinks to 360 points while the pixel size stays the same.
        double scaleX = frame.HorizontalResolution / hres;
        double scaleY = frame.VerticalResolution / vres;

        frame.HorizontalResolution = hres;
        frame.VerticalResolution = vres;
        double prior = frame.PhysicalBounds.Bottom;

        frame.PhysicalBounds.Scale(scaleX, scaleY);

        _doc.PageSize.SetRect(frame.PhysicalBounds.ToXRect());
        _doc.SetInfo(_doc.CurrentPage, ManifestStrings.ResolveString(-42375306), _doc.PageSize.Text);

        // GetCanvas may return null, in which case no renderer is closed or updated.
        PageRenderer2? doEvents = GetCanvas();
        doEvents?.TryClose();

        // Zoom & pan once for all pages.
        if (_doc.LayerCount > 0)
        {
            // The matrix combines a shift by the old bottom, the scale, and a shift by the scaled
            // bottom, so existing content is rescaled with the page. The two layers are then
            // placed as in Resize.
            AffineMatrix2 matrix = AffineMatrix2.Identity;
            matrix.Translate(0, 0 - prior);
            matrix.ScaleAll(scaleX, scaleY);
            matrix.Translate(0, prior * scaleY);
            _doc.InsertionPosition = _doc.LayerCount + 1;
            _doc.SetInfo(_doc.AddContentLayer(), ManifestStrings.ResolveString(-42186374), "cm " + Formatter.Format(matrix) + "\n");
            _doc.InsertionPosition = 1;
            _doc.SetInfo(_doc.AddContentLayer(), ManifestStrings.ResolveString(-42186374), "Q q 0 0 m 0 0 l S Q\n");
        }
        if (doEvents != null)
        {
            doEvents.ApplyBounds(frame.HorizontalResolution, frame.VerticalResolution);
            doEvents.widget?.LoadSettings();
        }
        LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, "SetResolution", start, _log.Revision++);
    }

    public override void Commit()
    {
        base.Commit();
        // After the base commit the page is rasterized. If that pixmap does not match Width and
        // Height, a forced rasterize replaces it.
        PixMap pixmap = Rasterize();
        if (pixmap.Width != Width || pixmap.Height != Height)
        {
            Rasterize(true);
        }
    }

    internal PixMap Rasterize()
    {
        return Rasterize(false);
    }

    internal PixMap Rasterize(bool force)
    {
        // If we already have a good PixMap, we're done.
        PixMap? pm = force ? null : TryGetPageAsPixMap();
        if (pm != null) return pm;

        // Otherwise the page is rendered to a new PixMap, which is then added to the page content.
        pm = PageToPixMap();
        PageRenderer2 doEvents = ToCanvas();
        doEvents.TryClose();
        doEvents.CloseCurrentObject();

        Document2 doc = doEvents.document;
        // The default transformation and draw rectangle are saved, reset so that the pixmap is
        // placed over the full page size, and restored after AddXObject.
        string oldDir = doc.DefaultTransformation.StringForm;
        string oldOFN = doc.DrawRectangle.Text;

        doc.DefaultTransformation.Reset();
        doc.DrawRectangle.Text = doc.PageSize.Text;
        doc.AddXObject(pm);
        GetFrame().Source = null;
        doEvents.isOpen = false;

        doc.DefaultTransformation.StringForm = oldDir;
        doc.DrawRectangle.Text = oldOFN;
        return pm;
    }

    internal PixMap? TryGetPageAsPixMap()
    {
        // RenderPage(false) may return null, which Rasterize treats as having no usable pixmap.
        return GetCurrentPage().RenderPage(false);
    }

    internal PageRef GetCurrentPage()
    {
        PageRenderer2 doEvents = this.ToCanvas();
        doEvents.TryClose();
        return doEvents.GetCurrentPageObject();
    }

    internal PixMap PageToPixMap()
    {
        // The page passes through a TIFF with alpha, is imported into the renderer's document, and
        // the stored object at the returned index is returned. The as cast yields null if that
        // object is not a PixMap.
        ManagedImage image = PageToRasterXImage();
        PageRenderer2 ee = ToCanvas();
        int ndx = ee.document.ImportInternal(image, true, true, true);
        return ee.document.IndirectObjectStore[ndx] as PixMap;
    }

    internal ManagedImage PageToRasterXImage()
    {
        DateTime start = DateTime.Now;
        MemoryStream stream = new();
        EncoderParameters parameters = new() { UseAlpha = true };
        Save(stream, ImageFormat.Tiff, parameters);
        ManagedImage image = ManagedImage.OpenStream(stream, null);
        LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, "PageToRasterXImage", start, _log.Revision++);
        return image;
    }
    public Color GetPixel(int x, int y)
    {
        DateTime start = DateTime.Now;
        BitmapData? bd = null;
        try
        {
            // Each call locks the full Bounds as 8-bit RGB, so a loop over pixels repeats the
            // whole rasterize and convert path for every pixel.
            bd = LockBits(ImageLockMode.ReadOnly, Bounds, PixelFormat.ImageGlueRgb8);
            return bd.GetPixel(x, y);
        }
        finally
        {
            UnlockBits(bd);
            LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, "GetPixel", start, _log.Revision++);
        }
    }

    public void SetPixel(int x, int y, Color color)
    {
        DateTime start = DateTime.Now;
        // Only RGB colors are accepted, because the lock below uses an 8-bit RGB format with
        // alpha.
        if (color.ColorSpace != ColorSpace.RGB)
        {
            throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42349946), "Cannot set RGBA pixel value for non-RGB bitmap");
        }
        BitmapData? bd = null;
        try
        {
            bd = LockBits(ImageLockMode.ReadWrite, Bounds, new PixelFormat(ColorSpace.RGB, 8, ColorChannel.Alpha, false));
            // The unlock in finally writes the change back into the bitmap's raster.
            bd.SetPixel(x, y, color);
        }
        finally
        {
            UnlockBits(bd);
            LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, "SetPixel", start, _log.Revision++);
        }
    }

    public void MakeTransparent(Color color)
    {
        // An alpha channel is added to the format first, so that the zeroed alpha has a channel to
        // go into.
        this.PixelFormat = new PixelFormat(this.PixelFormat, ColorChannel.Alpha, false);
        // Pixels whose R, G and B equal the given color get alpha 0. The given color's own alpha
        // is not compared.
        Effects.AdjustColors(this, color, (a, b) => { if (a.R == b.R && a.G == b.G && a.B == b.B) a.A = 0; return a; });
    }

    private protected override void SetPixelFormat(PixelFormat format)
    {
        DateTime start = DateTime.Now;
        if (format == null) throw new NullReferenceException("format");
        if (format.Palette != null) throw new Exception("Accepts no palette.");

        FrameState frame = GetFrame();

        // An equivalent format only replaces the stored format object, and no pixels are
        // converted.
        if (frame.PixelFormat.IsEquivalentTo(format))
        {
            frame.PixelFormat = format;
            return;
        }
        else
        {
            // Otherwise the page raster is converted in place, color space first and then bits per
            // component.
            PixMap pixmap = Rasterize();
            pixmap.Apply();
            if (format.ColorSpace != ColorSpaceMapper.GetColorSpace(pixmap))
            {
                pixmap.Convert(new ColorSpaceConverter(_doc.IndirectObjectStore, (ColorSpaceKind)format.ColorSpace));
            }
            if (format.BitsPerComponent != pixmap.BitsPerComponent)
            {
                pixmap.ConvertBitsPerComponent(format.BitsPerComponent);
            }
            frame.PixelFormat = format;
        }
        LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, "SetPixelFormat", start, _log.Revision++);
    }

    public BitmapData LockBits(ImageLockMode flags, Rectangle rect, PixelFormat format)
    {
        DateTime start = DateTime.Now;
        if (format == null) throw new NullReferenceException("format");
        // Only the right and bottom edges are checked here. A negative left or top is caught later
        // by Crop.
        if (rect.Right > Width || rect.Bottom > Height)
        {
            throw new ArgumentOutOfRangeException("\"rect\" exceeds bounds", rect, "Valid range for rectangle does not extend beyond Bitmap dimensions.");
        }
        // A requested format that is not equivalent to the bitmap's works on a fresh PixMap marked
        // IsCopy. An equivalent one works on the page's own raster, so edits land there directly.
        bool diffFormat = !format.IsEquivalentTo(this.PixelFormat);
        // Any flags value other than 0 marks the data writeable.
        bool isWriteable = flags != 0;

        PixMap pixmap = diffFormat ? PageToPixMap() : Rasterize();

        if (!pixmap.Decompress()) throw new Exception(ManifestStrings.ResolveString(-42228226));
        _ = pixmap.ColorSpaceType;
        pixmap.Apply();

        if (format.ColorSpace != ColorSpaceMapper.GetColorSpace(pixmap))
        {
            pixmap.Convert(new ColorSpaceConverter(_doc.IndirectObjectStore, (ColorSpaceKind)format.ColorSpace));
        }
        if (format.BitsPerComponent != pixmap.BitsPerComponent)
        {
            pixmap.ConvertBitsPerComponent(format.BitsPerComponent);
        }

        int[] currentOrder = Array.ConvertAll(new PixelFormat(ColorSpaceMapper.GetColorSpace(pixmap), pixmap.BitsPerComponent).Channels, c => (int)c);
        int[] newOrder = Array.ConvertAll(format.Channels, c => (int)c);
        // The decode array maps the pixmap's channel order to the requested channel order.
        pixmap.SetDecodeArray(currentOrder, newOrder);

        BitmapData result = new(pixmap, format)
        {
            IsCopy = diffFormat,
            IsWriteable = isWriteable
        };
        // Crop moves Scan0 to the rect and shrinks Width and Height, but keeps Stride.
        result.Crop(rect);
        LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, "LockBits", start, _log.Revision++);
        return result;
    }

    public void UnlockBits(BitmapData data)
    {
        DateTime start = DateTime.Now;
        if (data == null) throw new NullReferenceException("data");

        if (data.PixMap != null)
        {
            // A non-copy lock has altered the bitmap's own raster, so it is converted back even
            // when read-only. A read-only copy needs no write-back.
            if (!data.IsCopy || data.IsWriteable)
            {
                PixMap orgSP = data.PixMap;
                // For a copy the destination is the page raster; otherwise the data's own pixmap
                // is both source and destination.
                PixMap destSP = (data.IsCopy) ? Rasterize() : orgSP;
                if (orgSP != destSP && !destSP.Decompress()) throw new Exception(ManifestStrings.ResolveString(-42228226));

                PixelFormat newFormat = new(ColorSpaceMapper.GetColorSpace(data.PixMap), data.PixMap.BitsPerComponent);
                int[] currentOrder = Array.ConvertAll(data.PixelFormat.Channels, c => (int)c);
                int[] newOrder = Array.ConvertAll(newFormat.Channels, c => (int)c);
                orgSP.SetDecodeArray(currentOrder, newOrder);

                // Color space and bits per component are converted back to the bitmap's format.
                if (data.PixelFormat.ColorSpace != this.PixelFormat.ColorSpace)
                {
                    orgSP.Convert(new ColorSpaceConverter(_doc.IndirectObjectStore, (ColorSpaceKind)this.PixelFormat.ColorSpace));
                }
                if (data.PixelFormat.BitsPerComponent != this.PixelFormat.BitsPerComponent)
                {
                    orgSP.ConvertBitsPerComponent(this.PixelFormat.BitsPerComponent);
                }

                if (orgSP != destSP)
                {
                    ColorSpace colorSpace = ColorSpaceMapper.GetColorSpace(destSP);
                    BitmapData destBD = new(destSP, new PixelFormat(colorSpace, destSP.BitsPerComponent));
                    // The size check uses OriginalSize because Crop reduced Width and Height. The
                    // whole buffer is copied regardless of the crop.
                    if (data.OriginalSize.Width != destBD.Width || data.OriginalSize.Height != destBD.Height)
                    {
                        throw new Exception("Poorly-formed BitmapData");
                    }
                    BitmapData.CopyData(data, destBD);
                    // A soft mask is moved from the copy to the page raster instead of being
                    // shared between them.
                    if (orgSP.SoftMask != null)
                    {
                        destSP.SoftMask = orgSP.SoftMask;
                        orgSP.SoftMask = null;
                    }
                }
                GC.KeepAlive(orgSP);
                GC.KeepAlive(destSP);
            }
            if (data.IsCopy)
            {
                WebAlvetor.IG.Atoms.Atom atom = data.PixMap.Content;
                WebAlvetor.IG.Atoms.Atom.SetChild(atom, ManifestStrings.ResolveString(-42065499), new NumberAtom(0));
                WebAlvetor.IG.Atoms.Atom.SetChild(atom, ManifestStrings.ResolveString(-42065487), new NumberAtom(0));
                data.PixMap.Decode();
            }
        }
        // The data is disposed here, which releases its buffer and clears its fields.
        data.Dispose();
        LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, "UnlockBits", start, _log.Revision++);
    }
}
