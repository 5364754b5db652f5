/*
 * Wraps a native image handle that can be loaded from a file, byte array, stream, bitmap or URL,
 * and lets the image be inspected, rasterized, edited and drawn onto a canvas. File, data, stream
 * and text loads all go through LoadImage. LoadImage asks GetLoadModules for an ordered list of
 * read modules and tries each one through CreateImageWithModule until one returns a handle,
 * collecting failure messages as it goes. A bitmap skips this and goes straight to
 * ImageHandle.FromBitmap. After a successful load, SetPostImageLoadProperties works out the SWF
 * scale, bounding box and page rotation, and LoadMetadata fills Exif, IPTC and Photoshop data when
 * they were requested. Pixel operations first rasterize vector content by swapping in a handle
 * taken from ToRaster, while Draw maps the bounding box, selection and canvas size into the canvas
 * document.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Drawing;
using WebAlvetor.ImageGlue.Internal;

namespace WebAlvetor.ImageGlue7 {

/// <summary>
/// An image that can be rendered onto a canvas.
/// </summary>
[Category("Component"), Description("An image to be drawn onto a canvas.")]
public sealed class XImage : IDisposable {

    /// <summary>
    /// Native image handle owned by this instance. It is replaced on each load or rasterize and
    /// released in Dispose(true). It is null until a load succeeds, which is why most properties
    /// return 0, false or null in that state.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ImageHandle mImage;
    /// <summary>
    /// Read module that produced the current handle, cast from the read context's module. It
    /// selects the QuickTime timing path, the SWF resolution rules and the PDF box handling.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private XImageLoadOptions.ModuleType mFormat;
    /// <summary>
    /// Image extent in pixels. SetDefaultBoundingBox recomputes it after loads, frame and time
    /// changes and auto-rotate changes.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private XRect mBoundingBox;
    /// <summary>
    /// Collects the failure messages from every module tried during one load, joined by commas. It
    /// is cleared once a module succeeds and is used in the error thrown when none does.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string mLoadException;
    /// <summary>
    /// Metadata objects filled by LoadMetadata only when the load options asked for them; each load
    /// resets them.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private IPTCData mIPTC;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ExifData mExif;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private PhotoshopData mIrbData;
    /// <summary>
    /// Groups this instance's timing entries in the operation log.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Guid mID;
    /// <summary>
    /// Explicit override for OriginalPdfSize; while it is null the getter falls back to the PDF
    /// media box.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private XPoint mOriginalPdfSize;
    /// <summary>
    /// Path of the loaded file, kept only when the load argument named an existing file; the
    /// MaxSize error in Draw shows it.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string mFileName;
    /// <summary>
    /// Read context shared with the native loader. It carries the chosen module, frame, probe
    /// flags, file extension and text styling, and it is disposed together with this instance.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private RenderContext mReadOptions = new RenderContext();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string mType = string.Empty;
    /// <summary>
    /// Sequence number for log entries, incremented after each logged operation. Nested operations
    /// each take their own number: for a fresh image, Load inside FromFile logs 1 and FromFile logs
    /// 2.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int mOperationCounter = 1;

    /// <summary>
    /// XImage default constructor.
    /// </summary>
    [Category("Operation"), Description("XImage default constructor.")]
    public XImage() {
        // Each instance gets a fresh Guid; the handle stays null until one of the Load overloads
        // runs.
        mID = Guid.NewGuid();
    }

    /// <summary>
    /// Wraps an existing handle without running the post-load steps, so Format and BoundingBox keep
    /// their defaults until, for example, SetPostImageLoadProperties(RenderContext) is called.
    /// </summary>
    internal XImage(ImageHandle inImage) {
        if (inImage == null)
            throw IGException.Create("Image is null.");

        mImage = inImage;

    }

    /// <summary>
    /// XImage destructor.
    /// </summary>
    [Category("Operation"), Description("XImage destructor.")]
    ~XImage() {
        // The finalizer passes false, so the handle and read context are left alone; only
        // Dispose() releases them.
        Dispose(false);
    }

    /// <summary>
    /// Create an image from file.
    /// </summary>
    [Category("Operation"), Description("Create an image from file.")]
    public static XImage FromFile(string inFile) {
        // The start time is taken before Load so that the FromFile entry covers the whole load,
        // including Load's own logged entry.
        var start = DateTime.Now;

        var rval = new XImage();
        // Default options list no modules, so GetLoadModules picks them from the codec table by
        // extension.
        rval.Load(inFile, new XImageLoadOptions());

        Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, rval.mID, "FromFile", start, rval.mOperationCounter++);

        return rval;
    }

    /// <summary>
    /// Create an image from file.
    /// </summary>
    [Category("Operation"), Description("Create an image from file.")]
    public static XImage FromFile(string inFile, XImageLoadOptions inOptions) {
        var start = DateTime.Now;

        var rval = new XImage();
        rval.Load(inFile, inOptions);

        Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, rval.mID, "FromFile", start, rval.mOperationCounter++);

        return rval;
    }

    /// <summary>
    /// Create an image from a text file.
    /// </summary>
    [Category("Operation"), Description("Create an image from a text file.")]
    public static XImage FromTextFile(string inFile, DrawOptions inOptions) {
        var start = DateTime.Now;

        // Only a null path is rejected here; a path that does not exist is reported by LoadImage
        // once every module has failed.
        if (inFile == null)
            throw IGException.Create("File is null.");

        var image = new XImage();
        var loadOptions = new XImageLoadOptions();
        // Forcing the Text module bypasses the codec table. The file is then rendered as text
        // using the styling from inOptions, or Courier New at size 10 when inOptions is null.
        loadOptions.Modules.Add(XImageLoadOptions.ModuleType.Text);
        // Calls the four-argument LoadImage directly so the draw options reach SetTextProperties.
        image.LoadImage(inFile, null, loadOptions, inOptions);

        Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, image.mID, "FromTextFile", start, image.mOperationCounter++);

        return image;
    }

    /// <summary>
    /// Create an image from stream.
    /// </summary>
    [Category("Operation"), Description("Create an image from stream.")]
    public static XImage FromStream(string inType, Stream inStream) {
        var start = DateTime.Now;

        var rval = new XImage();
        // inType acts as the file name or extension for module lookup, so "x.png" and "png" both
        // select the .png table entry.
        rval.Load(inStream, inType, new XImageLoadOptions());
        Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, rval.mID, "FromStream", start, rval.mOperationCounter++);

        return rval;
    }

    /// <summary>
    /// Create an image from stream.
    /// </summary>
    [Category("Operation"), Description("Create an image from stream.")]
    public static XImage FromStream(string inType, Stream inStream, XImageLoadOptions inOptions) {
        var start = DateTime.Now;

        var rval = new XImage();
        rval.Load(inStream, inType, inOptions);
        Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, rval.mID, "FromStream", start, rval.mOperationCounter++);

        return rval;
    }

    /// <summary>
    /// Create an image from a text stream.
    /// </summary>
    [Category("Operation"), Description("Create an image from a text stream.")]
    public static XImage FromTextStream(Stream inStream, DrawOptions inOptions) {
        var start = DateTime.Now;

        if (inStream == null)
            throw IGException.Create("Stream is null.");

        // 
        // Get the stream length
        //
        var length = inStream.Length - inStream.Position;
        // Length minus Position counts the unread bytes, so a stream already at its end gives 0
        // and is rejected. Reading Length requires a seekable stream.
        if (length <= 0)
            throw IGException.Create(string.Format("The stream does not contain any data (length {0}, offset {1}).", inStream.Length, inStream.Position));

        // 
        // Create a buffer and read the stream into it
        //
        byte[] buffer = new byte[length];
        // Reads from the current position into a buffer sized to the remaining bytes; because
        // throwOnEndOfStream is false, a short read does not throw.
        inStream.ReadAtLeast(buffer, buffer.Length, false);

        // 
        // Create and load the image
        //
        var image = new XImage();
        var loadOptions = new XImageLoadOptions();
        loadOptions.Modules.Add(XImageLoadOptions.ModuleType.Text);
        // The placeholder name "x.txt" only supplies a .txt extension to SetFileExtension; no file
        // by that name is opened.
        image.LoadImage("x.txt", buffer, loadOptions, inOptions);
        Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, image.mID, "FromTextStream", start, image.mOperationCounter++);

        return image;
    }


    /// <summary>
    /// Create an image from binary data.
    /// </summary>
    [Category("Operation"), Description("Create an image from binary data.")]
    public static XImage FromData(string inType, byte[] inData) {

        var start = DateTime.Now;

        var rval = new XImage();
        // Load rejects a null array before any module lookup.
        rval.Load(inData, inType, new XImageLoadOptions());
        Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, rval.mID, "FromData", start, rval.mOperationCounter++);

        return rval;
    }

    /// <summary>
    /// Create an image from binary data.
    /// </summary>
    [Category("Operation"), Description("Create an image from binary data.")]
    public static XImage FromData(string inType, byte[] inData, XImageLoadOptions inOptions) {

        var start = DateTime.Now;

        var rval = new XImage();
        rval.Load(inData, inType, inOptions);
        Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, rval.mID, "FromData", start, rval.mOperationCounter++);

        return rval;
    }

    /// <summary>
    /// Create an image from binary text data.
    /// </summary>
    [Category("Operation"), Description("Create an image from binary text data.")]
    public static XImage FromTextData(byte[] inData, DrawOptions inOptions) {

        var start = DateTime.Now;

        if (inData == null)
            throw IGException.Create("Byte array is null.");

        var image = new XImage();

        var loadOptions = new XImageLoadOptions();
        loadOptions.Modules.Add(XImageLoadOptions.ModuleType.Text);

        image.LoadImage("x.txt", inData, loadOptions, inOptions);
        Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, image.mID, "FromTextData", start, image.mOperationCounter++);

        return image;
    }

    /// <summary>
    /// Create an image from a System.Drawing bitmap.
    /// </summary>
    [Category("Operation"), Description("Create an image from a System.Drawing bitmap.")]
    public static XImage FromBitmap(Bitmap inBitmap) {

        var start = DateTime.Now;

        if (inBitmap == null)
            throw IGException.Create("Bitmap is null.");

        // A bitmap with zero width or height is rejected before conversion.
        if (inBitmap.Width == 0 || inBitmap.Height == 0)
            throw IGException.Create("Bitmap size is 0x0 pixels.");

        var image = new XImage();
        // Load(Bitmap) skips module selection, so Format keeps its default and no metadata is
        // read.
        image.Load(inBitmap);
        Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, image.mID, "FromBitmap", start, image.mOperationCounter++);

        return image;
    }

    /// <summary>
    /// Create an image from a URL.
    /// </summary>
    [Category("Operation"), Description("Create an image from a URL.")]
    public static XImage FromUrl(string inUrl) {

        var start = DateTime.Now;

        if (inUrl == null)
            throw IGException.Create("The URL is null.");

        // The load options are built with QuickTimeMovie as their module argument, and the URL
        // then goes through the path-based Load.
        var loadOptions = new XImageLoadOptions(XImageLoadOptions.ModuleType.QuickTimeMovie);

        var image = new XImage();
        image.Load(inUrl, loadOptions);
        Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, image.mID, "FromUrl", start, image.mOperationCounter++);

        return image;
    }

    /// <summary>
    /// Return a list of valid image modules.
    /// </summary>
    [Category("Operation"), Description("Return a list of valid image modules.")]
    public static IEnumerable<XImageLoadOptions.ModuleType> ValidLoadModules(string inPath) {
        // License checking is on, while the UNC error and Default expansion are off. The result
        // can therefore still contain Default, and it drops Pro-only modules when no Pro license
        // is present, as well as disabled codecs.
        return GetLoadModules(inPath, null, new XImageLoadOptions(), true, false, false);
    }

    /// <summary>
    /// Return a list of valid image modules.
    /// </summary>
    [Category("Operation"), Description("Return a list of valid image modules.")]
    public static IEnumerable<XImageLoadOptions.ModuleType> ValidLoadModules(string inPath, XImageLoadOptions inOptions) {
        return GetLoadModules(inPath, null, inOptions, true, false, false);
    }

    /// <summary>
    /// Return a list of valid image modules.
    /// </summary>
    [Category("Operation"), Description("Return a list of valid image modules.")]
    public static IEnumerable<XImageLoadOptions.ModuleType> ValidLoadModules(byte[] inData, string inType) {
        // The type string goes to GetLoadModules first and the data second. With data present, the
        // helper can sniff JPEG, PSD or JPEG 2000 headers when metadata reading is requested.
        return GetLoadModules(inType, inData, new XImageLoadOptions(), true, false, false);
    }

    /// <summary>
    /// Return a list of valid image modules.
    /// </summary>
    [Category("Operation"), Description("Return a list of valid image modules.")]
    public static IEnumerable<XImageLoadOptions.ModuleType> ValidLoadModules(byte[] inData, string inType, XImageLoadOptions inOptions) {
        return GetLoadModules(inType, inData, inOptions, true, false, false);
    }



    /// <summary>
    /// Load an image.
    /// </summary>
    [Category("Operation"), Description("Load an image.")]
    public void Load(string inPath, XImageLoadOptions inOptions) {

        var start = DateTime.Now;

        // Only null is rejected. An empty path still reaches LoadImage, finds no module that can
        // open it, and produces an error naming the input as <byte array>.
        if (inPath == null)
            throw IGException.Create("File is null.");

        LoadImage(inPath, null, inOptions);
        Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, mID, "Load", start, mOperationCounter++);
    }

    /// <summary>
    /// Load an image.
    /// </summary>
    [Category("Operation"), Description("Load an image.")]
    public void Load(byte[] inData, string inType, XImageLoadOptions inOptions) {

        var start = DateTime.Now;

        // Only null is rejected here; an empty array still goes through module detection.
        if (inData == null)
            throw IGException.Create("Byte array is null.");

        LoadImage(inType, inData, inOptions);
        Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, mID, "Load", start, mOperationCounter++);
    }

    /// <summary>
    /// Load an image.
    /// </summary>
    [Category("Operation"), Description("Load an image.")]
    public void Load(Stream inStream, string inType, XImageLoadOptions inOptions) {

        var start = DateTime.Now;

        if (inStream == null)
            throw IGException.Create("Stream is null.");

        var length = inStream.Length - inStream.Position;
        if (length <= 0)
            throw IGException.Create(string.Format("The stream does not contain any data (length {0}, offset {1}).", inStream.Length, inStream.Position));

        // Copying the rest of the stream lets stream input share the byte-array load path. The
        // stream is left positioned after the bytes read and is not closed.
        byte[] buffer = new byte[length];
        inStream.ReadAtLeast(buffer, buffer.Length, false);

        LoadImage(inType, buffer, inOptions);
        Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, mID, "Load", start, mOperationCounter++);
    }

    /// <summary>
    /// Load an image.
    /// </summary>
    [Category("Operation"), Description("Load an image.")]
    public void Load(Bitmap inBitmap) {

        var start = DateTime.Now;

        if (inBitmap == null)
            throw IGException.Create("Bitmap is null.");

        // The bitmap is converted straight into a handle without consulting any read module.
        mImage = ImageHandle.FromBitmap(inBitmap);
        // Works out the bounding box and page rotation for the new handle.
        SetPostImageLoadProperties();

        Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, mID, "Load", start, mOperationCounter++);
    }

    /// <summary>
    /// Dispose of the XImage object.
    /// </summary>
    [Category("Operation"), Description("Dispose of the XImage object.")]
    public void Dispose() {
        // Releases the handle and read context, then suppresses finalization because nothing is
        // left for the finalizer to do.
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Dispose of the XImage object.
    /// </summary>
    [Category("Operation"), Description("Dispose of the XImage object.")]
    private void Dispose(bool disposing) {
        // The handle and read context are managed objects, so they are touched only on the
        // explicit Dispose path. Setting them to null makes a second Dispose do nothing.
        if (disposing) {
            if (mImage != null) {
                mImage.Dispose();
                mImage = null;
            }
            if (mReadOptions != null) {
                mReadOptions.Dispose();
                mReadOptions = null;
            }
        }
        // GC.KeepAlive keeps this instance reachable until the method has finished.
        GC.KeepAlive(this);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal string FileExtension {
        // Forwards to the read context, so the extension set by SetFileExtension is the one the
        // native loader sees.
        get { return mReadOptions.FileExtension; }
        set { mReadOptions.FileExtension = value; }
    }

    /// <summary>
    /// The IPTC data.
    /// </summary>
    [Category("Settings"), Description("The IPTC data.")]
    public IPTCData IPTC {
        get { return mIPTC; }
    }

    /// <summary>
    /// The Exif data.
    /// </summary>
    [Category("Settings"), Description("The Exif data.")]
    public ExifData Exif {
        get { return mExif; }
    }

    /// <summary>
    /// The Photoshop Image Resource Block (IRB) metadata.
    /// </summary>
    [Category("Settings"), Description("The Photoshop Image Resource Block (IRB) metadata.")] public PhotoshopData Photoshop {
        get { return mIrbData; }
    }

    /// <summary>
    /// The natural depth of the image, in bits per pixel.
    /// </summary>
    [Category("Settings"), Description("The natural depth of the image, in bits per pixel.")]
    public int Depth {
        // This and the following properties report neutral values when no image is loaded: 0,
        // false, null or ColorSpaceType.None.
        get { return mImage == null ? 0 : mImage.GetDepth(); }
    }

    /// <summary>
    /// The width of the current image frame, in pixels.
    /// </summary>
    [Category("Settings"), Description("The width of the current image frame, in pixels.")]
    public int Width {
        get { return mImage == null ? 0 : mImage.Width; }
    }

    /// <summary>
    /// The height of the current image frame, in pixels.
    /// </summary>
    [Category("Settings"), Description("The height of the current image frame, in pixels.")]
    public int Height {
        get { return mImage == null ? 0 : mImage.Height; }
    }

    /// <summary>
    /// The natural image rotation angle, in degrees.
    /// </summary>
    [Category("Settings"), Description("The natural image rotation angle, in degrees.")]
    public int Rotation {
        get { return mImage == null ? 0 : mImage.GetRotation(); }
    }

    /// <summary>
    /// The movie duration in seconds.
    /// </summary>
    [Category("Settings"), Description("The movie duration in seconds.")]
    public int Duration {
        get {
            if (mImage != null) {
                // A duration of zero or less from the handle is reported as 0.
                var v = (int)mImage.GetDuration();
                return v <= 0 ? 0 : v;
            }
            return 0;
        }
    }

    /// <summary>
    /// The elapsed time in seconds.
    /// </summary>
    [Category("Settings"), Description("The elapsed time in seconds.")]
    public double Time {
        get {
            if (mImage != null) {
                // QuickTime movies keep their own clock in the handle. Other multi-frame images
                // derive time from the 1-based frame index and the frame rate.
                if (mFormat == XImageLoadOptions.ModuleType.QuickTimeMovie) {
                    return mImage.GetTime();
                }

                if (mImage.FrameRate == 0 || mImage.FrameIndex < 1)
                    return 0;

                // Frame 1 is time 0; with FrameRate 10, FrameIndex 21 gives (21 - 1) / 10 = 2
                // seconds. A zero frame rate or an index below 1 yields 0.
                return (mImage.FrameIndex - 1) / mImage.FrameRate;
            }
            return 0;
        }
        set {
            if (mImage != null) {
                if (mFormat == XImageLoadOptions.ModuleType.QuickTimeMovie) {
                    mImage.SetTime(value);
                }
                else {
                    // This is the inverse of the getter: 2 seconds at FrameRate 10 becomes 20, and
                    // adding 1 gives frame 21. The Frame setter also refreshes the bounding box
                    // and page rotation.
                    Frame = StringHelper.RoundLong(value * mImage.FrameRate) + 1;
                }
                SetDefaultBoundingBox();
            }
        }
    }

    /// <summary>
    /// Whether this image has an embedded ICC color profile.
    /// </summary>
    [Category("Settings"), Description("Whether this image has an embedded ICC color profile.")]
    public bool HasColorProfile {
        get { return mImage == null ? false : mImage.HasColorProfile(); }
    }

    /// <summary>
    /// The embedded ICC color profile.
    /// </summary>
    [Category("Settings"), Description("The embedded ICC color profile.")]
    public byte[] ColorProfile {
        get { return mImage == null ? null : mImage.GetColorProfile(); }
    }

    /// <summary>
    /// The image color space.
    /// </summary>
    [Category("Settings"), Description("The image color space.")]
    public ColorSpaceType ColorSpace {
        // Converts by enum name, so the handle's color space must have a ColorSpaceType member
        // with the same name, matched without regard to case.
        get { return mImage == null ? ColorSpaceType.None : ConvertColorSpace(mImage.GetColorSpace()); }
    }

    /// <summary>
    /// The number of frames in the image.
    /// </summary>
    [Category("Settings"), Description("The number of frames in the image.")]
    public int FrameCount {
        get { return mImage == null ? 0 : mImage.FrameCount; }
    }

    /// <summary>
    /// The current image frame.
    /// </summary>
    [Category("Settings"), Description("The current image frame.")]
    public long Frame {
        get { return mReadOptions.Frame; }
        set {
            // The frame is stored in the read context and passed to the handle as an int. The
            // bounding box and PDF page rotation are then recomputed so they follow the newly
            // selected frame.
            mReadOptions.Frame = value;
            mImage.FrameIndex = (int)mReadOptions.Frame;
            SetDefaultBoundingBox();
            SetImageAutoRotation();
        }
    }

    /// <summary>
    /// The image horizontal resolution in dpi.
    /// </summary>
    [Category("Settings"), Description("The image horizontal resolution in dpi.")]
    public double HRes {
        // Falls back to DefaultRes when there is no handle, when the handle has no resolution, or
        // when the image is SWF vector content, whose size AdjustFlashSize handles instead.
        get { return mImage != null && mImage.HasResolution && mFormat != XImageLoadOptions.ModuleType.SwfVector ? mImage.HRes : DefaultRes(); }
    }

    /// <summary>
    /// The image vertical resolution in dpi.
    /// </summary>
    [Category("Settings"), Description("The image vertical resolution in dpi.")]
    public double VRes {
        get { return mImage != null && mImage.HasResolution && mFormat != XImageLoadOptions.ModuleType.SwfVector ? mImage.VRes : DefaultRes(); }
    }

    /// <summary>
    /// The image bounding box.
    /// </summary>
    [Category("Settings"), Description("The image bounding box.")]
    public XRect BoundingBox {
        // Returns the field itself rather than a copy; it is null until a bounding box has been
        // computed.
        get { return mBoundingBox; }
    }

    /// <summary>
    /// The image load module.
    /// </summary>
    [Category("Settings"), Description("The image load module.")]
    public XImageLoadOptions.ModuleType Format {
        get { return mFormat; }
    }

    /// <summary>
    /// The type of image.
    /// </summary>
    [Category("Settings"), Description("The type of image.")]
    public string Type {
        // Type name reported by the handle of the module that loaded the image; it stays empty
        // until a module succeeds.
        get { return mType; }
    }

    /// <summary>
    /// The PDF page box to use when importing PDF documents.
    /// </summary>
    [Category("Settings"), Description("The PDF box to use when importing PDF documents.")]
    public enum PdfBoxType {
        Cropbox,
        Artbox,
        Bleedbox,
        Trimbox,
        Mediabox
    }

    public void ReleaseCachedMemory() {
    }

    /// <summary>
    /// Return a PDF page box.
    /// </summary>
    [Category("Operation"), Description("Return a PDF page box.")]
    public XRect GetPDFBox(PdfBoxType inBox) {

        // Boxes exist only for PDF content with a loaded document; anything else returns null.
        if (mReadOptions.Module == ReadModule.Pdf && mImage.Document != null) {

            var pdf = mImage.Document;
            // The page's art, bleed and trim boxes fall back to the document crop box when the
            // page does not define them. The crop and media boxes always come from the document.
            var pi = pdf.Objects[pdf.PageId] as Page;

            PageGeometry box = null;

            switch (inBox) {

                case PdfBoxType.Artbox:
                    box = pi.ArtBox != null ? pi.ArtBox : pdf.CropBox;
                    break;

                case PdfBoxType.Bleedbox:
                    box = pi.BleedBox != null ? pi.BleedBox : pdf.CropBox;
                    break;

                case PdfBoxType.Cropbox:
                    box = pdf.CropBox;
                    break;

                case PdfBoxType.Mediabox:
                    box = pdf.MediaBox;
                    break;

                case PdfBoxType.Trimbox:
                    box = pi.TrimBox != null ? pi.TrimBox : pdf.CropBox;
                    break;
            }

            // PDF boxes use a bottom-up y axis, so top and bottom are flipped against the media
            // box height. With a media box 792 high, a box from 36 to 756 becomes top 36 and
            // bottom 756. Invariant formatting keeps the comma-separated text that XRect parses
            // free of culture decimal commas.
            if (box != null)
                return new XRect(
                    string.Format(NumberFormatInfo.InvariantInfo,
                        "{0},{1},{2},{3}",
                        box.Left,                                  // left
                        pdf.MediaBox.Height - box.Top,             // top
                        box.Right,                                 // right
                        pdf.MediaBox.Height - box.Bottom           // bottom
                    )
                );
        }

        return null;
    }

    /// <summary>
    /// The type of image.
    /// </summary>
    [Category("Settings"), Description("The type of image.")]
    public bool IsRaster {
        get { return mImage == null ? false : mImage.IsRaster(); }
    }

    /// <summary>
    /// Convert the image to raster.
    /// </summary>
    [Category("Operation"), Description("Convert the image to raster.")]
    public void Rasterize(XExport inExport) {

        var start = DateTime.Now;

        // Vector content is replaced by a raster copy. An image that is already raster is left
        // unchanged, but the operation is still logged.
        if (!IsRaster) {
            using (var image = ToRaster(inExport)) {
                if (image.mImage != null) {
                    mImage.Dispose();
                    // The handle is moved out of the temporary image and that image's field is set
                    // to null, so the using block's Dispose does not free the handle this instance
                    // now owns.
                    mImage = image.mImage;
                    image.mImage = null;
                }
            }
            // The bounding box and page rotation are recomputed for the new raster handle; Format
            // stays as the original module set it.
            SetPostImageLoadProperties();
        }

        Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, mID, "Rasterize", start, mOperationCounter++);
    }

    /// <summary>
    /// Convert the image to raster.
    /// </summary>
    [Category("Operation"), Description("Convert the image to raster.")]
    public void Rasterize() {
        // -1 means no explicit resolution, so ToRaster keeps the document's current rendering DPI.
        Rasterize(-1);
    }


    /// <summary>
    /// Convert the image to raster.
    /// </summary>
    [Category("Operation"), Description("Convert the image to raster.")]
    public void Rasterize(double dotsPerInch) {

        var start = DateTime.Now;

        if (!IsRaster) {
            using (var image = ToRaster(dotsPerInch)) {
                if (image.mImage != null) {
                    mImage.Dispose();
                    mImage = image.mImage;
                    image.mImage = null;
                }
            }
            SetPostImageLoadProperties();
        }

        Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, mID, "Rasterize", start, mOperationCounter++);
    }

    /// <summary>
    /// Return a raster copy of this image.
    /// </summary>
    [Category("Operation"), Description("Return a raster copy of this image.")]
    public XImage ToRaster(XExport inExport) {

        var start = DateTime.Now;

        if (inExport == null)
            throw IGException.Create("XExport is null.");

        // The image is drawn with default options onto a new canvas and exported as PNG using the
        // caller's export settings. The PNG is then reloaded with the Gdi module into a new,
        // independent XImage.
        var canvas = new Canvas();
        canvas.DrawImage(this, new DrawOptions());
        var loadOptions = new XImageLoadOptions(XImageLoadOptions.ModuleType.Gdi);
        var image = FromData("x.png", inExport.GetAs(canvas, "x.png"), loadOptions);

        Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, mID, "ToRaster", start, mOperationCounter++);

        return image;
    }

    /// <summary>
    /// Return a raster copy of this image.
    /// </summary>
    [Category("Operation"), Description("Return a raster copy of this image.")]
    public XImage ToRaster() {
        return ToRaster(-1);
    }

    /// <summary>
    /// Return a raster copy of this image.
    /// </summary>
    [Category("Operation"), Description("Return a raster copy of this image.")]
    public XImage ToRaster(double dotsPerInch) {

        var start = DateTime.Now;

        byte[] imageBytes = null;

        // Images backed by a document are rendered as TIFF by the document's renderer, optionally
        // at a new DPI. All other images are drawn on a temporary canvas and exported as
        // uncompressed TIFF with alpha.
        if (mImage != null && mImage.Document != null) {

            if (dotsPerInch > 0)
                mImage.Document.Rendering.DotsPerInch = dotsPerInch;

            imageBytes = mImage.Document.Rendering.GetData("x.tiff");

        } else {
            using (var canvas = new Canvas()) {
                canvas.DrawImage(this, new DrawOptions());

                // No compression and UseAlpha keep the pixel values and transparency intact
                // through the TIFF round trip.
                var exportOptions = new XExport {
                    Compression = "none",
                    UseAlpha = true
                };

                imageBytes = exportOptions.GetAs(canvas, "x.tiff");
            }
        }
        var loadOptions = new XImageLoadOptions(XImageLoadOptions.ModuleType.Gdi);
        // The TIFF bytes are reloaded with the Gdi module, giving a raster image whose handle is
        // separate from this image's.
        var image = FromData("x.tiff", imageBytes, loadOptions);

        Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, mID, "ToRaster", start, mOperationCounter++);

        return image;
    }

    /// <summary>
    /// Reduces the number of colors in an image.
    /// </summary>
    /// <param name="inPalette">Source text or image file, palette definition array or canvas from which colors will be extracted.</param>
    /// <param name="inColors">The number of color levels in which to convert each color channel.</param>
    /// <param name="inDither">Whether to dither the result.</param>
    [Category("Operation"), Description("Reduces the number of colors in an image.")]
    public void ReduceColors(XPalette inPalette, int inColors, bool inDither) {
        // These two checks sit outside the try, so their errors are not rewrapped.
        if (mImage == null)
            throw IGException.Create("Current image is null.");

        if (inPalette == null)
            throw IGException.Create("XPalette is null.");

        try {

            var start = DateTime.Now;

            // Color reduction works on pixels, so vector content is first rasterized in place, and
            // the image stays raster afterward.
            if (!IsRaster)
                Rasterize();

            mImage.ReduceColors(inPalette.Encode(), inColors, inDither);

            Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, mID, "ReduceColors", start, mOperationCounter++);
        }
        catch (Exception x) {
            // Any failure, including one from Rasterize, is rethrown as an IGException that
            // carries only the original message.
            throw IGException.Create(x.Message);
        }
    }

    /// <summary>
    /// The image visible rectangle.
    /// </summary>
    [Category("Settings"), Description("The image visible rectangle.")]
    public XRect VisibleRect {
        get {
            if (mImage == null)
                return null;

            // Only raster images have a selection rectangle here. A missing handle, vector content
            // or a missing selection all return null.
            if (!IsRaster)
                return null;

            var selection = mImage.GetSelection();

            if (selection == null)
                return null;

            return new XRect(selection.Text);
        }
    }

    /// <summary>
    /// The image palette data (.act format).
    /// </summary>
    [Category("Settings"), Description("The image palette data (.act format).")]
    public byte[] Palette {
        get {

            if (mImage == null)
                return null;

            if (!IsRaster)
                return null;

            // Vector images return null without being rasterized, unlike the pixel operations.
            return mImage.GetPalette();
        }
    }

    /// <summary>
    /// Returns the color at a particular point on the image.
    /// </summary>
    [Category("Operation"), Description("Returns the color at a particular point on the image.")]
    public XColor GetColor(XPoint inPoint) {
        // Fractional coordinates are rounded to the nearest pixel before the lookup.
        return GetColor(StringHelper.Round(inPoint.X), StringHelper.Round(inPoint.Y));
    }

    /// <summary>
    /// Returns the color at a particular point on the image.
    /// </summary>
    [Category("Operation"), Description("Returns the color at a particular point on the image.")]
    public XColor GetColor(int inX, int inY) {
        try {

            var start = DateTime.Now;

            // Reading a pixel rasterizes vector content in place, so this call replaces the
            // image's handle and IsRaster becomes true.
            if (!IsRaster)
                Rasterize();

            XColor rval = new XColor(mImage.GetColor(inX, inY));

            Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, mID, "GetColor", start, mOperationCounter++);

            return rval;
        }
        catch (Exception x) {
            throw IGException.Create(x.Message);
        }
    }

    /// <summary>
    /// Create an alpha channel from the image.
    /// </summary>
    [Category("Operation"), Description("Create an alpha channel from the image.")]
    public void Select(SelectOptions inSelectOptions) {
        try {

            var start = DateTime.Now;

            if (!IsRaster)
                Rasterize();

            // The selection work is done by SelectOptions, which receives this image after it has
            // been made raster.
            inSelectOptions.Select(this);

            Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, mID, "Select", start, mOperationCounter++);
        }
        catch (Exception x) {
            // Failures are passed whole to IGException.Transcode rather than rewrapped by message
            // as the other operations do.
            throw IGException.Transcode(x, false);
        }
    }

    /// <summary>
    /// Compares a canvas with another, pixel by pixel.
    /// </summary>
    [Category("Operation"), Description("Compares a canvas with another, pixel by pixel.")]
    public bool Diff(XImage inImage) {
        if (inImage == null)
            throw IGException.Create("Image is null.");

        try {

            var start = DateTime.Now;

            if (!IsRaster)
                Rasterize();

            // Both images are rasterized in place, so comparing also changes the argument image.
            if (!inImage.IsRaster)
                inImage.Rasterize();

            // The two handles do the comparison; RealImage exposes the argument's handle.
            bool rval = mImage.Diff(inImage.RealImage);

            Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, mID, "Diff", start, mOperationCounter++);

            return rval;
        }
        catch (Exception x) {
            throw IGException.Transcode(x, false);
        }
    }

    /// <summary>
    /// Inverts the colors on the canvas.
    /// </summary>
    [Category("Operation"), Description("Inverts the colors on the canvas.")]
    public void Invert() {
        try {

            var start = DateTime.Now;

            if (!IsRaster)
                Rasterize();

            mImage.Invert();

            Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, mID, "Invert", start, mOperationCounter++);
        }
        catch (Exception x) {
            throw IGException.Create(x.Message);
        }
    }

    /// <summary>
    /// Sets the color channel using another canvas as an intensity map.
    /// </summary>
    [Category("Operation"), Description("Sets the color channel using another canvas as an intensity map.")]
    public void SetChannel(string inChannel, XImage inImage) {
        try {

            var start = DateTime.Now;

            if (inImage == null)
                throw IGException.Create("Image is null.");

            int channel;

            // Channel indices run blue 0, green 1, red 2, alpha 3. Names are matched with
            // StringHelper.SameText, and any other name throws.
            if (StringHelper.SameText(inChannel, "red")) {
                channel = 2;
            }
            else if (StringHelper.SameText(inChannel, "green")) {
                channel = 1;
            }
            else if (StringHelper.SameText(inChannel, "blue")) {
                channel = 0;
            }
            else if (StringHelper.SameText(inChannel, "alpha")) {
                channel = 3;
            }
            else {
                throw IGException.Create(string.Format("Invalid channel {0}.", inChannel));
            }

            if (!IsRaster)
                Rasterize();

            if (!inImage.IsRaster)
                inImage.Rasterize();

            // The source is resized to this image's size when it is smaller in either dimension; a
            // larger source is left as it is.
            if (inImage.Width < Width || inImage.Height < Height)
                inImage.RealImage.Resize(Width, Height);

            // The source handle's pixels serve as the intensity map for the chosen channel.
            mImage.SetChannel(inImage.RealImage, channel);

            Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, mID, "SetChannel", start, mOperationCounter++);

        }
        catch (Exception x) {
            // Errors raised inside the try, including the null-image and invalid-channel ones, are
            // rewrapped with only their message.
            throw IGException.Create(x.Message);
        }
    }


    /// <summary>
    /// Applies a color transformation matrix to the RGBA color channels of each pixel.
    /// </summary>
    [Category("Operation"), Description("Applies a color transformation matrix to the RGBA color channels of each pixel.")]
    public void TransformColors(XColorMatrix inMatrix) {
        try {

            var start = DateTime.Now;

            if (inMatrix == null)
                throw IGException.Create("Matrix is null.");

            if (!IsRaster)
                Rasterize();

            // The matrix's internal array is passed by reference to the handle.
            mImage.TransformColors(ref inMatrix._matrix);

            Diagnostics2.LogOperation(Diagnostics2.DiagnosticsContext.OperationLog, mID, "TransformColors", start, mOperationCounter++);
        }
        catch (Exception x) {
            throw IGException.Create(x.Message);
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal bool HasTransparentColor {
        // Reads from the handle without a null check, so an image must already be loaded.
        get { return mImage.HasTransparentColor(); }
    }

    private static bool ExtensionSupportsMetadata(string inExtension) {
        // Returns false for .tif, .gif, .png, .raw and anything PathClassifier or UrlClassifier
        // match, and true for every other extension. The whole OR chain forms the condition of the
        // ternary.
        return
            StringHelper.SameText(inExtension, ".tif")
            || PathClassifier.Matches(inExtension)
            || UrlClassifier.Matches(inExtension)
            || StringHelper.SameText(inExtension, ".gif")
            || StringHelper.SameText(inExtension, ".png")
            || StringHelper.SameText(inExtension, ".raw")
            ? false : true;
    }

    private static IEnumerable<XImageLoadOptions.ModuleType> GetLoadModules(string inPathOrType, byte[] inData, XImageLoadOptions inOptions, bool inCheckLicense, bool inThrowOnNoPathOrData, bool inConvertDefault) {
        // Normalizes the first argument. An existing file becomes a full path; otherwise a bare
        // type such as "png" gets a leading dot so Path.GetExtension can read it.
        if (inPathOrType != null && inPathOrType.Length > 0) {
            if (File.Exists(inPathOrType)) {
                inPathOrType = Path.GetFullPath(inPathOrType);
            }
            else {
                // Raised only when no data was given, the caller asked for the check, and the
                // string starts with \\ without the \\?\ prefix or the data-file prefix.
                if (inData == null && inThrowOnNoPathOrData && !inPathOrType.StartsWith(XSettings.DataFilePrefix) && inPathOrType.StartsWith(@"\\") && !inPathOrType.StartsWith(@"\\?\")) {
                    throw IGException.Create(string.Format(@"The file ""{0}"" does not exist.  Files located on UNC shares or mapped drives must use an absolute path with the \\?\ prefix.", inPathOrType));
                }

                if (!inPathOrType.Contains("."))
                    inPathOrType = "." + inPathOrType;
            }
        }

        var rval = new List<XImageLoadOptions.ModuleType>();

        string extension;

        // When metadata reading is requested, the first modules are chosen for their metadata
        // support based on the extension.
        bool hasAdvancedOptions = inOptions.ReadExif || inOptions.ReadIPTC || inOptions.ReadPhotoshop;

        extension = Path.GetExtension(inPathOrType).ToLowerInvariant();

        if (inOptions.Modules.Count == 0) {
            if (hasAdvancedOptions) {
                // With no extension but raw data present, the header bytes decide between JPEG,
                // PSD and JPEG 2000.
                if (string.IsNullOrEmpty(extension) && inData != null) {
                    if (StoreWriter.IsJpeg(inData)) {
                        extension = ".jpg";
                    }
                    else if (StoreWriter.IsPsd(inData)) {
                        extension = ".psd";
                    }
                    else if (StoreWriter.IsJpeg2000(inData)) {
                        extension = ".jp2";
                    }
                }

                // If there is still no extension, Tiff, PhotoShop and ImageMagick are listed
                // first. The flag is then cleared so the codec table's modules are appended after
                // them.
                if (extension.Length == 0) {
                    rval.Add(XImageLoadOptions.ModuleType.Tiff);
                    rval.Add(XImageLoadOptions.ModuleType.PhotoShop);
                    rval.Add(XImageLoadOptions.ModuleType.ImageMagick);
                    hasAdvancedOptions = false;
                }
                else if (StringHelper.SameText(extension, ".tif") || StringHelper.SameText(extension, ".psd")) {
                    // TIFF and PSD get Tiff then ImageMagick, JPEG gets BasicImage then
                    // ImageMagick, JPEG 2000 gets PhotoShop alone, and other metadata-capable
                    // extensions get ImageMagick. In these cases the codec table is not consulted.
                    rval.Add(XImageLoadOptions.ModuleType.Tiff);
                    rval.Add(XImageLoadOptions.ModuleType.ImageMagick);
                }
                else if (StringHelper.SameText(extension, ".jpg") || StringHelper.SameText(extension, ".jpeg") || StringHelper.SameText(extension, ".jpe")) {
                    rval.Add(XImageLoadOptions.ModuleType.BasicImage);
                    rval.Add(XImageLoadOptions.ModuleType.ImageMagick);
                }
                else if (StringHelper.SameText(extension, ".jp2") || StringHelper.SameText(extension, ".jpx")) {
                    rval.Add(XImageLoadOptions.ModuleType.PhotoShop);
                }
                else if (ExtensionSupportsMetadata(extension)) {
                    rval.Add(XImageLoadOptions.ModuleType.ImageMagick);
                }
                else {
                    // An extension without metadata support gets no special modules and falls
                    // through to the codec table.
                    hasAdvancedOptions = false;
                }
            }
            if (!hasAdvancedOptions) {
                var map = AppSettings.GetInstance().GetCodecSettings().GetFormatTable();

                // An extension missing from the table uses the ".???" entry. If that entry is also
                // absent, no modules are added here.
                var group = map[extension] ?? map[".???"];
                var modules = group == null ? null : group.Codecs;
                if (modules != null) {
                    foreach (CodecEntry module in modules) {
                        XImageLoadOptions.ModuleType type = XImage.ConvertModule(module.Module);
                        // Duplicates are skipped, so each module keeps its first position.
                        if (!rval.Contains(type))
                            rval.Add(type);
                    }
                }
            }
        }
        else {
            // Modules listed in the options replace all automatic choice, in the caller's order
            // with duplicates removed.
            foreach (XImageLoadOptions.ModuleType module in inOptions.Modules) {
                if (!rval.Contains(module))
                    rval.Add(module);
            }
        }

        // Default is expanded only when inConvertDefault is set, which LoadImage does and
        // ValidLoadModules does not. If the Default module is disabled, it stays in the list
        // unchanged.
        int index = inConvertDefault ? rval.IndexOf(XImageLoadOptions.ModuleType.Default) : -1;

        if (index >= 0 && !ModuleIsDisabled(XImageLoadOptions.ModuleType.Default)) {
            var module = XImageLoadOptions.ModuleType.Default;
            using (var options = new RenderContext()) {
                bool isFile = inPathOrType != null && File.Exists(inPathOrType);
                using (var dpi = new Resolution(96.0, 96.0)) {
                    // Detection sees only the first 256 bytes of a file, or the whole array when
                    // data was supplied, probed at a fixed 96 dpi.
                    byte[] data = isFile && inData == null ? FileReader.ReadStart(inPathOrType, 256) : inData;
                    module = ConvertModule(options.DetectModule(inPathOrType, data, null, !isFile, inData == null, dpi));
                }
            }
            // Default is removed and its slot becomes the insertion point, so the replacements
            // take Default's place relative to the other modules.
            rval.RemoveAt(index);

            // When detection returns Default or BasicImage, twelve fallback modules are inserted
            // in this fixed order, skipping any already listed. Otherwise the detected module
            // alone takes the slot, unless it is already listed.
            if (module == XImageLoadOptions.ModuleType.Default || module == XImageLoadOptions.ModuleType.BasicImage) {
                if (!rval.Contains(XImageLoadOptions.ModuleType.Eps))
                    rval.Insert(index++, XImageLoadOptions.ModuleType.Eps);
                if (!rval.Contains(XImageLoadOptions.ModuleType.SwfVector))
                    rval.Insert(index++, XImageLoadOptions.ModuleType.SwfVector);

                if (!rval.Contains(XImageLoadOptions.ModuleType.Gdi))
                    rval.Insert(index++, XImageLoadOptions.ModuleType.Gdi);
                if (!rval.Contains(XImageLoadOptions.ModuleType.Wic))
                    rval.Insert(index++, XImageLoadOptions.ModuleType.Wic);
                if (!rval.Contains(XImageLoadOptions.ModuleType.Tiff))
                    rval.Insert(index++, XImageLoadOptions.ModuleType.Tiff);
                if (!rval.Contains(XImageLoadOptions.ModuleType.PhotoShop))
                    rval.Insert(index++, XImageLoadOptions.ModuleType.PhotoShop);
                if (!rval.Contains(XImageLoadOptions.ModuleType.DigitalNative))
                    rval.Insert(index++, XImageLoadOptions.ModuleType.DigitalNative);
                if (!rval.Contains(XImageLoadOptions.ModuleType.Jbig2))
                    rval.Insert(index++, XImageLoadOptions.ModuleType.Jbig2);
                if (!rval.Contains(XImageLoadOptions.ModuleType.Jpeg2000))
                    rval.Insert(index++, XImageLoadOptions.ModuleType.Jpeg2000);
                if (!rval.Contains(XImageLoadOptions.ModuleType.FlashPix))
                    rval.Insert(index++, XImageLoadOptions.ModuleType.FlashPix);

                if (!rval.Contains(XImageLoadOptions.ModuleType.ImageMagick))
                    rval.Insert(index++, XImageLoadOptions.ModuleType.ImageMagick);
                if (!rval.Contains(XImageLoadOptions.ModuleType.QuickTimeMovie))
                    rval.Insert(index++, XImageLoadOptions.ModuleType.QuickTimeMovie);
            }
            else if (!rval.Contains(module)) {
                rval.Insert(index++, module);
            }
        }

        if (rval.Count > 0) {
            // Only ValidLoadModules passes inCheckLicense; LoadImage passes false and reports
            // Pro-only modules one at a time instead.
            bool proOnly = inCheckLicense && !AppSettings.HasProLicense();
            var limited = AppSettings.GetInstance().GetCodecSettings().GetDisabledCodecs()?.ToModuleArray();

            if (proOnly || (limited != null && limited.Length > 0)) {
                // A module is dropped when it needs a Pro license that is missing, or when the
                // disabled-codec list contains it. Disabled codecs are removed whatever
                // inCheckLicense says.
                rval.RemoveAll(a => proOnly && XImageLoadOptions.ModuleRequiresProLicense(a) || limited != null && !(Array.IndexOf(limited, ConvertModule(a)) < 0));
            }
        }

        return rval;
    }

    private static bool ModuleIsDisabled(XImageLoadOptions.ModuleType inModule) {
        // Each disabled codec's module is cast into the public enum before the comparison.
        foreach (CodecEntry module in AppSettings.GetInstance().GetCodecSettings().GetDisabledCodecs()) {
            if (ConvertModule(module.Module) == inModule) {
                return true;
            }
        }
        return false;
    }

    private void LoadImage(string inPathOrType, byte[] inData, XImageLoadOptions inLoadOptions) {
        LoadImage(inPathOrType, inData, inLoadOptions, null);
    }

    private void LoadImage(string inPathOrType, byte[] inData, XImageLoadOptions inLoadOptions, DrawOptions inDrawOptions) {

        // The options check runs before the old handle is released, so a call with null options
        // leaves the current image intact.
        if (inLoadOptions == null)
            throw IGException.Create("Option parameter is null.");

        // The previous image is released before any module is tried, so a failed load leaves the
        // instance with no image.
        if (mImage != null) {
            mImage.Dispose();
            mImage = null;
        }

        // Probe flags are only ever switched on here. They stay on in the shared read context for
        // later loads on the same instance.
        if (inLoadOptions.ReadExif) {
            mReadOptions.SetFlag(ProbeFlag.Exif, true);
        }
        if (inLoadOptions.ReadIPTC) {
            mReadOptions.SetFlag(ProbeFlag.Iptc, true);
        }
        if (inLoadOptions.ReadPhotoshop) {
            mReadOptions.SetFlag(ProbeFlag.Photoshop, true);
        }

        bool? hasLicense = null;

        // The UNC error and Default expansion are turned on, while license filtering is left to
        // this loop.
        foreach (XImageLoadOptions.ModuleType module in GetLoadModules(inPathOrType, inData, inLoadOptions, false, true, true)) {

            // The license is queried from AppSettings at most once per load, the first time a
            // Pro-only module comes up. An unlicensed Pro module adds a message and is skipped.
            if (hasLicense != true && XImageLoadOptions.ModuleRequiresProLicense(module) && !(bool)(hasLicense ?? (hasLicense = AppSettings.HasProLicense()))) {
                SetLoadException(
                    string.Format("The module {0} is only available in {1}.",
                        module,
                        "ImageGlue Pro"
                    )
                );
            }
            else {
                CreateImageWithModule(inPathOrType, inData, XImage.ConvertModule(module), inDrawOptions);
            }

            // The first module that yields a handle wins, and later modules are not tried.
            if (mImage != null) {
                break;
            }
        }

        if (mImage != null) {
            // Messages from modules that failed before the successful one are discarded.
            if (mLoadException != null)
                mLoadException = null;

            if (mReadOptions.Module == ReadModule.Text) {
                // Text loads are also limited by MaxTxtFile. The check runs after the handle
                // exists, so an oversized text throws even though the module loaded it.
                CheckMaxTextSize(inPathOrType, inData);
            }

            // The post-load geometry steps run before LoadMetadata reads metadata from this
            // instance.
            SetPostImageLoadProperties();
            LoadMetadata();
        }
        else {
            // The message names the input, or <byte array> when no path or type was given. It
            // lists every module failure, or a generic reason when none was recorded.
            throw IGException.Create(
                string.Format(
                    "The file \"{0}\" could not be loaded ({1}).",
                    (inPathOrType != null && inPathOrType.Length > 0 ? inPathOrType : "<byte array>"),
                    mLoadException != null ? mLoadException : "The type of file could not be determined"
                )
            );
        }

        // Only a real file path is kept; type strings such as ".png" and data loads leave
        // mFileName null.
        mFileName = File.Exists(inPathOrType) ? inPathOrType : null;
    }

    private void CreateImageWithModule(string inPathOrType, byte[] inData, ReadModule inModule, DrawOptions inOptions) {
        // Every exception becomes a load message so that LoadImage can move on to the next module.
        try {

            if (inModule == ReadModule.Text) {
                // Text styling has to be in the read context before the handle is created from it.
                SetTextProperties(inOptions);
            }

            mReadOptions.Module = inModule;

            // A path without data loads from file. Data loads first set the extension from the
            // type string, adding a dot when missing, so "png" and "x.png" both give .png. With
            // neither a path nor data, no handle is created and no message is added.
            if (inData == null && inPathOrType != null && inPathOrType.Length > 0) 
                mImage = ImageHandle.FromFile(inPathOrType, mReadOptions);
            else if (inData != null) {

                SetFileExtension(inPathOrType.Contains(".") ? inPathOrType : "." + inPathOrType);
                mImage = ImageHandle.FromData(inData, mReadOptions);
            }

            if (mImage != null) {
                // Format is read back from the read context rather than taken from inModule.
                mFormat = ConvertModule(mReadOptions.Module);
                mType = mImage.TypeName;
            }
        }
        catch (Exception x) {
            SetLoadException(x.Message);
        }
    }

    private void SetLoadException(string inMessage) {
        // The first message stands alone and later ones are appended after ", ", so "a" then "b"
        // gives "a, b".
        if (mLoadException == null)
            mLoadException = inMessage;
        else
            mLoadException = mLoadException + ", " + inMessage;
    }

    private void SetTextProperties(DrawOptions inOptions) {
        if (inOptions != null) {
            // With draw options, the font, justification, size and style come from them. Without
            // them, the text uses Courier New at size 10 with justification 1, and no style is
            // set.
            mReadOptions.FontName = inOptions.TextFont;
            mReadOptions.SetPaintStyle(new PaintStyle());
            mReadOptions.GetPaintStyle().Justification = inOptions.Justification;
            DrawOptions.SetTextSize(mReadOptions.GetPaintStyle(), inOptions.TextSize);
            DrawOptions.SetFontTextStyle(mReadOptions.GetPaintStyle(), inOptions.TextStyle);
        }
        else {
            mReadOptions.FontName = "Courier New";
            mReadOptions.SetPaintStyle(new PaintStyle());
            mReadOptions.GetPaintStyle().Justification = 1;
            DrawOptions.SetTextSize(mReadOptions.GetPaintStyle(), 10.0);
        }
    }

    private void CheckMaxTextSize(string inPathOrType, byte[] inData) {

        string text = null;
        bool isFile = false;

        if (inPathOrType != null && File.Exists(inPathOrType)) {
            // Files are read whole as text, and data is decoded with Encoding.Default; the limit
            // then compares the character count with MaxTxtFile.
            text = File.ReadAllText(inPathOrType);
            isFile = true;
        }
        else if (inData != null) {
            var utfRval = System.Text.Encoding.Default.GetString(inData);
            text = utfRval;
        }

        if (text != null && text.Length > XSettings.Config.MaxTxtFile) {
            throw IGException.Create(string.Format(@"The {0}{1} bytes of text exceeds the MaxTxtFile setting ({2}).", isFile ? inPathOrType + ": " : string.Empty, text.Length, XSettings.Config.MaxTxtFile));
        }
    }

    private void LoadMetadata() {
        // Each block resets its field first, so metadata from an earlier load never survives a
        // reload.
        mExif = null;
        if (mReadOptions.GetFlag(ProbeFlag.Exif)) {
            mExif = new ExifData();
            // Exif and IPTC objects whose LoadInfo returns false are disposed and set to null;
            // PhotoshopData is kept whatever LoadInfo does.
            if (!mExif.LoadInfo(this)) {
                mExif.Dispose();
                mExif = null;
            }
        }

        mIPTC = null;
        if (mReadOptions.GetFlag(ProbeFlag.Iptc)) {
            mIPTC = new IPTCData();
            if (!mIPTC.LoadInfo(this)) {
                mIPTC.Dispose();
                mIPTC = null;
            }
        }

        mIrbData = null;
        if (mReadOptions.GetFlag(ProbeFlag.Photoshop)) {
            mIrbData = new PhotoshopData();
            mIrbData.LoadInfo(this);
        }
    }

    private static ReadModule ConvertModule(XImageLoadOptions.ModuleType inModule) {
        // Plain casts convert between the two module enums by numeric value, so their members must
        // line up value for value.
        return (ReadModule)inModule;
    }

    private static XImageLoadOptions.ModuleType ConvertModule(ReadModule inModule) {
        return (XImageLoadOptions.ModuleType)inModule;
    }

    private static ColorSpaceType ConvertColorSpace(ColorSpaceKind inColorSpace) {
        // Converts by name with Enum.Parse, ignoring case; a name missing from the target enum
        // throws ArgumentException.
        return (ColorSpaceType)Enum.Parse(typeof(ColorSpaceType), inColorSpace.ToString(), true);
    }

    private ColorSpaceKind ConvertColorSpace(ColorSpaceType inColorSpace) {
        return (ColorSpaceKind)Enum.Parse(typeof(ColorSpaceKind), inColorSpace.ToString(), true);
    }

    internal bool IsVectorGraphics() {
        // Eight modules count as vector: Eps, Pdf, Svg, SwfVector, Xps, XpsAny, OpenOffice and
        // Text. ScaledBoundingBox applies the draw options' resolutions only to these.
        if (mReadOptions.Module == ReadModule.Eps
            || mReadOptions.Module == ReadModule.Pdf
            || mReadOptions.Module == ReadModule.Svg
            || mReadOptions.Module == ReadModule.SwfVector
            || mReadOptions.Module == ReadModule.Xps
            || mReadOptions.Module == ReadModule.XpsAny
            || mReadOptions.Module == ReadModule.OpenOffice
            || mReadOptions.Module == ReadModule.Text
        ) {
            return true;
        }

        return false;
    }

    internal double DefaultRes() {
        // Resolution used when the image reports none: 72 for Pdf, SwfVector and Xps, and 96 for
        // everything else, including the listed raster formats.
        switch (mReadOptions.Module) {
            case ReadModule.Gif:
            case ReadModule.Pcx:
            case ReadModule.Png:
            case ReadModule.Tiff:
                return 96;
            case ReadModule.Pdf:
            case ReadModule.SwfVector:
            case ReadModule.Xps:
                return 72;
            default:
                break;
        }
        return 96;

    }

    internal ImageRect SetImageOptions(DrawOptions inOptions) {

        //
        // AutoRotate
        //
        if (mImage.GetAutoRotate() != inOptions.AutoRotate) {
            // The bounding box is recomputed after the auto-rotate change; an unchanged setting
            // skips both steps.
            mImage.SetAutoRotate(inOptions.AutoRotate);
            SetDefaultBoundingBox();
        }

        //
        // Include Alpha
        //
        mImage.SetIncludeAlpha(inOptions.TiffAlphaChannel);

        //
        // Color profile
        //
        mImage.SetRenderingIntent(inOptions.RenderingIntent.ToString());

        // A requested color space is applied only when it differs from the current one; a null
        // setting leaves the image's color space alone.
        if (inOptions.ColorSpace != null) {
            if ((ColorSpaceType)inOptions.ColorSpace != ColorSpace) {
                mImage.SetColorSpace(ConvertColorSpace((ColorSpaceType)inOptions.ColorSpace));
            }
        }

        // The selection is copied from the draw options. A zero width or height means the whole
        // image, which is the media box for PDF and a copy of the bounding box otherwise.
        var selection = new XRect(inOptions.Selection);

        //
        // Set rect to full size if not set
        //
        if (selection.Width == 0 || selection.Height == 0) {

            selection = null;

            //
            // PDF visible size depends on its mediabox
            //
            if (mFormat == XImageLoadOptions.ModuleType.Pdf) {
                selection = GetPDFBox(PdfBoxType.Mediabox);
            }

            if (selection == null) {
                selection = new XRect(BoundingBox);
            }
        }

        // Returns the rect underlying the chosen XRect; the handle settings applied above remain
        // in effect after the call.
        return selection.mRect;
    }

    internal void SetPostImageLoadProperties(RenderContext inOptions) {
        // Replaces the read context with the caller's, updates Format from its module, and reruns
        // the post-load steps.
        mReadOptions = inOptions;
        mFormat = ConvertModule(mReadOptions.Module);
        SetPostImageLoadProperties();
    }

    private void SetPostImageLoadProperties() {
        // AdjustFlashSize runs first so the bounding box is computed after any SWF scale change.
        AdjustFlashSize();
        SetDefaultBoundingBox();
        SetImageAutoRotation();
    }

    /// <summary>
    /// Adjust flash size.
    /// </summary>
    private void AdjustFlashSize() {
        if (mImage != null && mFormat == XImageLoadOptions.ModuleType.SwfVector) {
            // SWF content is rescaled from its own resolution to 72 dpi: at HRes 144 the X scale
            // is halved, and at HRes 72 it is unchanged.
            double scale = DefaultRes();
            mImage.ScaleX = (double)mImage.ScaleX * scale / mImage.HRes;
            mImage.ScaleY = (double)mImage.ScaleY * scale / mImage.VRes;
        }
    }

    private void SetImageAutoRotation() {
        if (mImage != null && mImage.Document != null) {
            var pdf = mImage.Document;
            // Only document-backed images with a page object get a page rotation; it is reapplied
            // after each load and each frame change.
            var pi = pdf.Objects[pdf.PageId] as Page;
            if (pi != null) {
                mImage.SetPageRotation(pi.Rotation);
            }
        }
    }

    internal ImageRect Draw(Canvas inCanvas, DrawOptions inOptions) {

        // Steps in order: apply the options and get the selection, scale the bounding box, size
        // and resize the canvas, fit the image into the canvas, map the selection into document
        // space, then add the image to the canvas document.
        if (inCanvas == null)
            throw IGException.Create("No canvas created.");

        if (mImage == null)
            throw IGException.Create("Image is null.");

        //
        // If no drawing options specified, create a default set
        //
        if (inOptions == null)
            inOptions = new DrawOptions();

        //
        // Don't draw anything for a zero transform
        //
        if (inOptions.Transform.IsZero)
            return new ImageRect();

        // Besides returning the selection, SetImageOptions applies auto-rotation, alpha, rendering
        // intent and color space to the handle before any sizing.
        ImageRect selection = SetImageOptions(inOptions);

        //
        // Get the scaled bounding box size
        //
        ImageRect imageRect;
        // dw and dh are the right and bottom edges of the scaled box, with the width already
        // corrected for unequal resolutions; they size imageRect.
        var scaledBox = ScaledBoundingBox(inOptions, out double dw, out double dh);
        imageRect = inOptions.GetRect(new Size(dw, dh));

        //
        // Get canvas dimensions
        //
        bool resized;
        // The canvas size comes from the image rect's right and bottom edges, limited and rounded
        // by the options.
        Size size = GetCanvasSize(inOptions, inCanvas, imageRect.GetRight(), imageRect.GetBottom(), out resized);

        //
        // Max size from properties
        //
        int max = XSettings.Config.MaxSize;

        if (size.GetWidth() > max || size.GetHeight() > max)
            throw IGException.Create(string.Format("The image \"{0}\", {1}x{2}, exceeds the MaxSize setting ({3}x{4}).", mFileName ?? "<none>", size.GetWidth(), size.GetHeight(), max, max));

        // The scaled box is fitted into a rect covering the whole canvas according to ImageFit;
        // after a canvas resize it is rounded out to whole pixels.
        ImageRect docRect = inOptions.GetRect(scaledBox, new ImageRect(size.GetWidth(), size.GetHeight()), inOptions.ImageFit);
        if (resized)
            docRect.RoundOut();

        //
        // Customize image selection
        //
        ApplySelectionToImage(selection);

        // When the selection crops the image, docRect shrinks to the area where that part lands.
        MapSelectionToDocument(selection, ref docRect);

        //
        // Resize the canvas doc
        //
        inOptions.SetDocRect(inCanvas, docRect);

        // The render target is built from the handle, the canvas document and imageRect, and it is
        // disposed only after the image has been added.
        using (var import = new RenderCore.RenderTarget(RealImage, inCanvas.Doc, imageRect)) {
            // When the handle reports no profile name, a log entry with the rendering intent is
            // written before the image is added, and a second entry afterward.
            if (string.IsNullOrEmpty(mImage.GetProfileName()))
                ((DocumentLogger)inCanvas.Doc.Objects[inCanvas.Doc.GetLoggerId()]).Log(string.Format("bf5c847a;{0}", inOptions.RenderingIntent));

            // An id of zero or less means the add failed. This is tolerated for Xps, XpsAny and
            // SwfVector, which then skip the interpolation and clipping steps.
            int imageID = inCanvas.Doc.AddImage(RealImage, inOptions.Transparency);

            if (imageID <= 0) {
                if (Format != XImageLoadOptions.ModuleType.Xps && Format != XImageLoadOptions.ModuleType.XpsAny && Format != XImageLoadOptions.ModuleType.SwfVector) {
                    throw IGException.Create(string.Format("The image could not be added to the Acrobat Document {0}.", (mImage.SourceName != null ? mImage.SourceName : "<none>")));
                }
            }
            else {
                if (inOptions.Interpolation != null) {
                    // The added object may be wrapped, so the inner ImageItem is used either way;
                    // masked images are left at their current size.
                    ImageItem images = inCanvas.Doc.Objects[imageID] is ImageWrapper ? ((ImageWrapper)inCanvas.Doc.Objects[imageID]).Item : inCanvas.Doc.Objects[imageID] as ImageItem;
                    if (images != null && images.Mask == null) {
                        PageGeometry imageRct = inCanvas.Doc.Rect;
                        double[] matrix = inCanvas.Doc.Transform.Elements;
                        // The target pixel size is the doc rect size times the scale of each axis
                        // of the document transform. A rect 100 wide with matrix elements 2 and 0
                        // gives sqrt(4 + 0) * 100 = 200 pixels.
                        double w = imageRct.Width * Math.Sqrt(matrix[0] * matrix[0] + matrix[1] * matrix[1]);
                        double h = imageRct.Height * Math.Sqrt(matrix[2] * matrix[2] + matrix[3] * matrix[3]);
                        int iw = StringHelper.Round(w);
                        int ih = StringHelper.Round(h);

                        // Resize is tried first; if the pixel size still differs afterward,
                        // Resample runs with the requested interpolation mode.
                        if (iw != images.PixelWidth || ih != images.PixelHeight)
                            images.Resize(iw, ih);
                        if (iw != images.PixelWidth || ih != images.PixelHeight)
                            images.Resample(iw, ih, (ScaleMode)inOptions.Interpolation, true);
                    }
                }

                //
                // Clip the image if necessary
                //
                if (inOptions.UseClippingPath) {
                    // Clipping is applied only to wrapped images, and only when the handle returns
                    // path text that is not blank.
                    var clip = mImage.GetClippingPath();
                    if (!string.IsNullOrWhiteSpace(clip)) {
                        var image = inCanvas.Doc.Objects[imageID] as ImageWrapper;
                        if (image != null) {
                            image.ClippingPath = clip;
                        }
                    }
                }
            }

            if (string.IsNullOrEmpty(mImage.GetProfileName()))
                ((DocumentLogger)inCanvas.Doc.Objects[inCanvas.Doc.GetLoggerId()]).Log("bf5c847a;None");
        }

        // Returns the document rect the image occupies, after the selection has been mapped.
        return docRect;
    }

    private void ApplySelectionToImage(ImageRect selection) {
        if (mFormat == XImageLoadOptions.ModuleType.Pdf && mImage.Document != null) {
            // For PDF, the document rect is set from the selection with y flipped against the
            // original PDF height, as in GetPDFBox, using invariant formatting.
            mImage.Document.Rect.Text = string.Format(NumberFormatInfo.InvariantInfo, "{0},{1},{2},{3}", selection.GetLeft(), OriginalPdfSize.Y - selection.GetTop(), selection.GetRight(), OriginalPdfSize.Y - selection.GetBottom());
        }

        // When the bounding box is not at the origin, its offset is subtracted so the handle gets
        // coordinates relative to the image: a selection at left 110 with the box at left 100
        // becomes 10.
        if (BoundingBox.Left != 0 || BoundingBox.Top != 0) {
            var adjusted = new ImageRect(selection);
            adjusted.Offset(-BoundingBox.Left, -BoundingBox.Top);
            mImage.Selection.Text = adjusted.ToText();
        }
        else {
            mImage.Selection.Text = selection.ToText();
        }
    }

    private void MapSelectionToDocument(ImageRect selection, ref ImageRect docRect) {
        ImageRect bounds = mBoundingBox.mRect;
        // Remapping happens only when the selection is narrower or shorter than the bounds, and
        // each edge is scaled linearly. With bounds 0 to 100 and docRect 0 to 200, a selection
        // from 25 to 75 maps to 50 to 150.
        if (selection.GetWidth() < bounds.GetWidth() || selection.GetHeight() < bounds.GetHeight()) {
            ImageRect remap = new ImageRect();
            remap.SetLeft((selection.GetLeft() - bounds.GetLeft()) * docRect.GetWidth() / bounds.GetWidth() + docRect.GetLeft());
            remap.SetRight((selection.GetRight() - bounds.GetLeft()) * docRect.GetWidth() / bounds.GetWidth() + docRect.GetLeft());
            remap.SetTop((selection.GetTop() - bounds.GetTop()) * docRect.GetHeight() / bounds.GetHeight() + docRect.GetTop());
            remap.SetBottom((selection.GetBottom() - bounds.GetTop()) * docRect.GetHeight() / bounds.GetHeight() + docRect.GetTop());
            docRect = remap;
        }
    }

    internal Size GetCanvasSize(DrawOptions inOptions, Canvas inCanvas, double imageWidth, double imageHeight, out bool canvasResized) {
        // The rect runs from the origin to the image's right and bottom edges, so an image with an
        // offset needs a canvas that also covers the offset.
        ImageRect rect = new ImageRect(0.0, 0.0, imageWidth, imageHeight);

        //
        // Limit the canvas if needed
        //
        inOptions.LimitRect(rect);

        //
        // If cropped, floor and ceil the coordinates
        //
        rect.RoundOut();

        //
        // Get the size
        //
        var size = inCanvas.GetSize(rect.GetWidth(), rect.GetHeight());

        //
        // Resize canvas if needed
        //
        canvasResized = inOptions.ResizeTheCanvas(inCanvas, size, !inOptions.Transparency);

        // Returns the canvas size after any resize rather than the requested size.
        return new Size(inCanvas.Width, inCanvas.Height);
    }


    private void SetFileExtension(string inType) {

        // The extension is taken from the type string. When that gives nothing, known type names
        // are mapped to one extension each, so aliases such as .jpeg and .jpx become .jpg and
        // .jp2.
        string extension = Path.GetExtension(inType);

        // Path.GetExtension returns null only for null input, so this check catches a null type.
        if (inType == null || extension == null)
            throw IGException.Create("Type and File parameters are null.");

        if (extension.Length == 0) {

            if (StringHelper.SameText(inType, ".png") || StringHelper.SameText(inType, ".apng") || StringHelper.SameText(inType, ".jng")) {
                extension = @".png";
            }
            else if (StringHelper.SameText(inType, ".webp") || StringHelper.SameText(inType, ".webm")) {
                extension = @".webp";
            }
            else if (StringHelper.SameText(inType, ".gif") || StringHelper.SameText(inType, ".mng")) {
                extension = @".gif";
            }
            else if (StringHelper.SameText(inType, ".bmp") || StringHelper.SameText(inType, ".bitmap")) {
                extension = @".bmp";
            }
            else if (StringHelper.SameText(inType, ".tiff") || StringHelper.SameText(inType, ".tif")) {
                extension = @".tif";
            }
            else if (StringHelper.SameText(inType, ".swf")) {
                extension = @".swf";
            }
            else if (StringHelper.SameText(inType, ".jp2") || StringHelper.SameText(inType, ".jpx")) {
                extension = @".jp2";
            }
            else if (StringHelper.SameText(inType, ".jpg") || StringHelper.SameText(inType, ".jpeg")) {
                extension = @".jpg";
            }
            else if (StringHelper.SameText(inType, ".j2k") || StringHelper.SameText(inType, ".j2c") || StringHelper.SameText(inType, ".jpc")) {
                extension = @".j2k";
            }
            else if (StringHelper.SameText(inType, ".jbig2")) {
                extension = @".jbig2";
            }
            else if (StringHelper.SameText(inType, ".xyb")) {
                extension = @".xyb";
            }
            else if (StringHelper.SameText(inType, ".pdf")) {
                extension = @".pdf";
            }
            else if (StringHelper.SameText(inType, ".eps")) {
                extension = @".eps";
            }
            else if (StringHelper.SameText(inType, ".psd")) {
                extension = @".psd";
            }
            else if (StringHelper.SameText(inType, ".txt")) {
                extension = @".txt";
            }
            else if (StringHelper.SameText(inType, ".fpx")) {
                extension = @".fpx";
            }
            else if (StringHelper.SameText(inType, ".svg")) {
                extension = @".svg";
            }
            else if (StringHelper.SameText(inType, ".mov")) {
                extension = @".mov";
            }
            else if (StringHelper.SameText(inType, ".raw")) {
                extension = @".raw";
            }
        }

        // When no mapping applied, the raw type string becomes the extension.
        FileExtension = extension.Length > 0 ? extension : inType;
    }

    internal void ScaledSize(Size inOutPoint) {
        // A default DrawOptions is used, so this call sets the handle's auto-rotate, alpha,
        // rendering intent and color space to a default DrawOptions' values.
        DrawOptions options = new DrawOptions();
        SetImageOptions(options);
        double w;
        double h;

        ScaledBoundingBox(options, out w, out h);
        // The scaled right and bottom edges are written back into the Size that was passed in.
        inOutPoint.SetWidth(w);
        inOutPoint.SetHeight(h);

    }

    private ImageRect ScaledBoundingBox(DrawOptions inOptions, out double imageWidth, out double imageHeight) {
        var rval = ScaledBoundingBox(inOptions);

        imageWidth = rval.GetRight();
        imageHeight = rval.GetBottom();

        //
        // Adjust for resolution
        //
        if (HRes != VRes) {
            // When horizontal and vertical resolutions differ, the width is rescaled by VRes /
            // HRes so the pixels come out square: HRes 200, VRes 100 and width 400 give 200.
            var v = VRes;
            var h = HRes;
            imageWidth = imageWidth * v / h;
            rval.SetWidth(rval.GetWidth() * v / h);
        }

        return rval;
    }

    private ImageRect ScaledBoundingBox(DrawOptions inOptions) {
        // Starts from the bounding box; for vector images, the draw options' resolutions rescale
        // the horizontal and vertical edges separately.
        var imageRect = new ImageRect(mBoundingBox.Left, mBoundingBox.Top, mBoundingBox.Width, mBoundingBox.Height);

        //
        // Scale vector graphics using specified HRes and VRes
        //
        if (IsVectorGraphics()) {

            //
            // Scale the image
            //
            if (inOptions.HRes != null) {
                var h = HRes;
                // For example, a requested HRes of 144 against an image HRes of 72 doubles the
                // left and right edges.
                imageRect.SetLeft(imageRect.GetLeft() * (double)inOptions.HRes / h);
                imageRect.SetRight(imageRect.GetRight() * (double)inOptions.HRes / h);
            }
            if (inOptions.VRes != null) {
                var v = VRes;
                imageRect.SetTop(imageRect.GetTop() * (double)inOptions.VRes / v);
                imageRect.SetBottom(imageRect.GetBottom() * (double)inOptions.VRes / v);
            }
        }

        // The render target maps the scaled rect through the handle before it is returned.
        return RenderCore.RenderTarget.MapRect(mImage, imageRect);
    }

    internal void SetDefaultBoundingBox() {
        if (mImage != null) {
            // Positive bounds are in points and are converted to pixels at the image resolution:
            // 144 wide at HRes 96 gives 144 * 96 / 72 = 192. The y origin is taken from the bottom
            // edge of the bounds.
            if (mImage.Bounds.Width > 0 && mImage.Bounds.Height > 0) {
                var v = VRes;
                var h = HRes;

                mBoundingBox = new XRect(
                    mImage.Bounds.Left * h / 72.0,
                    mImage.Bounds.Bottom * v / 72.0,
                    mImage.Bounds.Width * h / 72.0,
                    mImage.Bounds.Height * v / 72.0
                );

            }
            else if (mFormat == XImageLoadOptions.ModuleType.Pdf && mImage.Document != null) {
                // Without usable bounds, PDF images use the document media box and all others use
                // the handle's pixel size.
                mBoundingBox = new XRect(
                    0, 0,
                    mImage.Document.MediaBox.Width,
                    mImage.Document.MediaBox.Height
                );
            }
            else {
                mBoundingBox = new XRect(0, 0, (double)mImage.Width, (double)mImage.Height);
            }
        }
    }

    /// <summary>
    /// Get the underlying image object.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ImageHandle RealImage {
        // Gives other components, such as the render target and Diff, direct access to the handle.
        get { return mImage; }
    }

    /// <summary>
    /// Get the image load options.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal RenderContext ReadOptions {
        // Returns the shared read context itself, so changes made through it affect later loads
        // and frame changes.
        get { return mReadOptions; }
    }

    /// <summary>
    /// The original PDF size.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal XPoint OriginalPdfSize {
        get {
            // An explicitly set size wins. Otherwise PDF images report their media box size and
            // all other images an empty point.
            if (mOriginalPdfSize != null)
                return mOriginalPdfSize;

            return (mFormat != XImageLoadOptions.ModuleType.Pdf || mImage.Document == null) ? new XPoint() : new XPoint(mImage.Document.MediaBox.Width, mImage.Document.MediaBox.Height);
        }
        set { mOriginalPdfSize = value; }
    }
}

}
