/*
 * Models an image stream object in a document collection. Width, height, bits per component,
 * colour space, masks and matte are entries in its content dictionary, while pixel operations go
 * through a native ImageHandle made per call from the object's handle. Many native operations need
 * the image to belong to a collection (Soup) and throw otherwise, and each native call is followed
 * by GC.KeepAlive so the object outlives the call. Image and soft masks are separate PixMap
 * objects, and rotate and flip are passed on to them. WriteImage saves by drawing the image onto a
 * temporary page, restores the document's settings afterwards, and falls back to a bitmap save.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue.Internal;

#nullable disable

[Category("Component")]
internal sealed partial class PixMap : StreamObject, IEquatable<PixMap>
{
    /// <summary>
    /// Wraps an existing native handle that already belongs to collection b.
    /// </summary>
    internal PixMap(NativeThingHandle a, ObjectCollection b)
      : base(a, b)
    {
    }

    [Description("PixMap constructor.")]
    [Category("Settings")]
    public PixMap(ObjectCollection collection)
      : base(ManifestStrings.ResolveString(-42375280))
    {
        if (collection != null)
            collection.AddObject(this);
    }

    [Category("Settings")]
    public static PixMap FindPixMap(ObjectCollection collection, ManagedImage image)
    {
        // Imports the managed image into the root collection. Transparency is kept only when the
        // image has a loader and that loader asks for it. The returned index selects the stored
        // object, which comes back as null if it is not a PixMap.
        int num = collection.GetRootHandle().ImportInternal(image, image.loader != null && image.loader.PreserveTransparency, false, true);
        return collection.GetRootHandle().IndirectObjectStore[num] as PixMap;
    }

    [Category("Settings")]
    internal static PixMap Create(
      ObjectCollection collection,
      ColorSpaceKind colorSpaceType,
      int bitsPerComponent,
      int width,
      int height,
      byte[] data)
    {
        // Sets the colour space type and bit depth before the sample data, then the pixel
        // dimensions, all written exactly as given.
        PixMap pixMap = new PixMap(collection) { ColorSpaceType = colorSpaceType, BitsPerComponent = bitsPerComponent };
        pixMap.SetData(data);
        pixMap.Width = width;
        pixMap.Height = height;
        return pixMap;
    }

    /// <summary>
    /// Makes a new wrapper on every call, so no native image state is cached here, and each caller
    /// follows it with GC.KeepAlive(this).
    /// </summary>
    private ImageHandle CreateImageHandle() => new ImageHandle(this.GetHandle());

    [Category("Settings")]
    [Description("Test whether the two PixMaps are the same.")]
    public bool Equals(PixMap other) => base.Equals(other);

    [Description("The width of the image in pixels.")]
    [Category("Settings")]
    public int Width
    {
        // Resolves the Width entry before reading it as an integer, and the setter replaces the
        // entry with a new NumberAtom.
        get => Atom.GetIntValue(this.ResolveAtom(Atom.GetChild(this.Content, ManifestStrings.ResolveString(-42065499))));
        set => Atom.SetChild(this.Content, ManifestStrings.ResolveString(-42065499), new NumberAtom(value));
    }

    [Description("The height of the image in pixels.")]
    [Category("Settings")]
    public int Height
    {
        get => Atom.GetIntValue(this.ResolveAtom(Atom.GetChild(this.Content, ManifestStrings.ResolveString(-42065487))));
        set => Atom.SetChild(this.Content, ManifestStrings.ResolveString(-42065487), new NumberAtom(value));
    }

    [Description("The number of color components for each pixel.")]
    [Category("Settings")]
    public int ComponentCount { get; }

    [Description("The number of bits per color component.")]
    [Category("Settings")]
    public int BitsPerComponent
    {
        get => Atom.GetIntValue(this.ResolveAtom(Atom.GetChild(this.Content, ManifestStrings.ResolveString(-42065582))));
        set => Atom.SetChild(this.Content, ManifestStrings.ResolveString(-42065582), new NumberAtom(value));
    }

    [Description("The type of color space for this image.")]
    [Category("Settings")]
    public ColorSpaceKind ColorSpaceType
    {
        // Parses the colour space entry through ColorSpaceConverter, and the setter stores the
        // converter's type name for the kind as a string atom.
        get => ColorSpaceConverter.ParseColorSpaceType(this, Atom.GetChild(this.Content, ManifestStrings.ResolveString(-42065587)));
        set => Atom.SetChild(this.Content, ManifestStrings.ResolveString(-42065587), Atom.FromString(ColorSpaceConverter.GetTypeName(value)));
    }

    [Description("The ColorSpace for this image.")]
    [Category("Settings")]
    public ColorSpaceConverter ColorSpace
    {
        // Returns null when the image is in no collection. Otherwise it takes an object id from
        // the native handle and looks it up in the collection, giving null if that object is not a
        // ColorSpaceConverter.
        get { if (this.Soup == null) return null; int id = this.CreateImageHandle().GetSizeY(); GC.KeepAlive(this); return this.Soup[id] as ColorSpaceConverter; }
        set
        {
            // Assigning the current colour space, null included, changes nothing.
            if (object.Equals(value, ColorSpace))
                return;
            if (this.Soup == null)
                throw IGException.Create(ManifestStrings.ResolveString(-42375182));
            int num;
            // A converter not yet in the collection is added to it and gets a new id, while one
            // already present keeps its ObjectId.
            if (!this.Soup.Contains(value))
            {
                num = this.Soup.AddObject(value);
            }
            else
            {
                num = value.ObjectId;
            }
            // This check runs after the add above, so on a mismatch the converter has already been
            // added to the collection when the exception is thrown.
            if (value.ComponentCount != this.ComponentCount)
                throw IGException.Create(ManifestStrings.ResolveString(-42242316));
            this.CreateImageHandle().SetSizeY(num);
            GC.KeepAlive(this);
        }
    }

    [Category("Settings")]
    [Description("Whether corrupt data should automatically be fixed.")]
    public bool FixCorruptData
    {
        // Write-only, and the flag goes straight to the native handle.
        set
        {
            this.CreateImageHandle().SetEnabled(value);
            GC.KeepAlive(this);
        }
    }

    [Category("Settings")]
    [Description("Whether this image is a one bit image mask.")]
    public bool IsImageMask
    {
        get => Atom.GetBoolValue(this.ResolveAtom(Atom.GetChild(this.Content, ManifestStrings.ResolveString(-42018299))));
        set
        {
            // Setting the current value is a no-op, so the checks below run only on a real change.
            if (this.IsImageMask == value)
                return;
            if (value)
            {
                // Turning the mask flag on requires that no image mask is attached and that the
                // image is 1 bit per component. It then swaps the colour space entry for the mask
                // flag, and turning it off swaps them back with a fixed colour space name.
                if (this.ImageMask != null)
                    throw IGException.Create(ManifestStrings.ResolveString(-42376160));
                if (this.BitsPerComponent != 1)
                    throw IGException.Create(ManifestStrings.ResolveString(-42376072));
                Atom.RemoveChild(this.Content, ManifestStrings.ResolveString(-42065587));
                Atom.SetChild(this.Content, ManifestStrings.ResolveString(-42018299), new BooleanAtom(true));
            }
            else
            {
                Atom.RemoveChild(this.Content, ManifestStrings.ResolveString(-42018299));
                Atom.SetChild(this.Content, ManifestStrings.ResolveString(-42065587), new NameAtom(ManifestStrings.ResolveString(-42045617)));
            }
        }
    }

    [Category("Settings")]
    [Description("Any one bit image mask associated with this image.")]
    public PixMap ImageMask
    {
        // Resolves the entry to an object, giving null when it is absent or not a PixMap.
        get => this.ResolveObject(Atom.GetChild(this.Content, ManifestStrings.ResolveString(-42045443))) as PixMap;
        set => this.SetObject(ManifestStrings.ResolveString(-42376054), value);
    }

    [Description("Any soft image mask associated with this image.")]
    [Category("Settings")]
    public PixMap SoftMask
    {
        get => this.ResolveObject(Atom.GetChild(this.Content, ManifestStrings.ResolveString(-42045480))) as PixMap;
        set => this.SetObject(ManifestStrings.ResolveString(-42376058), value);
    }

    [Description("Any matte associated with this soft mask.")]
    [Category("Settings")]
    public ArrayAtom Matte
    {
        // Gives null when the matte entry is missing or not an array.
        get => this.ResolveAtom(Atom.GetChild(this.Content, ManifestStrings.ResolveString(-42023470))) as ArrayAtom;
        set => Atom.SetChild(this.Content, ManifestStrings.ResolveString(-42023470), value);
    }

    [Category("Settings")]
    public void SetConstantAlpha(double alpha)
    {
        // Passes alpha to the native handle unchanged, with no range check here.
        this.CreateImageHandle().SetScale(alpha);
        GC.KeepAlive(this);
    }

    [Category("Settings")]
    public void SetDecodeName(string name)
    {
        this.CreateImageHandle().SetLabel(name);
        GC.KeepAlive(this);
    }

    [Category("Settings")]
    public void Normalize()
    {
        this.CreateImageHandle().Reset();
        GC.KeepAlive(this);
    }

    [Category("Settings")]
    public void Apply()
    {
        // Runs the native operation against the owning document, which requires a collection.
        if (this.Soup == null)
            throw IGException.Create(ManifestStrings.ResolveString(-42375182));
        this.CreateImageHandle().Run(this.Document.nativeDocument);
        GC.KeepAlive(this);
    }

    [Category("Settings")]
    public void Convert(ColorSpaceConverter colorSpace) => this.Convert(colorSpace, new RenderingIntent2?(), false);

    [Category("Settings")]
    public void Convert(ColorSpaceConverter colorSpace, RenderingIntent2 renderingIntent)
    {
        this.Convert(colorSpace, new RenderingIntent2?(renderingIntent), false);
    }

    /// <summary>
    /// Both public overloads pass false for flag, and a missing rendering intent goes to the native
    /// helper as -1.
    /// </summary>
    internal void Convert(ColorSpaceConverter colorSpace, RenderingIntent2? renderingIntent, bool flag)
    {
        if (this.Soup == null)
            throw IGException.Create(ManifestStrings.ResolveString(-42375182));
        ImageGlueHelpers2.WriteStreamMetadata(this.CreateImageHandle(), this.Soup.nativeDocument, this.Soup.GetRootHandle().nativeDocument, colorSpace.NativeHandle, renderingIntent.HasValue ? (int)renderingIntent.Value : -1, flag);
        GC.KeepAlive(this);
    }

    internal void ReduceColors(string palette, int maxSize, bool dither)
    {
        // Forwards the palette, maximum size and dither choice to the native call through the root
        // collection's document.
        this.CreateImageHandle().ExecuteWithFlag(this.Soup.GetRootHandle().nativeDocument, palette, maxSize, dither);
        GC.KeepAlive(this);
    }

    internal void SetDecodeArray(int[] current, int[] target)
    {
        // The native call is skipped only when both arrays have the same length and equal
        // elements. For example, [0,1] against [0,1] returns, [0,1] against [1,0] breaks at index
        // 0 and converts, and two empty arrays leave flag true and return.
        if (current.Length == target.Length)
        {
            bool flag = true;
            for (int index = 0; index < current.Length; ++index)
            {
                flag = current[index] == target[index];
                if (!flag)
                    break;
            }
            if (flag)
                return;
        }
        this.CreateImageHandle().ExecuteArrays(this.Soup.GetRootHandle().nativeDocument, current, target);
        GC.KeepAlive(this);
    }

    [Category("Settings")]
    public Bitmap ToBitmap()
    {
        if (this.Soup == null)
            throw IGException.Create(ManifestStrings.ResolveString(-42375182));
        // Decodes through the native helper using both the image's own collection and its root
        // document.
        Bitmap bitmap = ImageGlueHelpers2.DecodeImageToBitmap(this.CreateImageHandle(), this.Soup.nativeDocument, this.Soup.GetRootHandle().nativeDocument);
        GC.KeepAlive(this);
        return bitmap;
    }

    [Category("Settings")]
    public void FromBitmap(Bitmap bitmap, bool withAlpha)
    {
        // Alpha needs a collection because the soft mask is created as a second PixMap in it,
        // while an opaque import works without one.
        if (this.Soup == null & withAlpha)
            throw IGException.Create(ManifestStrings.ResolveString(-42376045));
        // The calls below read the encoded buffer as a 16-byte lead-in, then num*3 RGB bytes, then
        // num alpha bytes. For example, a 10×20 bitmap gives num = 200, with colour bytes at
        // 16..615 and alpha at 616..815.
        byte[] data = BitmapConverter.EncodeRgba32(bitmap);
        int num = bitmap.Width * bitmap.Height;
        this.SetData(data, 16, num * 3);
        this.Width = bitmap.Width;
        this.Height = bitmap.Height;
        this.BitsPerComponent = 8;
        this.ColorSpaceType = ColorSpaceKind.DeviceRGB;
        // Without alpha, any existing soft mask is left as it was.
        if (!withAlpha)
            return;
        // The alpha bytes become an 8-bit DeviceGray image of the same size, attached as this
        // image's soft mask.
        PixMap mask = new PixMap(this.Soup);
        mask.SetData(data, 16 + num * 3, num);
        mask.Width = bitmap.Width;
        mask.Height = bitmap.Height;
        mask.BitsPerComponent = 8;
        mask.ColorSpaceType = ColorSpaceKind.DeviceGray;
        this.SoftMask = mask;
    }

    internal string Describe(
      PageRef page,
      ColorPipeMapHandle colorMap,
      bool highQuality,
      RenderingIntent2 renderingIntent,
      Color32? background,
      out int num1,
      out int num2,
      out bool flag1,
      out bool flag2,
      out nint ptr1,
      out nint ptr2,
      out int num3,
      out bool flag3,
      out bool flag4)
    {
        // highQuality is passed to the native call as 1024 or 0, and both this image and the page
        // are kept alive until the call returns.
        string str = ImageGlueHelpers2.DescribeImage(page.NativeHandle, colorMap, this.NativeHandle, highQuality ? 1024 : 0, (int)renderingIntent, background, out num1, out num2, out flag1, out flag2, out ptr1, out ptr2, out num3, out flag3, out flag4);
        GC.KeepAlive(this);
        GC.KeepAlive(page);
        return str;
    }

    private void ApplyConditional(bool flag)
    {
        // Same collection requirement as Apply, with the flag passed straight through to the
        // native call.
        if (this.Soup == null)
            throw IGException.Create(ManifestStrings.ResolveString(-42375182));
        this.CreateImageHandle().ExecuteConditional(this.Document.nativeDocument, flag);
        GC.KeepAlive(this);
    }

    [Category("Settings")]
    public void ConvertBitsPerComponent(int bitsPerComponent)
    {
        if (this.Soup == null)
            throw IGException.Create(ManifestStrings.ResolveString(-42375182));
        this.CreateImageHandle().ExecuteIndexed(this.Document.nativeDocument, bitsPerComponent);
        GC.KeepAlive(this);
    }

    /// <summary>
    /// The shorter overloads default to InterpolationMode.OriginOnly and false for flag.
    /// </summary>
    [Category("Settings")]
    public void Resample(int width, int height) => this.Resample(width, height, InterpolationMode.OriginOnly, false);

    [Category("Settings")]
    public void Resample(int width, int height, InterpolationMode mode)
    {
        this.Resample(width, height, mode, false);
    }

    [Category("Settings")]
    public void Resample(int width, int height, InterpolationMode mode, bool flag)
    {
        if (this.Soup == null)
            throw IGException.Create(ManifestStrings.ResolveString(-42375182));
        this.CreateImageHandle().ExecuteRegion(this.Document.nativeDocument, width, height, (int)mode, flag);
        GC.KeepAlive(this);
    }

    [Category("Settings")]
    public void Threshold(int value)
    {
        // Threshold, Invert, Posterize and Grayscale are thin native calls with no collection
        // check, so any validation of value happens natively.
        this.CreateImageHandle().ThrowIfErrorAt(value);
        GC.KeepAlive(this);
    }

    [Category("Settings")]
    public void Invert()
    {
        this.CreateImageHandle().ThrowIfErrorDefault();
        GC.KeepAlive(this);
    }

    [Category("Settings")]
    public void Posterize(int value)
    {
        this.CreateImageHandle().ThrowIfErrorIndexed(value);
        GC.KeepAlive(this);
    }

    [Category("Settings")]
    public void Grayscale()
    {
        this.CreateImageHandle().ThrowIfErrorNow();
        GC.KeepAlive(this);
    }

    public void Rotate(int degrees)
    {
        // Normalises any integer to 0..359, so -90 becomes (-90 + 360) % 360 = 270 and 450 becomes
        // 90. Values that are not multiples of 90, such as 45, reach the default branch and throw
        // before anything changes.
        degrees = (degrees % 360 + 360) % 360;
        switch (degrees)
        {
            case 0:
                break;
            case 90:
                this.CreateImageHandle().Flip(this.Document.nativeDocument);
                break;
            case 180:
                // A half turn uses the same two native calls that Flip makes for a horizontal plus
                // vertical flip.
                this.CreateImageHandle().Blur(this.Document.nativeDocument);
                this.CreateImageHandle().Sharpen(this.Document.nativeDocument);
                break;
            case 270:
                this.CreateImageHandle().Rotate(this.Document.nativeDocument);
                break;
            default:
                throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42375902));
        }
        // Masks get the same normalised angle so they stay aligned with the image, and 0 still
        // recurses but changes nothing.
        if (this.SoftMask != null)
            this.SoftMask.Rotate(degrees);
        if (this.ImageMask != null)
            this.ImageMask.Rotate(degrees);
        GC.KeepAlive(this);
    }

    public void Flip(bool horizontal, bool vertical)
    {
        if (horizontal)
            this.CreateImageHandle().Blur(this.Document.nativeDocument);
        if (vertical)
            this.CreateImageHandle().Sharpen(this.Document.nativeDocument);
        // The masks are flipped in the same directions, even when both flags are false.
        if (this.SoftMask != null)
            this.SoftMask.Flip(horizontal, vertical);
        if (this.ImageMask != null)
            this.ImageMask.Flip(horizontal, vertical);
        GC.KeepAlive(this);
    }

    public void Save2(string path) => this.WriteImage(null, path);

    /// <summary>
    /// The path is still passed with a stream because the fallback in WriteImage chooses the bitmap
    /// format from it.
    /// </summary>
    public void Save3(Stream stream, string path)
    {
        if (stream == null)
            throw new ArgumentNullException(ManifestStrings.ResolveString(-42375879));
        this.WriteImage(stream, path);
    }

    internal void WriteImage(Stream stream, string path)
    {
        // Saves the document settings that this method changes so that the finally block can
        // restore them.
        Document2 document = this.Document;
        string savedRect = document.DrawRectangle.Text;
        int savedPage = document.CurrentPage;
        double savedDpiX = document.PdfOptionsProperty.DotsPerInchX;
        double savedDpiY = document.PdfOptionsProperty.DotsPerInchY;
        ColorModels.ColorModel savedColorModel = document.PdfOptionsProperty.ColorSpace;
        int savedBits = document.PdfOptionsProperty.BitsPerComponent;
        int tempPage = document.AddPage();
        try
        {
            document.CurrentPage = tempPage;
            // The temporary page's drawing rectangle is sized to the image's pixel dimensions
            // before the image is placed, and the resolution is set to 72.
            document.DrawRectangle.SetBounds(0.0, 0.0, Width, Height);
            document.AddXObject(this);
            document.PdfOptionsProperty.Resolution = 72.0;
            ColorSpaceKind kind = this.ColorSpaceType;
            // For an ICCBased image, the output colour model follows the profile's alternate
            // colour space.
            if (kind == ColorSpaceKind.ICCBased)
                kind = this.ColorSpace.IccProfile.AlternateColorSpace;
            // DeviceGray and CalGray map to Gray, Lab to Lab and DeviceCMYK to Cmyk, while every
            // other kind, the alternate of an ICC profile included, is rendered as Rgb.
            switch (kind)
            {
                case ColorSpaceKind.DeviceGray:
                case ColorSpaceKind.CalGray:
                    document.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Gray;
                    break;
                case ColorSpaceKind.Lab:
                    document.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Lab;
                    break;
                case ColorSpaceKind.DeviceCMYK:
                    document.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Cmyk;
                    break;
                default:
                    document.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Rgb;
                    break;
            }
            document.PdfOptionsProperty.BitsPerComponent = this.BitsPerComponent;
            // A non-null stream selects stream output, and otherwise the file at path is written.
            document.PdfOptionsProperty.doSaveToFile(path, stream != null, stream, true);
        }
        catch (Exception ex1)
        {
            // If rendering fails, the image is decoded to a bitmap and saved in a format chosen
            // from path. If that also fails, both exceptions are thrown together in an
            // AggregateException.
            try
            {
                Bitmap bitmap = this.ToBitmap();
                try
                {
                    ImageFormat imageFormat = BitmapConverter.GetImageFormat(path);
                    if (stream == null)
                        bitmap.Save(path, imageFormat);
                    else
                        bitmap.Save(stream, imageFormat);
                }
                finally
                {
                    if (bitmap != null)
                        bitmap.Dispose();
                }
            }
            catch (Exception ex2)
            {
                throw new AggregateException(ManifestStrings.ResolveString(-42375884), new Exception[2]
                {
                    ex1,
                    ex2
                });
            }
        }
        finally
        {
            // Runs on success and on failure alike, removing the temporary page and restoring the
            // page, rectangle, resolution, colour model and bit depth saved at the start.
            document.DeletePage(tempPage);
            document.DrawRectangle.Text = savedRect;
            document.CurrentPage = savedPage;
            document.PdfOptionsProperty.DotsPerInchX = savedDpiX;
            document.PdfOptionsProperty.DotsPerInchY = savedDpiY;
            document.PdfOptionsProperty.ColorSpace = savedColorModel;
            document.PdfOptionsProperty.BitsPerComponent = savedBits;
        }
    }
}
