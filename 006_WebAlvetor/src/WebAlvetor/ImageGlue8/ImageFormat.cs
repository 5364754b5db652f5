/*
 * Keeps a fixed table of image and document formats, with two-way lookups between each format and
 * its file extensions and media types. Each static field builds one ImageFormat through the Create
 * overloads. The static constructor then registers the BaseFormats1 list into four dictionaries,
 * so lookups give results only after type initialization. Because Register overwrites entries, an
 * extension or media type shared by two formats ends up pointing to the one listed later. Lookups
 * by format use its Guid, and lookups by extension or media type lowercase the input before
 * matching.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ImageGlue8;

public class ImageFormat
{
    /// <summary>
    /// Formats built from a GDI+ Guid take their Name from the first extension without its dot, so
    /// Bmp and MemoryBmp are both named "BMP" and Jpeg is named "EXIF". The trailing flags are
    /// outputOnly, canSave and canRender, in that order.
    /// </summary>
    public static readonly ImageFormat Bmp = Create(System.Drawing.Imaging.ImageFormat.Bmp.Guid, new string[] { ".bmp", ".dib"  }, new string[] { "image/bmp", "image/x-bmp" }, false, false, true);
    public static readonly ImageFormat Emf = Create(System.Drawing.Imaging.ImageFormat.Emf.Guid, new string[] { ".emf" }, new string[] { "image/x-emf", "image/emf" }, false, false, true);
    /// <summary>
    /// Exif is output-only, so its CanImport is false. It shares ".exif" and "image/jpeg" with
    /// Jpeg, but its own Guid still maps to its own arrays in ToExensions and ToMediaTypes.
    /// </summary>
    public static readonly ImageFormat Exif = Create(System.Drawing.Imaging.ImageFormat.Exif.Guid, new string[] { ".exif"  }, new string[] { "image/jpeg" }, true, false, true);
    public static readonly ImageFormat Gif = Create(System.Drawing.Imaging.ImageFormat.Gif.Guid, new string[] { ".gif" }, new string[] { "image/gif" }, false, false, true);
    public static readonly ImageFormat Icon = Create(System.Drawing.Imaging.ImageFormat.Icon.Guid, new string[] { ".ico" }, new string[] { "image/ico", "image/x-icon" }, false, false, true);
    public static readonly ImageFormat Jpeg = Create(System.Drawing.Imaging.ImageFormat.Jpeg.Guid, new string[] { ".exif", ".jfif", ".jpeg", ".jpg", ".jpe", ".jfi" }, new string[] { "image/jpeg", "image/jpg" }, false, false, true);
    /// <summary>
    /// MemoryBmp is registered before Bmp with the same extensions and media types, so ".bmp",
    /// ".dib" and both bmp media types resolve to Bmp.
    /// </summary>
    public static readonly ImageFormat MemoryBmp = Create(System.Drawing.Imaging.ImageFormat.MemoryBmp.Guid, new string[] { ".bmp", ".dib" }, new string[] { "image/bmp", "image/x-bmp" }, true, false, true);
    public static readonly ImageFormat Png = Create(System.Drawing.Imaging.ImageFormat.Png.Guid, new string[] { ".png" }, new string[] { "image/png" }, false, false, true);
    public static readonly ImageFormat Tiff = Create(System.Drawing.Imaging.ImageFormat.Tiff.Guid, new string[] { ".tiff", ".tif" }, new string[] { "image/tiff", "image/tif" }, false, false, true);
    public static readonly ImageFormat Wmf = Create(System.Drawing.Imaging.ImageFormat.Wmf.Guid, new string[] { ".wmf", ".wm" }, new string[] { "image/wmf" }, true, false, true);

    /// <summary>
    /// _namespace must stay declared above the name-based formats. Static field initializers run in
    /// textual order, and Create(string, ...) reads _namespace to derive each Guid.
    /// </summary>
    private static readonly Guid _namespace = new Guid("{BBB289DC-CFDA-4E96-B889-314E0B78E397}");
    public static readonly ImageFormat Pdf = Create("PDF", new string[] { ".pdf", ".ai" }, new string[] { "application/pdf" }, false, true, false);
    public static readonly ImageFormat Xps = Create("XPS", new string[] { ".xps", ".oxps" }, new string[] { "application/oxps", "application/vnd.ms-xpsdocument" }, false, true, false);
    public static readonly ImageFormat Ps = Create("PS", new string[] { ".ps" }, new string[] { "application/postscript" }, false, true, false);
    public static readonly ImageFormat Eps = Create("EPS", new string[] { ".eps", ".epsi", ".epsf" }, new string[] { "application/postscript", "image/x-eps", "image/x-epsf", "image/x-epsi" }, false, false, true);
    public static readonly ImageFormat Docx = Create("DOCX", new string[] { ".docx", ".dotx" }, new string[] { "application/vnd.openxmlformats-officedocument.wordprocessingml.document" }, true, true, false);
    public static readonly ImageFormat Html = Create("HTML", new string[] { ".htm", ".html" }, new string[] { "text/html" }, true, true, false);
    public static readonly ImageFormat Swf = Create("SWF", new string[] { ".swf" }, new string[] { "application/x-shockwave-flash" }, false, true, false);
    public static readonly ImageFormat Jp2 = Create("JP2", new string[] { ".jp2", ".jpm" }, new string[] { "image/jp2", "image/jpm" }, false, false, true);
    public static readonly ImageFormat Psd = Create("PSD", new string[] { ".psd", ".psb" }, new string[] { "image/x-photoshop" }, false, false, true);
    public static readonly ImageFormat WebP = Create("WebP", new string[] { ".webp" }, new string[] { "image/webp" }, false, false, true);
    public static readonly ImageFormat Heif = Create("HEIF", new string[] { ".heif", ".heic" }, new string[] { "image/heif" }, false, false, true);
    public static readonly ImageFormat JpegXR = Create("JXR", new string[] { ".jpegxr", ".wmp", ".jxr" }, new string[] { "image/vnd.ms-photo" }, false, false, true);
    public static readonly ImageFormat Svg = Create("SVG", new string[] { ".svgz", ".svg" }, new string[] { "image/svg+xml" }, false, false, true);
    public static readonly ImageFormat Text = Create(ManifestStrings.ResolveString(-42057207), new string[] { ManifestStrings.ResolveString(-42175600) }, new string[] { ManifestStrings.ResolveString(-42340097) }, false, false, true);

    /// <summary>
    /// Only Register fills these maps. They are initialized after the format fields but before the
    /// static constructor body, which is where registration happens.
    /// </summary>
    private static Dictionary<string, ImageFormat> _extensionToFormat = new();
    private static Dictionary<string, ImageFormat> _mediaTypeToFormat = new();
    private static Dictionary<Guid, string[]> _formatToExtensions = new();
    private static Dictionary<Guid, string[]> _formatToMediaTypes = new();

    private ImageFormat() { }

    public ImageFormat(Guid guid) { Guid = guid; }

    public Guid Guid { get; private set; }

    internal string Name { get; private set; }

    internal bool CanSave { get; private set; }
    internal bool CanRender { get; private set; }

    internal bool CanImport { get; private set; }

    internal string[] Extensions { get; private set; }

    internal string[] MediaTypes { get; private set; }

    static ImageFormat()
    {
        foreach (var format in BaseFormats1())
            Register(format);
    }

    /// <summary>
    /// The Guid is computed from _namespace and the given name, and the name is also kept as Name.
    /// </summary>
    internal static ImageFormat Create(string name, string[] extensions, string[] mediaTypes, bool outputOnly, bool canSave, bool canRender)
    {
        return Create(GeneralUtilities.CreateNameBasedGuid(_namespace, name), name, extensions, mediaTypes, outputOnly, canSave, canRender);
    }

    /// <summary>
    /// The first extension must exist and start with a dot, because Substring(1) drops its first
    /// character, e.g. ".tiff" gives "TIFF". An empty extensions array throws on extensions[0].
    /// </summary>
    internal static ImageFormat Create(Guid guid, string[] extensions, string[] mediaTypes, bool outputOnly, bool canSave, bool canRender)
    {
        return Create(guid, extensions[0].Substring(1).ToUpperInvariant(), extensions, mediaTypes, outputOnly, canSave, canRender);
    }

    /// <summary>
    /// outputOnly is stored inverted as CanImport, while canSave and canRender are copied as given.
    /// </summary>
    internal static ImageFormat Create(Guid guid, string name, string[] extensions, string[] mediaTypes, bool outputOnly, bool canSave, bool canRender)
    {
        return new ImageFormat(guid) { Guid = guid, Name = name, CanSave = canSave, CanRender = canRender, CanImport = !outputOnly, Extensions = extensions, MediaTypes = mediaTypes };
    }

    internal static ImageFormat[] BaseFormats1()
    {
        // Position in this array decides shared keys. Exif comes before Jpeg, so ".exif" and
        // "image/jpeg" resolve to Jpeg, and Ps comes before Eps, so "application/postscript"
        // resolves to Eps.
        return new ImageFormat[]
        {
            MemoryBmp, Bmp, Emf, Exif, Gif, Icon, Jpeg, Png, Tiff, Wmf,
            Pdf, Xps, Ps, Eps, Docx, Html, Swf,
            Jp2, Psd, WebP, Heif, JpegXR, Svg, Text
        };
    }

    /// <summary>
    /// The lookup goes by Guid rather than by reference, so an ImageFormat made with the public
    /// Guid constructor resolves the same as the matching static field. An unregistered Guid gives
    /// null.
    /// </summary>
    public static string[] ToExensions(ImageFormat format)
    {
        string[] result;
        _formatToExtensions.TryGetValue(format.Guid, out result);
        return result;
    }

    public static string[] ToMediaTypes(ImageFormat format)
    {
        string[] result;
        _formatToMediaTypes.TryGetValue(format.Guid, out result);
        return result;
    }

    /// <summary>
    /// Returns the first registered extension, e.g. ".exif" for Jpeg and ".tiff" for Tiff, or null
    /// when the format has none.
    /// </summary>
    public static string ToExension(ImageFormat format)
    {
        var result = ToExensions(format);
        if (result == null || result.Length == 0)
            return null;
        else return result[0];
    }

    /// <summary>
    /// Uses the same first-entry rule for media types, so Jpeg gives "image/jpeg" and Xps gives
    /// "application/oxps".
    /// </summary>
    public static string ToMediaType(ImageFormat format)
    {
        var result = ToMediaTypes(format);
        if (result == null || result.Length == 0)
            return null;
        else return result[0];
    }

    /// <summary>
    /// Keys keep their leading dot, so "jpg" finds nothing while ".JPG" finds Jpeg after
    /// lowercasing. A null argument throws on ToLowerInvariant.
    /// </summary>
    public static ImageFormat FromExtension(string extension)
    {
        ImageFormat result = null;
        _extensionToFormat.TryGetValue(extension.ToLowerInvariant(), out result);
        return result;
    }

    public static ImageFormat FromMediaType(string mediaType)
    {
        ImageFormat result = null;
        _mediaTypeToFormat.TryGetValue(mediaType.ToLowerInvariant(), out result);
        return result;
    }

    /// <summary>
    /// Only inputs longer than four bytes are tested. The checks run in the order below, the first
    /// helper that matches decides the result, and the result is null when none matches.
    /// </summary>
    private static ImageFormat FromHeader(byte[] data)
    {
        if (data != null && data.Length > 4)
        {
            if (ImageGlueHelpers.IsTiffOrBmpSignature(data)) return ImageFormat.Pdf;
            if (ImageGlueHelpers.IsEpsFile(data)) return ImageFormat.Eps;
            if (ImageGlueHelpers.IsMpegFile(data)) return ImageFormat.Jpeg;
            if (ImageGlueHelpers.IsTextSignatureOne(data)) return ImageFormat.Psd;
            if (ImageGlueHelpers.IsTiffHeader(data)) return ImageFormat.Tiff;
            if (ImageGlueHelpers.IsTextSignatureTwo(data)) return ImageFormat.Png;
        }
        return null;
    }

    /// <summary>
    /// Each call overwrites earlier entries for the same extension, media type or Guid. A null
    /// Extensions or MediaTypes array leaves both maps of that kind untouched.
    /// </summary>
    internal static void Register(ImageFormat format)
    {
        if (format.Extensions != null)
        {
            foreach (var extension in format.Extensions)
            {
                _extensionToFormat[extension] = format;
            }
            _formatToExtensions[format.Guid] = format.Extensions;
        }
        if (format.MediaTypes != null)
        {
            foreach (var mediaType in format.MediaTypes)
            {
                _mediaTypeToFormat[mediaType] = format;
            }
            _formatToMediaTypes[format.Guid] = format.MediaTypes;
        }
    }
}
