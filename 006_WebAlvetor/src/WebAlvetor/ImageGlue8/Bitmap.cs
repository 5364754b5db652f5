using System;
using System.Diagnostics;
using System.IO;
using WebAlvetor.IG.Atoms;
using DBitmap = System.Drawing.Bitmap;
using RColor = WebAlvetor.ImageGlue8.Color;

namespace WebAlvetor.ImageGlue8;

/// <summary>
/// Represents a bitmap image.
/// </summary>
/// <remarks>
/// <para>The resolution for the bitmap determines the size of the image when drawn on a page, with size equal to the number of pixels in the bitmap divided by its resolution. By default, the resolution for new bitmaps is 96 DPI</para>
/// </remarks>
public sealed class Bitmap : Image
{

    /// <summary>
    /// Initializes a new instance of the Bitmap class from the specified size.
    /// </summary>
    /// <param name="size">A <see cref="Size"/> structure to use as the size of the new Bitmap.</param>
    public Bitmap(Size size) : this(size.Width, size.Height) { }

    /// <summary>
    /// Initializes a new instance of the Bitmap class from the specified dimensions.
    /// </summary>
    /// <param name="width"> The width, in pixels, of the new Bitmap.</param>
    /// <param name="height"> The height, in pixels, of the new Bitmap.</param>
    public Bitmap(int width, int height)
    {
        // Width and height are pixel counts. Leaving both resolutions null gives the default of 96
        // DPI.
        InitBitmap(width, height, null, null);
    }

    /// <summary>
    /// Initializes a new instance of the Bitmap class with the specified dimensions and the specified format.
    /// </summary>
    /// <param name="width"> The width, in pixels, of the new <see cref="Bitmap"/>.</param>
    /// <param name="height"> The height, in pixels, of the new <see cref="Bitmap"/>.</param>
    /// <param name="format"> The <see cref="PixelFormat"/> for the new <see cref="Bitmap"/>.</param>
    public Bitmap(int width, int height, PixelFormat format)
    {
        // The canvas is first built in the default format, then moved to the requested format
        // through the PixelFormat setter.
        InitBitmap(width, height, null, null);
        PixelFormat = format;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Bitmap"/> class from the specified existing image.
    /// </summary>
    /// <param name="image"> The <see cref="Image"/> from which to create the new <see cref="Bitmap"/>.</param>
    public Bitmap(Image image) : this(image, new Size(image.Width, image.Height)) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="Bitmap"/> class from the specified image, adjusting for the specified size.
    /// </summary>
    /// <param name="image">The <see cref="Image"/> from which to create the new <see cref="Bitmap"/>.</param>
    /// <param name="width"> The width, in pixels, of the new <see cref="Bitmap"/>.</param>
    /// <param name="height"> The height, in pixels, of the new <see cref="Bitmap"/>.</param>
    public Bitmap(Image image, int width, int height) : this(image, new Size(width, height)) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="Bitmap"/> class from the specified image, adjusting for the specified size.
    /// </summary>
    /// <param name="image">The <see cref="Image"/> from which to create the new <see cref="Bitmap"/>.</param>
    /// <param name="size">The size, in pixels, of the new <see cref="Bitmap"/>.</param>
    public Bitmap(Image image, Size size)
    {
        InitBitmap(size.Width, size.Height, null, null);
        // The source image is drawn scaled into the full bounds, so a size that differs from the
        // image's own size stretches it instead of cropping it.
        using var graphics = Graphics.FromImage(this);
        graphics.DrawImage(image, (RectangleF)Bounds);
    }

    internal Bitmap(SizeF size, SizeF resolution)
    {
        InitBitmap(size.Width, size.Height, resolution.Width, resolution.Height);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Bitmap"/> class from the specified file.
    /// </summary>
    /// <param name="filename">The name of the file from which to create the new Bitmap.</param>
    public Bitmap(string filename)
    {
        var logtime = DateTime.Now;
        // A missing file is rejected before any reader is built, so the caller gets
        // FileNotFoundException and not a reader error.
        if (!File.Exists(filename)) throw new FileNotFoundException(Strings.ErrFileNotFound, filename);
        var doc = new Document2();
        try
        {
            using var hyper = new ReadOptions();
            hyper.SetIgnoreErrors(true);
            // Reading is lenient: errors are ignored and at most eight pages are read.
            hyper.SetPageLimit(8);
            using var result = new RenderContext2(96, 96);
            hyper.Read(doc, filename, result);
            // A render that yields a canvas becomes the image, and the document is disposed in the
            // finally block. Otherwise this instance takes ownership of the document, and doc is
            // nulled so the finally block leaves it alone.
            if (result.GetCanvas() != null)
            {
                InitImage(result);
            }
            else
            {
                Init(doc, result.GetDpiX(), result.GetDpiY());
                doc = null;
            }
        }
        finally
        {
            if (doc != null)
            {
                doc.Dispose();
            }
        }

        LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, Strings.TraceBitmap, logtime, _log.Revision++);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Bitmap"/> class from the specified stream.
    /// </summary>
    /// <param name="stream">The stream from which to create the new Bitmap.</param>
    public Bitmap(Stream stream)
    {
        var logtime = DateTime.Now;
        var doc = new Document2();
        try
        {
            using var hyper = new ReadOptions();
            hyper.SetIgnoreErrors(true);
            hyper.SetPageLimit(8);
            using var result = new RenderContext2(96, 96);
            // Seekable streams are rewound so a stream the caller has just written to is read from
            // its start. Non-seekable streams are read from their current position.
            if (stream.CanSeek) stream.Position = 0;
            hyper.Read(doc, stream, result);
            if (result.GetCanvas() != null)
            {
                InitImage(result);
            }
            else
            {
                // Unlike the file constructor, this path always uses 96 DPI and ignores the
                // resolution the render context reports.
                Init(doc, 96, 96);
                doc = null;
            }
        }
        finally
        {
            if (doc != null)
            {
                doc.Dispose();
            }
        }

        LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, Strings.TraceBitmap, logtime, _log.Revision++);
    }

    /// <summary>
    /// Builds a one-canvas document whose page size is in points (1/72 inch). For example, 960
    /// pixels at 96 DPI gives 960 * 72 / 96 = 720 points.
    /// </summary>
    private void InitBitmap(double width, double height, double? hres, double? vres)
    {
        var logtime = DateTime.Now;
        CheckSize(width, height);
        var doc = new Document2();
        try
        {
            var h = hres.GetValueOrDefault(96);
            var v = vres.GetValueOrDefault(96);
            doc.PageSize.SetBounds(0, 0, width * (72.0 / h), height * (72.0 / v));
            doc.CurrentPage = doc.AddPage();
            Init(doc, h, v);
            // Ownership has passed to this instance, so the catch block must not dispose the
            // document.
            doc = null;
        }
        catch
        {
            doc.Dispose();
            throw;
        }
        LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, Strings.TraceBitmap, logtime, _log.Revision++);
    }

