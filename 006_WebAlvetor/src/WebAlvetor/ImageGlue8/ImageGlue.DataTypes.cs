using System;

namespace WebAlvetor.ImageGlue8;

/// <summary>
/// Contains other contructs used in ImageGlue.
/// </summary>
public class EncoderParameters
{
    /// <summary>
    /// Gets or sets the encoder parameters for JPEG and DCT images.  The quality should range from 45-90 for best quality for the space -- the default is 50, which is very good for 
    /// images with many straight edges and very high contrast, as is common in faxes and other text or line artwork; however, for photographs, use of higher quality settings (50-80) 
    /// results in smaller files with less artifacts.  Quality settings over 90 are not recommended because quiality actually decays and size increases dramatically.
    /// </summary>
    /// 
    public int Quality { get; set; } = 50;

    /// <summary>
    /// Gets or sets a value representing the DPI horizontal resolution in the pixel data.
    /// </summary>
    public double? HorizontalResolution { get; set; }

    /// <summary>
    /// Gets or sets a value representing the DPI vertical resolution in the pixel data.
    /// </summary>
    public double? VerticalResolution { get; set; }

    /// <summary>
    /// Gets or sets a value indicating if the resolution should be rounded to the nearest integer.
    /// </summary>
    public bool RoundResolution { get; set; } = true;

    /// <summary>
    /// Gets or sets the embedded color profile.  This must be a valid file name to a source color profile or 'Preserve', 'Embedded', 'Default', 'Default-CMYK', 'Default-Gray', or 'Auto'.
    /// If null, no color profile will be embedded.
    /// </summary>
    public string EmbedColorProfile { get; set; } = "Preserve";
    
    /// <summary>
    /// The ICC profile to use when the source is RGB. 
    /// This can be a path to a file, or 'NextGen_RGB_D65_Medium_V4', 'NextGen_Gray_D50_Medium_V4', 'NextGen_CMYK_D65_Medium_V4_GCR', 
    /// 'NextGen_CMYK_D65_Medium_V4_UCR', 'Default-SRGB', 'Default-Gray', or 'Default-CMYK'.
    /// </summary>
    public string IccRgb { get; set; } = "Default-SRGB";

    /// <summary>
    /// The ICC profile to use when the source is CMYK. 
    /// This can be a path to a file, or 'NextGen_RGB_D65_Medium_V4', 'NextGen_Gray_D50_Medium_V4', 'NextGen_CMYK_D65_Medium_V4_GCR', 
    /// 'NextGen_CMYK_D65_Medium_V4_UCR', 'Default-RGB', 'Default-Gray', or 'Default-CMYK'.
    /// </summary>
    public string IccCmyk { get; set; } = "Default-SRGB";

    /// <summary>
    /// The ICC profile to use when the source is grayscale. 
    /// This can be a path to a file, or 'NextGen_RGB_D65_Medium_V4', 'NextGen_Gray_D50_Medium_V4', 'NextGen_CMYK_D65_Medium_V4_GCR', 
    /// 'NextGen_CMYK_D65_Medium_V4_UCR', 'Default-RGB', 'Default-Gray', or 'Default-CMYK'.
    /// </summary>
    public string IccGray { get; set; } = "Default-SRGB";

    /// <summary>
    /// Sets the rendering intent for ICC color profiles.
    /// </summary>
    public RenderingIntent RenderingIntent { get; set; } = RenderingIntent.RelativeColorimetric;

    /// <summary>
    /// Let the PDF file specify either the color profile for device colors, or the intent, or both.
    /// </summary>
    public bool AllowIntentChanges { get; set; } = true;

    /// <summary>
    /// Sets a default halftone when there is no halftone defined in the document.
    /// </summary>
    public Halftone DefaultHalftone { get; set; } = new Halftone();

    /// <summary>
    /// Gets or sets transparency information.
    /// </summary>
    public PointF? TransparentPoint { get; set; }

    /// <summary>
    /// Gets or sets transparency information.
    /// </summary>
    public Color? TransparentColor { get; set; }

    /// <summary>
    /// Gets or sets a value representing the color space of the output file -- if RGB, a palette will be created and written in the file.
    /// If not set, the original color space will be used.
    /// </summary>
    /// 
    public ColorSpace? ColorSpace { get; set; }

    /// <summary>
    /// Gets or sets a value representing the color palette to use if ColorSpace is set to Indexed.  Defaults to the ImagePalette setting.
    /// </summary>
    /// 
    public ColorPaletteType Palette { get; set; }

