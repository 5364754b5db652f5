/*
 * Wraps a native render-options handle taken from the owning Document2 and exposes output, color
 * and anti-aliasing settings as properties that forward each value straight to that handle, with a
 * few going to the parent's native document instead. Most properties are write-only, so their
 * values live only on the native side. The save methods first push the page-number list, then take
 * one of two paths. For formats recognised as text output they write the parent's page text as
 * UTF-8; otherwise they apply the palette, commit the settings with Save, apply the background
 * color and hand the native document to ImageGlueHelpers. Palette and background color are held in
 * fields and reach the handle only during a save.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.ComponentModel;
using System.Diagnostics;

[Category("Component")]
internal sealed partial class ColorModels
{
    /// <summary>
    /// The handle is obtained once from the parent's native document and reused by every setter.
    /// GC.KeepAlive here and after each native call keeps parent reachable until that call has
    /// returned, so the garbage collector cannot reclaim the document while its handle is in use.
    /// </summary>
    internal ColorModels(Document2 parent)
    {
        this.parent = parent;
        handle = parent.nativeDocument.GetColor();
        spot = new PaletteSettings();
        GC.KeepAlive(parent);
    }

    /// <summary>
    /// Drops the references to the document, the handle and the palette; no native call is made to
    /// release the handle.
    /// </summary>
    internal void Dispose()
    {
        parent = null;
        handle = default(RenderOptionsHandle);
        spot = null;
    }

    // Description: The output resolution (in dpi).
    [Category("Settings")]
	[Description("The output resolution in dots per inch.")]
    public double OutputResolution
    {
        // Forwards to the handle's SetContrast; there is no getter, so the value cannot be read
        // back through this object.
        set
        {
            handle.SetContrast(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: The horizontal output resolution (in dpi).
    [Category("Settings")]
	[Description("The horizontal output resolution in dots per inch.")]
    public double OutputResolutionHorizontal
    {
        set
        {
            handle.SetSaturation(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: The vertical output resolution (in dpi).
    [Category("Settings")]
	[Description("The vertical output resolution in dots per inch.")]
    public double OutputResolutionVertical
    {
        set
        {
            handle.SetExposure(value);
            GC.KeepAlive(parent);
        }
    }

    /// <summary>
    /// Member names matter: ColorSpace sends them as text with ToString and reads them back with a
    /// case-insensitive Enum.Parse, so renaming a member changes the string the handle receives.
    /// </summary>
    internal enum ColorModel
    {
        Rgb,
        Gray,
        Cmyk,
		Lab,
		Indexed
    }

    // Description: The output color model.
    [Category("Settings")]
	[Description("The output colorspace.")]
    public ColorModel ColorSpace
    {
        // A null result counts as Rgb; otherwise the text is parsed ignoring case, so "cmyk"
        // yields Cmyk, and text matching no member makes Enum.Parse throw ArgumentException.
        get
        {
            string x = GetColorSpaceInternal();
            if (x == null)
                return ColorModel.Rgb;
            else
                return (ColorModel)(Enum.Parse(typeof(ColorModel), x, true));
        }
        set
        {
			// The member name is what gets sent, e.g. ColorModel.Lab becomes "Lab".
			SetColorSpaceInternal(value.ToString());
        }
    }

    /// <summary>
    /// Passes the color space name to the handle's SetProfile.
    /// </summary>
    private void SetColorSpaceInternal(string x)
    {
        handle.SetProfile(x);
        GC.KeepAlive(parent);
    }

    // Description: The output bits per color channel.
    [Category("Settings")]
	[Description("The output bits per color channel.")]
    public int BitsPerColor
    {
        set
        {
            handle.SetQuality(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: The number of colors in the output palette.
    [Category("Settings")]
	[Description("The number of colors in the palette for indexed color output.")]
	[Obsolete("Use \"doc.Palette = new XPalette(value);\" in preference to this property.")]
    public int PaletteSize
    {
        set
        {
            // Goes to SetPasses and is independent of the Palette property, which ApplyPalette
            // sends separately at save time.
            handle.SetPasses(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: The maximum number of threads that may be used in addition to the caller.
    [Category("Settings")]
	[Description("The number of extra threads (outside the parent thread) the Renderer is allowed to create.")]
    public int MaxConcurrency
    {
        set
        {
            // Forwarded to SetThreads as given, with no check on the value.
            handle.SetThreads(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: Whether to anti-alias text.
    [Category("Settings")]
	[Description("Whether to anti-alias text.")]
    public bool AntiAliasText
    {
        set
        {
            handle.SetAntialias(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: Whether to anti-alias polygons.
    [Category("Settings")]
	[Description("Whether to anti-alias polygons.")]
    public bool AntiAliasPolygons
    {
        set
        {
            handle.SetSharpen(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: Whether to anti-alias images.
    [Category("Settings")]
	[Description("Whether to anti-alias images.")]
    public bool AntiAliasImages
    {
        set
        {
            handle.SetDenoise(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: Whether to apply entire scene anti-aliasing.
    [Category("Settings")]
	[Description("Whether to apply entire scene anti-aliasing.")]
    public bool AntiAliasEntireScene
    {
        set
        {
            handle.SetFlatten(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: Method of preserving black in color transformations.
    [Category("Settings")]
	[Description("Method of preserving black in color transformations.")]
    public BlackPreservationMode PreserveK
    {
        set
        {
            // The enum is sent as its underlying integer value.
            handle.SetDepth((int)value);
            GC.KeepAlive(parent);
        }
    }

    // Description: Whether to preserve black in color transformations (see PreserveK).
    [Category("Settings")]
	[Description("Preserve Black in color transformations (see PreserveKOptions).")]
    public bool PreserveBlackInColorTransforms
    {
        set
        {
            handle.SetInvert(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: Whether to save the alpha channel.
    [Category("Settings")]
	[Description("Whether to save the alpha channel.")]
    public bool SaveAlpha
    {
        set
        {
            handle.SetPreview(value ? true : false);
            GC.KeepAlive(parent);
        }
    }

    // Description: Whether to allow resampling of images for vector-only output.
    [Category("Settings")]
	[Description("Whether to resize images for vector (emf, ps, etc.) output.")]
    public bool AllowResampleForVectorOutput
    {
        set
        {
            handle.SetGrayscale(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: The output file quality factor (0 to 100).
    [Category("Settings")]
	[Description("The output file quality factor for lossy compression (0 to 100).")]
    public int OutputQuality
    {
        set
        {
            // No range check is made here; the value goes to SetRotation exactly as passed, so
            // values outside 0 to 100 reach the native side unchanged.
            handle.SetRotation(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: The type of compression to prefer when saving.
    [Category("Settings")]
	[Description("The type of compression to prefer when saving.")]
    public CompressionPreference PreferredCompression
    {
        set
        {
            // Unlike most settings this goes to the parent's native document through an integer
            // setter rather than to the options handle.
            parent.nativeDocument.SetIntValue((int)value);
            GC.KeepAlive(parent);
        }
    }

    // Description: The minimum stroked line width.
    [Category("Settings")]
	[Description("The minimum stroked line width for output.")]
    public double MinimumLineWidth
    {
        set
        {
            handle.SetGamma(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: The minimum stroked line width (deprecated). 
    [Category("Settings")]
	[Description("The minimum stroked line width for output.")]
	[Obsolete("use MinimumLineWidth")]
    public double MinLineWidth
    {
        set
        {
            // Writes the same SetGamma setting as MinimumLineWidth, so whichever of the two is set
            // last wins.
            handle.SetGamma(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: Whether to append to (rather than overwrite) existing image files.
    [Category("Settings")]
	[Description("Whether to append to (rather than overwrite) existing image files.")]
    public bool AppendFile
    {
        set
        {
            // Also written to the parent's native document, not the handle.
            parent.nativeDocument.SetBoolFlag(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: The path to the default Gray ICC profile.
    [Category("Settings")]
	[Description("The path to the default Gray ICC color profile.")]
    public string DefaultGrayProfile
    {
        set
        {
            handle.SetAuthor(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: The path to the default RGB ICC profile.
    [Category("Settings")]
	[Description("The path to the default RGB ICC color profile.")]
    public string DefaultRgbProfile
    {
        set
        {
            handle.SetComment(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: The path to the default CMYK ICC profile.
    [Category("Settings")]
	[Description("The path to the default CMYK ICC color profile.")]
    public string DefaultCmykProfile
    {
        set
        {
            handle.SetCopyright(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: The path to the Output ICC profile.
    [Category("Settings")]
	[Description("The path to the Output ICC color profile.")]
    public string OutputProfile
    {
        set
        {
            handle.SetKeywords(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: Whether to apply overprint.
    [Category("Settings")]
	[Description("Whether to apply overprint.")]
    public bool ApplyOverprint
    {
        set
        {
            handle.SetAutoscale(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: Whether to render fields and annotations.
    [Category("Settings")]
	[Description("Whether to render fields and annotations.")]
    public bool RenderFieldsAndAnnotations
    {
        // One of the few readable settings: the getter asks the handle, so it reflects what the
        // native side holds, and GetAutoDetectMode reads it when extracting page text.
        get { bool v = handle.GetEmbed(); GC.KeepAlive(parent); return v; }
        set
        {
            handle.SetEmbed(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: The named separation.
    [Category("Settings")]
	[Description("The named separation.")]
    public string RenderSeparation
    {
        set
        {
            handle.SetLabel(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: Halftone type and options.
    [Category("Settings")]
	[Description("Halftone type and options.")]
    public string Halftone
    {
        set
        {
            handle.SetLocale(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: Whether to use embedded halftones.
    [Category("Settings")]
	[Description("Whether to use embedded halftones.")]
    public bool UseEmbeddedHalftones
    {
        set
        {
            handle.SetStrip(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: Whether pages should be automatically rotated.
    [Category("Settings")]
	[Description("Whether pages should be automatically rotated.")]
    public bool AllowPageRotationChangesByPdf
    {
        set
        {
            handle.SetProgressive(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: The number of strips to generate in TIFF output.
    [Category("Settings")]
	[Description("Number of strips to generate when writing a tiff file.")]
    public int NumberOfOutputStrips
    {
        set
        {
            handle.SetWidth(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: Whether to use large image output or not.
    [Category("Settings")]
	[Description("Whether to use large image output or not.")]
    public bool UseLargeImageOutput
    {
        set
        {
            handle.SetLossless(value);
            GC.KeepAlive(parent);
        }
    }

    // Description: The log for the last render.
    [Category("Settings")]
	[Description("The log for the last render.")]
    public string Log { get; }

    // Description: A collection of TIFF tags that should be written to the output file
    [Category("Settings")]
	[Description("A collection of TIFF tags that should be written to the output file")]
    public IDictionary<string, string> TiffTags
    {
        get
        {
            // The dictionary comes from the handle's GetMetadata and is returned as is.
            IDictionary<string, string> s = handle.GetMetadata();
            GC.KeepAlive(parent);
            return s;
        }
        set
        {
            handle.SetMetadata(value);
            GC.KeepAlive(parent);
        }
    }

	/// <summary>
	/// Returns the stored list itself, not a copy, so changes the caller makes before saving are
	/// what the save methods pass to SetTags.
	/// </summary>
	public IList<string> GetPageNumbers()
	{
		return NativeIndexList;
	}

	/// <summary>
	/// Stores the caller's list by reference; it reaches the handle only when a save method calls
	/// SetTags, and a null list is passed along unchanged.
	/// </summary>
	public void SetPageNumbers(IList<string> pageNumbers)
	{
		NativeIndexList = pageNumbers;
	}

	/// <summary>
	/// Writes through the same SetEncoding call that ApplyPalette uses, so any later save replaces
	/// this value with the palette encoding.
	/// </summary>
	internal void SetPreferredCompression(string compression)
	{
		handle.SetEncoding( compression );
		GC.KeepAlive( parent );
	}

	/// <summary>
	/// May be set to null; ApplyPalette then falls back to a fresh default PaletteSettings at save
	/// time.
	/// </summary>
	[Category("Settings"), Description("The palette used for reducing colors.")]
	public PaletteSettings Palette {
		get { return spot; }
		set { spot = value; }
	}

	internal void SetGamma( int value )
	{
		// Despite the name this writes SetHeight, not the handle's SetGamma used by
		// MinimumLineWidth.
		handle.SetHeight( value );
		GC.KeepAlive( parent );
	}

	internal void SetBackgroundColorSpace( string colorSpace )
	{
		handle.SetSoftware( colorSpace );
		GC.KeepAlive( parent );
	}

	internal void SetBackgroundValues( string colorValues )
	{
		handle.SetCreator( colorValues );
		GC.KeepAlive( parent );
	}

	internal void SetBackgroundColor( string color )
	{
		handle.SetDescription( color );
		GC.KeepAlive( parent );
	}

	internal void SetBackgroundOpacity( bool opacity )
	{
		handle.SetAscending( opacity );
		GC.KeepAlive( parent );
	}

	internal void SetReverseOrder( bool reverse )
	{
		handle.SetReverse( reverse );
		GC.KeepAlive( parent );
	}

	internal void SetRenderMode( string mode )
	{
		handle.SetMode( mode );
		GC.KeepAlive( parent );
	}

	internal void SetPaletteName( string palette )
	{
		handle.SetPalette( palette );
		GC.KeepAlive( parent );
	}

	[Category("Settings"), Description("Whether JPEG output should use progressive compression.")]
	public bool JpegProgressive
	{
		set {
			handle.SetTransparent( value );
			GC.KeepAlive(parent);
		}
	}

	internal void SetOutputResX(double outputResX)
	{
		handle.SetThreshold( outputResX );
		GC.KeepAlive( parent );
	}

	internal void SetOutputResY(double outputResY)
	{
		handle.SetRadius( outputResY );
		GC.KeepAlive( parent );
	}

	[Category("Settings"), Description("The default rendering intent.")]
	public RenderingIntent2 DefaultRenderingIntent
	{
		set {
			// The enum is sent as its integer value; the same cast is used for PngFilters and
			// Emulate below.
			handle.SetLayers((int)value);
			GC.KeepAlive( parent );
		}
	}

	[Category("Settings"), Description("Whether to allow the PDF to make changes to the rendering intent.")]
	public bool AllowPdfToSpecifyRenderingIntent
	{
		set {
			handle.SetDither( value );
			GC.KeepAlive( parent );
		}
	}

	[Category("Settings"), Description("The level of compression to apply when using Flate compression.")]
	public int FlateLevel
	{
		set {
			handle.SetColumns( value );
			GC.KeepAlive( parent );
		}
	}

	[Category("Settings"), Description("The types of PNG filters to use.")]
	public PngFiltersOption PngFilters
	{
		set {
			handle.SetRows( (int)value );
			GC.KeepAlive( parent );
		}
	}

	[Category("Settings"), Description("The rendering behavior that should be simulated.")]
	public EmulationSetting Emulate
	{
		set {
			handle.SetMargin( (int)value );
			GC.KeepAlive( parent );
		}
	}

	internal void SetPngBackground( int background )
	{
		handle.SetTiles( background );
		GC.KeepAlive( parent );
	}

	/// <summary>
	/// The native call reports failure through its out string: a non-empty message is turned into
	/// an IGException, while null or empty means success and the names array is returned.
	/// </summary>
	internal static string[] ListFloatToStringModes()
	{
		string exc = null;
		string[] res = NativeHandle5.GetNames(out exc);
		if (exc != null && exc.Length > 0)
			throw WebAlvetor.ImageGlue.Internal.IGException.Create(exc);
		return res;
	}

	/// <summary>
	/// Commits the values written to the handle; every image save path calls it after ApplyPalette
	/// and before ApplyBackgroundColor.
	/// </summary>
	internal void ApplySettings()
	{
		handle.Save();
		GC.KeepAlive( parent );
	}

	/// <summary>
	/// A non-blank override from GetPaletteOverride takes precedence over the Palette property;
	/// otherwise the palette, or a default one when Palette is null, is serialized and sent as the
	/// encoding.
	/// </summary>
	internal void ApplyPalette()
	{
		if (!String.IsNullOrWhiteSpace( GetPaletteOverride() ))
			handle.SetEncoding( GetPaletteOverride() );
		else {
			PaletteSettings palette = Palette;
			if (Palette == null)
				palette = new PaletteSettings();
			handle.SetEncoding( palette.Serialize() );
		}
		GC.KeepAlive( parent );
	}

	/// <summary>
	/// With no BackgroundColor set, a fixed resource string is sent in place of a color string.
	/// </summary>
	internal void ApplyBackgroundColor()
	{
		if (backgroundColor != null)
			handle.SetFilter( backgroundColor.ColorString );
		else
			handle.SetFilter( ManifestStrings.ResolveString( -42219006 ) );
		GC.KeepAlive( parent );
	}

	/// <summary>
	/// Decides whether format names a text output. The extension is taken from format, one
	/// resource-defined extension is first swapped for another, and TryParseTextFormat then picks
	/// the text format. On success ext receives the parent's page text in that format, not an
	/// extension, and the result is true; otherwise ext is null and false tells the caller to
	/// render an image.
	/// </summary>
	internal bool GetAutoDetectMode( string format, out string ext )
	{
		string testExt = Utilities.GetExtension( format );
		if (String.Compare( testExt, ManifestStrings.ResolveString( -42421645 ), StringComparison.OrdinalIgnoreCase ) == 0)
			testExt = ManifestStrings.ResolveString( -42057207 );
		PageRef.TextFormat textFormat = PageRef.TextFormat.Text;
		if (!PageRef.TryParseTextFormat( testExt, ref textFormat )) {
			ext = null;
			return false;
		}
		// The text output honours RenderFieldsAndAnnotations.
		ext = parent.GetPageText( textFormat, RenderFieldsAndAnnotations );
		return true;
	}

	[Category("Operation")]
	public byte[] SaveToBytes( string format )
	{
		// The page list is pushed first, so it is set on both the text path and the image path.
		handle.SetTags( NativeIndexList );
		string ext;
		if (GetAutoDetectMode( format, out ext )) {
			// Text formats return the page text as UTF-8 bytes and skip palette, settings and
			// background entirely.
			return Utilities.GetUtf8Bytes( ext, true );
		}
		// Palette and settings are sent and committed before the background color and the byte
		// extraction.
		ApplyPalette();
		ApplySettings();
		ApplyBackgroundColor();
		byte[] result = ImageGlueHelpers.ExtractBytes(parent.nativeDocument, format);
		GC.KeepAlive(parent);
		return result;
	}

    // Description: Save to a System.Drawing.Bitmap.
	[Category("Operation")]
	public System.Drawing.Bitmap SaveToBitmap()
	{
		// The same order as the other save paths: palette, commit, then background.
		handle.SetTags(NativeIndexList);
		ApplyPalette();
		ApplySettings();
		ApplyBackgroundColor();
		// There is no text-format check on this path, so the result is always rendered from the
		// native document.
		System.Drawing.Bitmap result = ImageGlueHelpers.CreateBitmapFromSource(parent.nativeDocument);
		GC.KeepAlive(parent);
		return result;
	}

    // Description: Save to a file.
	[Category("Operation")]
	public void SaveToFile(string path)
	{
		// The path serves both as the format for text detection and as the destination file.
		doSaveToFile(path, false, null, false);
	}

    // Description: Save to a stream.
	[Category("Operation")]
	public void SaveToFile(string format, System.IO.Stream stream)
	{
		// In this overload the format string travels in the path parameter of doSaveToFile.
		doSaveToFile(format, true, stream, false);
	}

	/// <summary>
	/// Shared by both SaveToFile overloads, which always pass false for
	/// emitRasterDataAsPDFFilterData. When isStream is true, path holds only a format and stream is
	/// the destination; otherwise path is the file to write and stream is ignored on entry.
	/// </summary>
	internal void doSaveToFile(string path, bool isStream, System.IO.Stream stream, bool emitRasterDataAsPDFFilterData)
	{
		handle.SetTags(NativeIndexList);
		string outputMode;
		if (GetAutoDetectMode( path, out outputMode )) {
			if (isStream) {
				// The caller's stream is written to but not closed.
				Utilities.WriteUtf8( outputMode, true, stream );
			} else {
				// File.Create replaces an existing file, and the using block closes it once the
				// text is written.
				System.IO.FileStream outputFile = System.IO.File.Create( path );
				stream = outputFile;
				using (outputFile) {
					Utilities.WriteUtf8( outputMode, true, stream );
				}
			}
			return;
		}
		// Same order as SaveToBytes before the native document is written out.
		ApplyPalette();
		ApplySettings();
		ApplyBackgroundColor();
		if (isStream)
			ImageGlueHelpers.SaveImageFile(parent.nativeDocument, path, stream, emitRasterDataAsPDFFilterData);
		else
			ImageGlueHelpers.SaveImageFile(parent.nativeDocument, path, emitRasterDataAsPDFFilterData);
		GC.KeepAlive(parent);
	}

	[Category("Operation"), Description("The background color against which content is rendered.")]
	public PdfColor BackgroundColor
	{
		get {
			return backgroundColor;
		}
		set {
			backgroundColor = value;
		}
	}

	[Category("Operation"), Description("Whether to use font hinting instructions")]
	public bool EnableFontHinting
	{
		get {
			// Stored as an integer under a resource-named key in the parent's info at index 0; any
			// non-zero value reads as true.
			return parent.GetInfoInt( 0, ManifestStrings.ResolveString( -42399484 ) ) != 0;
		}
		set {
			// Writes 1 or 0, so a value read back is normalised to true or false.
			parent.SetInfo( 0, ManifestStrings.ResolveString( -42399484 ), value ? 1 : 0 );
		}
	}

	
	/// <summary>
	/// Page-number list shared by reference with callers of SetPageNumbers; null until set.
	/// </summary>
	private IList<string> NativeIndexList;
	/// <summary>
	/// Owning document; its nativeDocument is the source of the handle and the target of the save
	/// helpers.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Document2 parent;
	/// <summary>
	/// Backs Palette; starts as a default PaletteSettings and is cleared by Dispose.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PaletteSettings spot;
    /// <summary>
    /// Backs BackgroundColor; null means ApplyBackgroundColor sends the resource default.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PdfColor backgroundColor;
    /// <summary>
    /// Native options handle received from the parent; reset to its default value by Dispose.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private RenderOptionsHandle handle;
}