    private void InitImage(RenderContext2 result)
    {
        Init(result.GetCanvas());
        var extension = result.GetCanvas().ImageType;
        result.SetCanvas(null);
        // The format is looked up from the canvas image type first. If that fails it falls back to
        // the render title, and finally to an in-memory BMP.
        var format = extension != null ? ImageFormat.FromExtension(Strings.ErrCreateFrame + extension) : null;
        if (format == null && result.GetTitle() != null) format = ImageFormat.FromExtension(result.GetTitle());
        RawFormat = format ?? ImageFormat.MemoryBmp;
    }

    /// <summary>
    /// Creates a new Image.Bitmap from the specified System.Drawing.Bitmap
    /// </summary>
    /// <param name="bitmap">The System.Drawing.Bitmap to convert</param>
    public static Bitmap FromSystemDrawingBitmap(DBitmap bitmap)
    {
        var logtime = DateTime.Now;
        // A null argument throws NullReferenceException, not ArgumentNullException.
        if (bitmap == null) throw new NullReferenceException(Strings.Null);
        Bitmap result = null;
        var memoryStream = new MemoryStream();
        try
        {
            // The conversion round-trips through an in-memory BMP, so only what the BMP encoder
            // keeps is carried across.
            bitmap.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Bmp);
            result = new Bitmap(memoryStream);
        }
        finally
        {
            memoryStream.Dispose();
        }