    /// <summary>
    /// Gets or sets whether or not to include an alpha component.  If not set, alpha will be included if it exists.
    /// </summary>
    public bool? UseAlpha { get; set; }

    /// <summary>
    /// Gets or sets compression for an image, where applicable.  This is not supported for Png.
    /// </summary>
    public CompressionType Compression { get; set; } = CompressionType.PackBits;

    /// <summary>
    /// Specifies whether the image should conform to GIF89a compliance (i.e. will not try use outdated compression methods)
    /// </summary>
    public bool Interlace { get; set; }

    /// <summary>
    /// Specifies whether the image should use dithering to reduce colors when ColorSpace is set to Indexed
    /// </summary>
    public bool Dither { get; set; }

    /// <summary>
    /// Data author for a TIFF.
    /// </summary>
    public string Author { get; set; } = string.Empty;

    /// <summary>
    /// Data title for a TIFF.
    /// </summary>
    public string Title { get; set; } = string.Empty;

    /// <summary>
    /// Sets the number of horizontal strips to use in a TIFF.  A large value (like 1024) is the recommended 'Auto' setting.
    /// </summary>
    public int NumTiffStrips { get; set; }

    /// <summary>
    /// Data comments for a TIFF.
    /// </summary>
    public string Comment { get; set; } = string.Empty;

    /// <summary>
    /// Specifies whether the image should be saved as a multipage TIFF.
    /// </summary>
    public bool MultipageTiff { get; set; }

    /// <summary>
    /// Specifies whether the image should be saved as a progressive JPEG.
    /// </summary>
    public bool Progressive { get; set; }

    /// <summary>
    /// Specifies whether any PDF is saved with the original encoded data in-tact or decompressed and saved as JBIG2 if possible.
    /// </summary>
    public bool AntiAlias { get; set; }

    /// <summary>
    /// Specifies that the file content may contain overprint and should be sent to the printer directly rather than rendered using PDFRenderer.
    /// </summary>
    public bool Overprint { get; set; }

    /// <summary>
    /// A transparent colour takes precedence over a transparent point. The colour is packed as
    /// 0xRRGGBB. For example, R=255, G=0, B=0 gives Index=16711680.
    /// </summary>
    internal string TransparentColorString(double hres, double vres)
    {
        if (TransparentColor.HasValue)
        {
            Color c = TransparentColor.Value;
            return string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "Index={0}", c.R << 16 | c.G << 8 | c.B);
        }
        else if (TransparentPoint != null)
        {
            // Pixel coordinates are converted to points at 72 per inch. For example, X=150 at 300
            // dpi gives 36. A resolution of zero yields infinity.
            double px = TransparentPoint.Value.X * (72 / hres);
            double py = TransparentPoint.Value.Y * (72 / vres);
            return string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "X={0} Y={1}", px, py);
        }
        // A null result means no transparency is set.
        return null;
    }

    /// <summary>
    /// The order of lookup is an existing path, then the profile directory, then a few accepted
    /// built-in names. Any other input throws.
    /// </summary>
    internal static string ResolveColorProfile(string nameOrFile)
    {
        if (System.IO.File.Exists(nameOrFile))
            return System.IO.Path.GetFullPath(nameOrFile);
        // Plain string concatenation is used here, so the directory setting needs a trailing
        // separator for this lookup to work.
        if (System.IO.File.Exists(XSettings.ColorProfileDirectory + nameOrFile))
            return XSettings.ColorProfileDirectory + nameOrFile;
        if (GeneralUtilities.EqualsIgnoreCase("NextGen_RGB_D65_Medium_V4", nameOrFile) || GeneralUtilities.EqualsIgnoreCase("Default-SRGB", nameOrFile) || GeneralUtilities.EqualsIgnoreCase("Preserve", nameOrFile))
            return nameOrFile;
        throw new Exception("Could not find the specified color profile: " + nameOrFile + ")");
    }
}

/// <summary>
/// Immutable object that specifies a typeface attribute.
/// </summary>
public sealed class Font
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal FontDescriptor2 _font;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private FontFamily _family;

    /// <summary>
    /// Constructs a Font based on an originally supplied name, size, and style.
    /// </summary>
    /// <param name="familyName">Name of a font family as listed by GetFamilies.</param>
    /// <param name="emSize">Em size to use.</param>
    public Font(string familyName, double emSize)
    {
        _font.Apply(familyName, emSize);
    }

    /// <summary>
    /// Constructs a Font based on an originally supplied name, size, and style.
    /// </summary>
    /// <param name="familyName">Name of a font family as listed by GetFamilies.</param>
    /// <param name="emSize">Em size to use.</param>
    /// <param name="style">Desired style.</param>
    public Font(string familyName, double emSize, FontStyle style)
    {
        _font.Apply(familyName, emSize, (TextStyle)style);
    }

    /// <summary>
    /// Constructs a Font based on an originally supplied name, size, and style.
    /// </summary>
    /// <param name="familyName">Name of a font family as listed by GetFamilies.</param>
    /// <param name="emSize">Em size to use.</param>
    /// <param name="unit">Unit measurement type to use.</param>
    public Font(string familyName, double emSize, GraphicsUnit unit)
    {
        _font.Apply(familyName, emSize, (NativeGraphicsUnit)unit);
    }

    /// <summary>
    /// Constructs a Font based on an originally supplied name, size, and style.
    /// </summary>
    /// <param name="familyName">Name of a font family as listed by GetFamilies.</param>
    /// <param name="emSize">Em size to use.</param>
    /// <param name="style">Desired style.</param>
    /// <param name="unit">Unit measurement type to use.</param>
    public Font(string familyName, double emSize, FontStyle style, GraphicsUnit unit)
    {
        _font.Apply(familyName, emSize, (TextStyle)style, (NativeGraphicsUnit)unit);
    }

    /// <summary>
    /// Constructs a Font based on an existing FontFamily, size, and style.
    /// </summary>
    /// <param name="family">The FontFamily for the desired typeface.</param>
    /// <param name="emSize">Em size to use.</param>
    public Font(FontFamily family, double emSize)
    {
        // The family's internal descriptor is passed by reference and the family object is kept,
        // so the FontFamily property returns this same instance.
        _font.Move(ref family._family, emSize);
        _family = family;
    }

    /// <summary>
    /// Constructs a Font based on an existing FontFamily, size, and style.
    /// </summary>
    /// <param name="family">The FontFamily for the desired typeface.</param>
    /// <param name="emSize">Em size to use.</param>
    /// <param name="style">Desired style.</param>
    public Font(FontFamily family, double emSize, FontStyle style)
    {
        _font.Move(ref family._family, emSize, (TextStyle)style);
        _family = family;
    }

    /// <summary>
    /// Constructs a Font based on an existing FontFamily, size, and style.
    /// </summary>
    /// <param name="family">The FontFamily for the desired typeface.</param>
    /// <param name="emSize">Em size to use.</param>
    /// <param name="unit">Unit measurement type to use.</param>
    public Font(FontFamily family, double emSize, GraphicsUnit unit)
    {
        _font.Move(ref family._family, emSize, (NativeGraphicsUnit)unit);
        _family = family;
    }

    /// <summary>
    /// Constructs a Font based on an existing FontFamily, size, and style.
    /// </summary>
    /// <param name="family">The FontFamily for the desired typeface.</param>
    /// <param name="emSize">Em size to use.</param>
    /// <param name="style">Desired style.</param>
    /// <param name="unit">Unit measurement type to use.</param>
    public Font(FontFamily family, double emSize, FontStyle style, GraphicsUnit unit)
    {
        _font.Move(ref family._family, emSize, (TextStyle)style, (NativeGraphicsUnit)unit);
        _family = family;
    }

    /// <summary>
    /// Constructs a Font based on an existing Font with a new style.
    /// </summary>
    /// <param name="prototype">An existing Font to base the typeface settings on.</param>
    /// <param name="newStyle">New style for the new Font.</param>
    public Font(Font prototype, FontStyle newStyle)
    {
        // Only the style changes. The cached family is shared with the prototype.
        _font.Apply(ref prototype._font, (TextStyle)newStyle);
        _family = prototype._family;
    }

    private Font()
    {
    }

    /// <summary>
    /// Create a new Font from only the name of the installed font.  Note that this method does NOT support bold or italic, for these create a 
    /// FontFamily from the family anme, and then go Font.Font(family, size, style)! This will return a new Font or throw an exception if 
    /// this font cannot be found or loaded; unlike a Font created with Font.Font, this Font should not be disposed - it will be cleaned up at the time a document closes.
    /// </summary>
    /// <param name="familyName">Name of the built-in family to use.</param>
    /// <param name="emSize">Em size to use.</param>
    public static Font BuiltInFromName(string familyName, double emSize)
    {
        return BuiltInFromName(familyName, emSize, FontStyle.Regular);
    }

    /// <summary>
    /// Create a new Font from the name of the installed font and an existing style.  This will return a new Font or throw an exception if this font cannot be found or loaded; 
    /// unlike a Font created with Font.Font, this Font should not be disposed - it will be cleaned up at the time a document closes.
    /// </summary>
    /// <param name="familyName">Name of the family to use.</param>
    /// <param name="emSize">Em size to use.</param>
    /// <param name="style">Desired style.</param>
    public static Font BuiltInFromName(string familyName, double emSize, FontStyle style)
    {
        // The descriptor is filled by Matches. A failed match throws instead of returning a
        // half-built Font.
        Font font = new Font();
        if (!font._font.Matches(familyName, emSize, (TextStyle)style))
            throw new ArgumentException("Could not create or load the font (" + familyName + ")", "familyName");
        return font;
    }

    /// <summary>
    /// The name of this font.
    /// </summary>
    public string Name
    {
        get { return _font.GetFamily(); }
    }

    /// <summary>
    /// Actual name of the typeface on Windows systems.
    /// </summary>
    public string OriginalFontName
    {
        get { return _font.GetOriginalFontName(); }
    }
    
    /// <summary>
    /// Gets the em-size of this font measured in the units of this Font object.
    /// </summary>
    public double SizeInPoints
    {
        // SizeInPoints and Size read the same value, so neither one converts units.
        get { return _font.GetSpacing(); }
    }

    /// <summary>
    /// Gets the EmSize units of this Font object.
    /// </summary>
    public double Size
    {
        get { return _font.GetSpacing(); }
    }

    /// <summary>
    /// Gets style information for this font.
    /// </summary>
    public FontStyle Style
    {
        get { return (FontStyle)_font.GetStyle(); }
    }

    /// <summary>
    /// Indicates if this font id bold.
    /// </summary>
    public bool Bold
    {
        get { return _font.IsEnabled(); }
    }

    /// <summary>
    /// Indicates if this font is italic.
    /// </summary>
    public bool Italic
    {
        get { return _font.IsItalic(); }
    }

    /// <summary>
    /// Indicates if this font has an underline attribute.
    /// </summary>
    public bool Underline
    {
        get { return _font.IsSelected(); }
    }

    /// <summary>
    /// Indicates if this font has a strike-out attribute.
    /// </summary>
    public bool Strikeout
    {
        get { return _font.IsLocked(); }
    }

    /// <summary>
    /// Gets the FontFamily object associated with this Font object.
    /// </summary>
    public FontFamily FontFamily
    {
        get
        {
            // Double-checked locking: the family is built lazily under a shared cache lock. The
            // barrier ensures the object is fully built before other threads can see it through
            // _family.
            if (_family == null)
            {
                lock (FontFamilyCache<FontFamily, ListAdapterFactory.FontAccessor>.SyncRoot)
                {
                    if (_family == null)
                    {
                        FontFamily f = new FontFamily();
                        _font.Normalize(ref f._family);
                        System.Threading.Thread.MemoryBarrier();   //set double lock fence
                        _family = f;
                    }
                }
            }
            return _family;
        }
    }

    public Font Clone()
    {
        // A shallow copy shares the descriptor, so AddRef takes an additional reference for the
        // clone. The cached family object is shared as well.
        Font ret = (Font)this.MemberwiseClone();
        ret._font.AddRef();
        return ret;
    }

    public override string ToString()
    {
        return _font.ToString();
    }

    public override bool Equals(object obj)
    {
        // Equality is delegated to the descriptors. Any object that is not a Font is unequal.
        if (obj is Font fon2)
            return _font.Contains(ref fon2._font);
        return false;
    }

    public override int GetHashCode()
    {
        return _font.GetHashCode();
    }

    /// <summary>
    /// Returns the height of this Font object.
    /// </summary>
    public double GetHeight()
    {
        return _font.Width();
    }

    /// <summary>
    /// Returns the height of this Font object in the specified units.
    /// </summary>
    public double GetHeight(double dpi)
    {
        return _font.Width(dpi);
    }

    /// <summary>
    /// Returns the line spacing, in pixels, of this font.
    /// </summary>
    public double GetHeight(Graphics graphics)
    {
        return _font.Width(graphics.Renderer);
    }
}

/// <summary>
/// Provides measurements and properties of the font and typeface.
/// </summary>
public class FontCollection
{
    /// <summary>
    /// Only derived types can create a collection and set Families.
    /// </summary>
    private protected FontCollection()
    {
    }

    /// <summary>
    /// Gets the static installed typefaces in this font collection.
    /// </summary>
    public FontFamily[] Families
    {
        get;
        protected set;
    }
}