        LogWriter.Write(LogWriter.LogKind.CanvasLog, result._log.Identifier, Strings.TraceImport, logtime, result._log.Revision++);
        return result;
    }

    /// <summary>
    /// Creates a new System.Drawing.Bitmap from the specified Image.Bitmap
    /// </summary>
    /// <param name="bitmap">The Image.Bitmap to convert</param>
    public static DBitmap ToSystemDrawingBitmap(Bitmap bitmap)
    {
        var logtime = DateTime.Now;
        if (bitmap == null) throw new NullReferenceException(Strings.Null);
        // This stream is not disposed because System.Drawing.Bitmap requires its source stream to
        // stay open for the bitmap's lifetime.
        var memoryStream = new MemoryStream();
        bitmap.Save(memoryStream, ImageFormat.Bmp);
        memoryStream.Position = 0;
        var dBitmap = new DBitmap(memoryStream);
        LogWriter.Write(LogWriter.LogKind.CanvasLog, bitmap._log.Identifier, Strings.TraceExport, logtime, bitmap._log.Revision++);
        return dBitmap;
    }

    /// <summary>
    /// Copies a Bitmap.
    /// </summary>
    /// <returns>A clone of the Bitmap</returns>
    public override Image Clone()
    {
        return Clone(Bounds, PixelFormat);
    }

    /// <summary>
    /// Makes a copy of a portion of the Bitmap class and optionally transforms its pixel format.
    /// </summary>
    /// <param name="rect">The portion of the Bitmap to copy.</param>
    /// <param name="format">The pixel format to be applied to the new Bitmap.</param>
    /// <returns>A clone of the Bitmap specifies</returns>
    public Bitmap Clone(RectangleF rect, PixelFormat format)
    {
        // The copy takes its size from the rectangle and its resolution from this bitmap, so the
        // output pixel count equals the rectangle size.
        var bitmap = new Bitmap((Size)rect.Size);
        bitmap.SetResolution(Resolution);
        using (var graphics = Graphics.FromImage(bitmap))
        {
            if (rect == Bounds)
            {
                graphics.DrawImage(this, rect);
            }
            else
            {
                graphics.SetClip(bitmap.Bounds);
                // For a partial copy, the whole source is drawn shifted by minus the rectangle's
                // origin and clipped to the new bounds. For example, a rectangle at (10, 20) draws
                // the source at (-10, -20).
                graphics.DrawImage(this, (RectangleF)Bounds - rect.Location);
            }
        }

        // The format is applied after drawing, so the pixels are converted once at the end.
        bitmap.PixelFormat = new PixelFormat(format);
        return bitmap;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Document2 Doc => _doc;

    /// <summary>
    /// Resize the Bitmap while preserving its current content, which is resampled to fit.
    /// </summary>
    /// <param name="size">A Bitmap Size object that specifies Width and Height.</param>
    public void Resize(Size size)
    {
        Resize(size.Width, size.Height);
    }

    /// <summary>
    /// Resize the Bitmap while preserving its current content, which is resampled to fit.
    /// </summary>
    /// <param name="width">The new width.</param>
    /// <param name="height">The new height.</param>
    public void Resize(int width, int height)
    {
        var logtime = DateTime.Now;
        // This call comes before the resize, so a frame exists when the internal Resize reads it.
        GetFrame();
        Resize(new RectangleF(0, 0, width, height), null);
        LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, Strings.TraceResize, logtime, _log.Revision++);
    }

    /// <summary>
    /// Resize all or part of a Bitmap to match the specified rectangle.
    /// </summary>
    /// <param name="rect">The new bounds of the bitmap data.</param>
    /// <param name="matrix">The transform to apply.</param>
    internal void Resize(RectangleF rect, Matrix matrix)
    {
        var frame = RealizeFrame();
        var newBox = (Rectangle)rect;
        // When the box is unchanged and there is no transform, nothing is done. This avoids adding
        // a redundant page-size mark.
        if (frame.Bounds == newBox && matrix == null)
        {
            return;
        }

        // The old page height is recorded before the frame changes. Its difference from the new
        // height shifts existing layers so their content stays attached to the bottom edge.
        var oldLockSize = _doc.PageSize.Height;
        frame.Bounds = newBox;
        frame.PhysicalBounds = frame.Bounds;
        // The pixel box is converted to points by the factor 72 / DPI on each axis.
        frame.PhysicalBounds.Scale(72.0 / frame.HorizontalResolution, 72.0 / frame.VerticalResolution);
        _doc.PageSize.SetRect(frame.PhysicalBounds.ToXRect());
        _doc.SetInfo(_doc.CurrentPage, Strings.SetItem, _doc.PageSize.Text);
        var canvas = ToCanvas();
        canvas.TryClose();
        var lockHeight = _doc.PageSize.Height;
        if (_doc.LayerCount > 0)
        {
            if (oldLockSize != lockHeight || matrix != null)
            {
                // The transform mark is inserted after every existing layer, and the insertion
                // point is then put back at the first position.
                _doc.InsertionPosition = _doc.LayerCount + 1;
                if (matrix == null)
                {
                    matrix = new Matrix();
                    matrix._data.Translate(0, lockHeight - oldLockSize);
                }
                _doc.SetInfo(_doc.AddContentLayer(), Strings.UndoMenu, Strings.SetItem + Formatter.Format(matrix._data) + "}");
                _doc.InsertionPosition = 1;
                _doc.SetInfo(_doc.AddContentLayer(), Strings.UndoMenu, Strings.Interactive);
            }
        }
        canvas.ApplyBounds(frame.HorizontalResolution, frame.VerticalResolution);
        if (canvas.widget != null)
        {
            canvas.widget.LoadSettings();
        }
    }

    /// <summary>
    /// Sets the resolution for this Bitmap.
    /// </summary>
    /// <param name="res">Size in dots/inch to use for image data.</param>
    public void SetResolution(SizeF res)
    {
        SetResolution(res.Width, res.Height);
    }

    /// <summary>
    /// Sets the resolution for this Bitmap.
    /// </summary>
    /// <param name="hres">Horizontal DPI for image data.</param>
    /// <param name="vres">Vertical DPI for image data.</param>
    public void SetResolution(double hres, double vres)
    {
        var logtime = DateTime.Now;
        var frame = GetFrame();
        // Setting the same resolution does nothing and writes no log entry.
        if (hres == frame.HorizontalResolution && vres == frame.VerticalResolution)
        {
            return;
        }

        // The scale factor is old DPI divided by new DPI. For example, going from 96 to 192 DPI
        // gives 0.5, so the page size in points halves while the pixel count stays the same.
        var hfactor = frame.HorizontalResolution / hres;
        var vfactor = frame.VerticalResolution / vres;
        frame.HorizontalResolution = hres;
        frame.VerticalResolution = vres;
        var oldBottom = frame.PhysicalBounds.Bottom;
        frame.PhysicalBounds.Scale(hfactor, vfactor);
        _doc.PageSize.SetRect(frame.PhysicalBounds.ToXRect());
        _doc.SetInfo(_doc.CurrentPage, Strings.SetItem, _doc.PageSize.Text);
        var canvas = GetCanvas();
        if (canvas != null)
        {
            canvas.TryClose();
        }

        if (_doc.LayerCount > 0)
        {
            // Layers are scaled about the old bottom edge: translate it to 0, scale, then move it
            // to its scaled position. This keeps content aligned to the bottom of the page.
            var matrix = AffineMatrix2.Identity;
            matrix.Translate(0, -oldBottom);
            matrix.ScaleAll(hfactor, vfactor);
            matrix.Translate(0, oldBottom * vfactor);
            _doc.InsertionPosition = _doc.LayerCount + 1;
            _doc.SetInfo(_doc.AddContentLayer(), Strings.UndoMenu, Strings.SetItem + Formatter.Format(matrix) + "}");
            _doc.InsertionPosition = 1;
            _doc.SetInfo(_doc.AddContentLayer(), Strings.UndoMenu, Strings.Interactive);
        }

        if (canvas != null)
        {
            canvas.ApplyBounds(frame.HorizontalResolution, frame.VerticalResolution);
            if (canvas.widget != null)
            {
                canvas.widget.LoadSettings();
            }
        }

        LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, Strings.TraceSetResolution, logtime, _log.Revision++);
    }

    /// <summary>
    /// Creates one last undo point if any editing has been done to this Bitmap since the last undo point was created. Note that Commit can only undo editing to this Bitmap that is tracked by the ImageGlue library.
    /// </summary>
    /// <remarks>
    /// Commit makes sure that the specified width/height match the image data contained within the Bitmap. This will resample the image if necessary.
    /// </remarks>
    public override void Commit()
    {
        base.Commit();
        var pm = Rasterize();
        // A second rasterization is forced only when the cached page size no longer matches Width
        // and Height.
        if (pm.Width != Width || pm.Height != Height)
            Rasterize(true);
    }

    internal PixMap Rasterize() => Rasterize(false);

    internal PixMap Rasterize(bool force)
    {
        var result = force ? null : TryGetPageAsPixMap();
        if (result != null)
            return result;
        result = PageToPixMap();
        var canvas = ToCanvas();
        canvas.TryClose();
        canvas.CloseCurrentObject();
        var doc = canvas.document;
        // The default transformation and draw rectangle are saved and cleared so the pixmap is
        // written at page size with no transform. They are restored afterwards.
        var randomID = doc.DefaultTransformation.StringForm;
        var logicalPageType = doc.DrawRectangle.Text;
        doc.DefaultTransformation.Reset();
        doc.DrawRectangle.Text = doc.PageSize.Text;
        doc.AddXObject(result);
        // Clearing the current page makes the next access see the newly written pixmap data.
        GetFrame().Source = null;
        canvas.isOpen = false;
        doc.DefaultTransformation.StringForm = randomID;
        doc.DrawRectangle.Text = logicalPageType;
        return result;
    }

    internal PixMap TryGetPageAsPixMap()
    {
        return GetCurrentPage().RenderPage(false);
    }

    internal PageRef GetCurrentPage()
    {
        var canvas = ToCanvas();
        canvas.TryClose();
        return canvas.GetCurrentPageObject();
    }

    internal PixMap PageToPixMap()
    {
        var ximage = PageToRasterXImage();
        var canvas = ToCanvas();
        var i = canvas.document.ImportInternal(ximage, true, true, true);
        return canvas.document.IndirectObjectStore[i] as PixMap;
    }

    internal ManagedImage PageToRasterXImage()
    {
        var logtime = DateTime.Now;
        var stream = new MemoryStream();
        var encoderParams = new EncoderParameters { UseAlpha = true };
        // Rendering goes through TIFF with alpha enabled so transparency survives the raster
        // import.
        Save(stream, ImageFormat.Tiff, encoderParams);
        var ret = ManagedImage.OpenStream(stream, null);
        LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, Strings.TraceRasterToImage, logtime, _log.Revision++);
        return ret;
    }

    /// <summary>
    /// Gets the color of the specified pixel in this Bitmap.
    /// </summary>
    /// <param name="x">The x-coordinate of the pixel to retrieve.</param>
    /// <param name="y">The y-coordinate of the pixel to retrieve.</param>
    /// <returns>A Color structure that represents the color of the specified pixel.</returns>
    /// <exception cref="ArgumentOutOfRangeException">x or y is less than 0, -or- x is greater than or equal to the width of this Bitmap. -or- y is greater than or equal to the height of this Bitmap.</exception>
    /// <exception cref="Exception">An internal error occurs</exception>
    public RColor GetPixel(int x, int y)
    {
        var logtime = DateTime.Now;
        BitmapData data = null;
        try
        {
            // Each call locks, reads and unlocks the whole bitmap, so looping over pixels with
            // this method costs a full lock per pixel. Use LockBits for bulk access.
            data = LockBits(ImageLockMode.ReadOnly, Bounds, PixelFormat.ImageGlueRgb8);
            return data.GetPixel(x, y);
        }
        finally
        {
            UnlockBits(data);
            LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, Strings.TraceGetPixel, logtime, _log.Revision++);
        }
    }

    /// <summary>
    /// Sets the color of the specified pixel in this Bitmap.
    /// </summary>
    /// <param name="x">The x-coordinate of the pixel to set.</param>
    /// <param name="y">The y-coordinate of the pixel to set.</param>
    /// <param name="color">A Color structure that represents the color to assign to the specified pixel.</param>
    /// <exception cref="ArgumentOutOfRangeException">x or y is less than 0, -or- x is greater than or equal to the width of this Bitmap. -or- y is greater than or equal to the height of this Bitmap.</exception>
    /// <exception cref="Exception">An internal error occurs</exception>
    public void SetPixel(int x, int y, RColor color)
    {
        var logtime = DateTime.Now;
        // Only RGB colors are accepted, because the lock below is always RGB.
        if (color.ColorSpace != ColorSpace.RGB) throw new ArgumentOutOfRangeException(Strings.ArgBadColorSpace, Strings.CsRGB);
        BitmapData data = null;
        try
        {
            // The lock format is 8-bit RGB with an alpha channel.
            data = LockBits(ImageLockMode.ReadWrite, Bounds, new PixelFormat(ColorSpace.RGB, 8, ColorChannel.Alpha, false));
            data.SetPixel(x, y, color);
        }
        finally
        {
            // UnlockBits throws on null, so a failure inside LockBits surfaces from this finally
            // block as an unlock error.
            UnlockBits(data);
            LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, Strings.TraceSetPixel, logtime, _log.Revision++);
        }
    }

    /// <summary>
    /// Makes the changed pixels on an RGB image transparent (those of the specified color)
    /// </summary>
    /// <param name="color">The color to make transparent on the Bitmap</param>
    public void MakeTransparent(RColor color)
    {
        // An alpha channel is added first so that the callback's A = 0 has a channel to write to.
        PixelFormat = new PixelFormat(PixelFormat, ColorChannel.Alpha, false);
        Effects.AdjustColors(this, color, (c, b) =>
        {
            // Only exact RGB matches are changed; alpha does not take part in the comparison.
            if (c.R == b.R && c.G == b.G && c.B == b.B)
                c.A = 0;
            return c;
        });
    }

    private protected override void SetPixelFormat(PixelFormat format)
    {
        var logtime = DateTime.Now;
        if (format == null) throw new NullReferenceException(Strings.Null);
        // Palette formats are rejected.
        if (format.Palette != null) throw new Exception(Strings.ErrUnsupported);
        var frame = GetFrame();

        // For an equivalent format, only the stored descriptor is replaced and the pixels are not
        // touched.
        if (frame.PixelFormat.IsEquivalentTo(format))
        {
            frame.PixelFormat = format;
            return;
        }

        var pixmap = Rasterize();
        pixmap.Apply();

        if (format.ColorSpace != ColorSpaceResolver.ResolveColorSpace(pixmap))
        {
            pixmap.Convert(new ColorSpaceConverter(_doc.IndirectObjectStore, (ColorSpaceKind)format.ColorSpace));
        }

        if (format.BitsPerComponent != pixmap.BitsPerComponent)
        {
            pixmap.ConvertBitsPerComponent(format.BitsPerComponent);
        }

        frame.PixelFormat = format;
        LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, Strings.TracePixelFormat, logtime, _log.Revision++);
    }

    /// <summary>
    /// Locks a Image into system memory.
    /// </summary>
    /// <param name="flags">ReadWrite to give write access to the contents of the bits property of the BitmapData.</param>
    /// <param name="rect">A Rectangle structure that specifies the portion of the Image object to lock.</param>
    /// <param name="format">The PixelFormat for the data locked.</param>
    /// <returns>A BitmapData structure that explains details of the locked memory. Use the Scan0 property to retrieve a pointer to the pixel data in memory.</returns>
    public BitmapData LockBits(ImageLockMode flags, Rectangle rect, PixelFormat format)
    {
        var logtime = DateTime.Now;
        if (format == null) throw new NullReferenceException(Strings.Null);
        // Only the far edges are checked here. Negative origins are caught later by Crop.
        if (rect.Right > Width || rect.Bottom > Height) throw new ArgumentOutOfRangeException(Strings.Region, rect, Strings.ErrBounds);
        // A format different from the current one locks a separate copy of the pixmap. The same
        // format locks the live pixmap directly.
        var reformat = !format.IsEquivalentTo(PixelFormat);
        var isSource = flags != ImageLockMode.ReadOnly;
        var pixmap = reformat ? PageToPixMap() : Rasterize();
        if (!pixmap.Decompress()) throw new Exception(Strings.ErrOutOfMemory);
        pixmap.Apply();

        if (format.ColorSpace != ColorSpaceResolver.ResolveColorSpace(pixmap))
        {
            pixmap.Convert(new ColorSpaceConverter(_doc.IndirectObjectStore, (ColorSpaceKind)format.ColorSpace));
        }

        if (format.BitsPerComponent != pixmap.BitsPerComponent)
        {
            pixmap.ConvertBitsPerComponent(format.BitsPerComponent);
        }

        var oldOrder = Array.ConvertAll(new PixelFormat(ColorSpaceResolver.ResolveColorSpace(pixmap), pixmap.BitsPerComponent).Channels, c => (int)c);
        var newOrder = Array.ConvertAll(format.Channels, c => (int)c);
        // Channel order is remapped through the decode array from the pixmap's natural order to
        // the requested order. UnlockBits applies the reverse mapping.
        pixmap.SetDecodeArray(oldOrder, newOrder);
        // IsCopy and IsWriteable decide in UnlockBits whether the data is written back and whether
        // the copy is discarded.
        BitmapData data = new(pixmap, format) { IsCopy = reformat, IsWriteable = isSource };
        // Crop must come after construction, because the constructor checks the buffer size
        // against the full, uncropped pixmap.
        data.Crop(rect);
        LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, Strings.TraceLockBits, logtime, _log.Revision++);
        return data;
    }

    /// <summary>
    /// Unlocks this Image from system memory.
    /// </summary>
    /// <param name="data">A BitmapData structure that was previously used in a call to LockBits.</param>
    public void UnlockBits(BitmapData data)
    {
        var logxtime = DateTime.Now;
        if (data == null) throw new NullReferenceException(Strings.ArgNeedsLocking);
        if (data.PixMap != null)
        {
            // Write-back is skipped only for read-only copies. A direct lock is always re-mapped
            // to its native order, even when it was read-only.
            if (!data.IsCopy || data.IsWriteable)
            {
                var pixmapA = data.PixMap;
                var pixmapB = data.IsCopy ? Rasterize() : pixmapA;
                if (pixmapA != pixmapB && !pixmapB.Decompress())
                {
                    throw new Exception(Strings.ErrOutOfMemory);
                }

                var oldOrder = new PixelFormat(ColorSpaceResolver.ResolveColorSpace(data.PixMap), data.PixMap.BitsPerComponent);
                var oldChannels = Array.ConvertAll(data.PixelFormat.Channels, c => (int)c);
                var newChannels = Array.ConvertAll(oldOrder.Channels, c => (int)c);
                pixmapA.SetDecodeArray(oldChannels, newChannels);
                if (data.PixelFormat.ColorSpace != PixelFormat.ColorSpace)
                {
                    pixmapA.Convert(new ColorSpaceConverter(_doc.IndirectObjectStore, (ColorSpaceKind)PixelFormat.ColorSpace));
                }

                if (data.PixelFormat.BitsPerComponent != PixelFormat.BitsPerComponent)
                {
                    pixmapA.ConvertBitsPerComponent(PixelFormat.BitsPerComponent);
                }

                if (pixmapA != pixmapB)
                {
                    var oldColorSpace = ColorSpaceResolver.ResolveColorSpace(pixmapB);
                    var pb = new BitmapData(pixmapB, new PixelFormat(oldColorSpace, pixmapB.BitsPerComponent));
                    // The copy must still match the size of the current raster. If the bitmap
                    // changed size while it was locked, the unlock fails here.
                    if (data.OriginalSize.Width != pb.Width || data.OriginalSize.Height != pb.Height)
                    {
                        throw new Exception(Strings.ErrOutOfMemory);
                    }

                    BitmapData.CopyData(data, pb);
                    // The soft mask moves to the live pixmap and is cleared on the copy, so the
                    // copy no longer refers to it.
                    if (pixmapA.SoftMask != null)
                    {
                        pixmapB.SoftMask = pixmapA.SoftMask;
                        pixmapA.SoftMask = null;
                    }
                }

                GC.KeepAlive(pixmapA);
                GC.KeepAlive(pixmapB);
            }

            // For a copy, the ID children are reset to 0 and the pixmap is decoded.
            if (data.IsCopy)
            {
                var content = data.PixMap.Content;
                Atom.SetChild(content, Strings.IDBitmap, new NumberAtom(0));
                Atom.SetChild(content, Strings.IDImage, new NumberAtom(0));
                data.PixMap.Decode();
            }
        }

        data.Dispose();
        LogWriter.Write(LogWriter.LogKind.CanvasLog, _log.Identifier, Strings.TraceUnlockBits, logxtime, _log.Revision++);
    }
}
