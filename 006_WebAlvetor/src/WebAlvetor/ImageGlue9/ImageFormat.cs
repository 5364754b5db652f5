using System;
using System.Collections.Generic;
using System.Drawing.Imaging;

namespace WebAlvetor.ImageGlue9;

/// <summary>
/// Identifies a file format: both the encoding of the binary data, and the
/// conceptual type of the content, such as standard photo output.
/// </summary>
/// <remarks>
/// <para>This class can be used by application code for both media input and out.</para>
/// </remarks>
public class ImageFormat
{
  /// <summary>
  /// Built-in formats reuse the System.Drawing format Guid, so a Guid from a System.Drawing image
  /// compares equal to these. The name comes from the first extension.
  /// </summary>
  public static readonly ImageFormat Bmp = Create(System.Drawing.Imaging.ImageFormat.Bmp.Guid, new[] { ManifestStrings.ResolveString(-42287554), ManifestStrings.ResolveString(-42336808) }, new[] { ManifestStrings.ResolveString(-42336810), ManifestStrings.ResolveString(-42339802) }, false, false, true);

  public static readonly ImageFormat Emf = Create(System.Drawing.Imaging.ImageFormat.Emf.Guid, new[] { ManifestStrings.ResolveString(-42287563) }, new[] { ManifestStrings.ResolveString(-42339828), ManifestStrings.ResolveString(-42339812) }, false, false, true);
  public static readonly ImageFormat Exif = Create(System.Drawing.Imaging.ImageFormat.Exif.Guid, new[] { ManifestStrings.ResolveString(-42287510) }, new[] { ManifestStrings.ResolveString(-42207313) }, true, false, true);
  public static readonly ImageFormat Gif = Create(System.Drawing.Imaging.ImageFormat.Gif.Guid, new[] { ManifestStrings.ResolveString(-42287616) }, new[] { ManifestStrings.ResolveString(-42342392) }, false, false, true);
  public static readonly ImageFormat Icon = Create(System.Drawing.Imaging.ImageFormat.Icon.Guid, new[] { ManifestStrings.ResolveString(-42287585) }, new[] { ManifestStrings.ResolveString(-42339713), ManifestStrings.ResolveString(-42339774) }, false, false, true);
  public static readonly ImageFormat Jpeg = Create(System.Drawing.Imaging.ImageFormat.Jpeg.Guid, new[] { ManifestStrings.ResolveString(-42287510), ManifestStrings.ResolveString(-42287442), ManifestStrings.ResolveString(-42339667), ManifestStrings.ResolveString(-42287534), ManifestStrings.ResolveString(-42339656), ManifestStrings.ResolveString(-42339657) }, new[] { ManifestStrings.ResolveString(-42207313), ManifestStrings.ResolveString(-42339710) }, false, false, true);
  /// <summary>
  /// MemoryBmp has the same extension and media type lists as Bmp. Register runs in BaseFormats
  /// order, so extension and media type lookups for these keys end on Bmp.
  /// </summary>
  public static readonly ImageFormat MemoryBmp = Create(System.Drawing.Imaging.ImageFormat.MemoryBmp.Guid, new[] { ManifestStrings.ResolveString(-42287554), ManifestStrings.ResolveString(-42336808) }, new[] { ManifestStrings.ResolveString(-42336810), ManifestStrings.ResolveString(-42339802) }, true, false, true);
  public static readonly ImageFormat Png = Create(System.Drawing.Imaging.ImageFormat.Png.Guid, new[] { ManifestStrings.ResolveString(-42287519) }, new[] { ManifestStrings.ResolveString(-42207393) }, false, false, true);
  public static readonly ImageFormat Tiff = Create(System.Drawing.Imaging.ImageFormat.Tiff.Guid, new[] { ManifestStrings.ResolveString(-42287492), ManifestStrings.ResolveString(-42287430) }, new[] { ManifestStrings.ResolveString(-42207300), ManifestStrings.ResolveString(-42339696) }, false, false, true);
  public static readonly ImageFormat Wmf = Create(System.Drawing.Imaging.ImageFormat.Wmf.Guid, new[] { ManifestStrings.ResolveString(-42287541), ManifestStrings.ResolveString(-42339612) }, new[] { ManifestStrings.ResolveString(-42339597) }, true, false, true);

  /// <summary>
  /// This is the namespace for name-based Guids. Changing it changes the Guid of every format
  /// created from a name, and any stored Guid would stop matching.
  /// </summary>
  private static readonly Guid _namespace = new Guid("{9C15A0BC-AE8E-4AEF-B4F1-F55C07117B70}");

  /// <summary>
  /// From here on, the display name is also the input to the Guid. Editing a name string changes
  /// that format's Guid. This field must stay below _namespace: field initializers run in text
  /// order, and an earlier field would read an unset, empty namespace.
  /// </summary>
  public static readonly ImageFormat Pdf = Create("PDF", new[] { ".pdf", ".ai" }, new[] { "application/pdf" }, outputOnly: false, canSave: true, canRender: false);
  public static readonly ImageFormat Xps = Create("Microsoft XML Paper Specification", new[] { ".xps", ".oxps" }, new[] { "application/vnd.ms-xpsdocument", "application/oxps" }, outputOnly: false, canSave: true, canRender: false);
  public static readonly ImageFormat Ps = Create("PostScript", new[] { ".ps" }, new[] { "application/postscript" }, outputOnly: false, canSave: true, canRender: false);
  public static readonly ImageFormat Eps = Create("Encapsulated PostScript", new[] { ".eps", ".epsf", ".epsi" }, new[] { "image/eps", "image/x-eps", "image/x-epsf", "image/x-epsi" }, outputOnly: false, false, canRender: true);
  public static readonly ImageFormat Docx = Create("Microsoft Word Open XML Format", new[] { ".docx", ".dotx" }, new[] { "application/vnd.openxmlformats-officedocument.wordprocessingml.document" }, true, true, false);
  public static readonly ImageFormat Html = Create("Hyper Text Markup Language", new[] { ".html", ".htm" }, new[] { "text/html" }, true, true, false);
  public static readonly ImageFormat Swf = Create("Shockwave Flash", new[] { ".swf" }, new[] { "application/x-shockwave-flash" }, false, true, false);
  public static readonly ImageFormat Jp2 = Create("JPEG 2000 File Format Syntax", new[] { ".jp2", ".j2k" }, new[] { "image/jp2", "image/jpeg2000" }, false, false, true);
  public static readonly ImageFormat Psd = Create("Photoshop Document", new[] { ".psd", ".psb" }, new[] { "image/vnd.adobe.photoshop" }, outputOnly: false, false, true);
  public static readonly ImageFormat WebP = Create("Web Picture format", new[] { ".webp" }, new[] { "image/webp" }, outputOnly: false, false, true);
  public static readonly ImageFormat Heif = Create("High Efficiency Image File Format", new[] { ManifestStrings.ResolveString(-42340273), ManifestStrings.ResolveString(-42340261) }, new[] { "image/heif" }, false, false, true);
  public static readonly ImageFormat JpegXR = Create("JPEG XR formatt", new[] { ".wdp", ".hdp", ".jxr" }, new[] { "image/vnd.ms-photo" }, false, false, true);
  public static readonly ImageFormat Svg = Create("Scalable Vector Graphics", new[] { ".svg", ".svgz" }, new[] { "image/svg+xml" }, false, false, true);

  /// <summary>
  /// Text is registered like the others, so ".txt" and "text/plain" resolve through FromExtension
  /// and FromMediaType.
  /// </summary>
  public static readonly ImageFormat Text = Create("Plain text", new[] { ".txt" }, new[] { "text/plain" }, false, false, true);

  /// <summary>
  /// These maps are filled by the static constructor, which runs after every field initializer
  /// above. Registering from a field initializer instead would meet null dictionaries.
  /// </summary>
  private static Dictionary<string, ImageFormat> _extensionToFormat = new();
  private static Dictionary<string, ImageFormat> _mediaTypeToFormat = new();
  private static Dictionary<Guid, string[]> _formatToExtensions = new();
  private static Dictionary<Guid, string[]> _formatToMediaTypes = new();

  private ImageFormat()
  {
  }

  /// <summary>Initializes a new instance of the <see cref="ImageFormat" /> class.</summary>
  /// <param name="guid">The <see cref="System.Guid" /> structure specifying the ID of this <see cref="ImageFormat" />.</param>
  public ImageFormat(Guid guid)
  {
    Guid = guid;
  }

  /// <summary>
  /// Runs once per process, after all static fields are set. Formats registered later through
  /// Register can overwrite these keys.
  /// </summary>
  static ImageFormat()
  {
    foreach (var format in BaseFormats())
      Register(format);
  }

  /// <summary>
  /// Gets the <see cref="Guid" /> structure specifying the ID of this <see cref="ImageFormat" />.
  /// </summary>
  public Guid Guid { get; private set; }

  internal string Name { get; private set; }

  internal bool CanSave { get; private set; }
  internal bool CanRender { get; private set; }
  internal bool CanImport { get; private set; }

  internal string[] Extensions { get; private set; }
  internal string[] MediaTypes { get; private set; }

  /// <summary>
  /// The Guid is derived from the name, so the same name always yields the same Guid across runs.
  /// </summary>
  internal static ImageFormat Create(string name, string[] extensions, string[] mediaTypes, bool outputOnly, bool canSave, bool canRender)
  {
    // outputOnly is passed on and inverted into CanImport.
    return Create(GeneralUtilities.CreateNameBasedGuid(_namespace, name), name, extensions, mediaTypes, outputOnly, canSave, canRender);
  }

  /// <summary>
  /// The extensions array must hold at least one entry, and the first entry must start with a dot.
  /// Otherwise Substring or the indexer throws.
  /// </summary>
  internal static ImageFormat Create(Guid guid, string[] extensions, string[] mediaTypes, bool outputOnly, bool canSave, bool canRender)
  {
    // For example, a first extension of ".png" gives the name "PNG".
    return Create(guid, extensions[0].Substring(1).ToUpperInvariant(), extensions, mediaTypes, outputOnly, canSave, canRender);
  }

  /// <summary>
  /// The constructor already sets Guid, and the initializer sets it again to the same value.
  /// outputOnly is stored inverted as CanImport.
  /// </summary>
  internal static ImageFormat Create(Guid guid, string name, string[] extensions, string[] mediaTypes, bool outputOnly, bool canSave, bool canRender)
  {
    return new ImageFormat(guid)
    {
      Guid = guid,
      Name = name,

      CanSave = canSave,
      CanRender = canRender,
      CanImport = !outputOnly,

      Extensions = extensions,
      MediaTypes = mediaTypes
    };
  }

  /// <summary>
  /// The order matters. When two formats share an extension or media type, the one listed later
  /// wins the lookup.
  /// </summary>
  internal static ImageFormat[] BaseFormats() => [MemoryBmp, Bmp, Emf, Exif, Gif, Icon, Jpeg, Png, Tiff, Wmf, Pdf, Xps, Ps, Eps, Docx, Html, Swf, Jp2, Psd, WebP, Heif, JpegXR, Svg, Text];

  /// <summary>
  /// Gets an array of strings that are filename extensions for the specified <see cref="ImageFormat" />.
  /// </summary>
  public static string[] ToExensions(ImageFormat format)
  {
    string[] result = null;
    // The lookup is by Guid, so a new ImageFormat(guid) with a registered Guid finds the same
    // lists as the static instance.
    _formatToExtensions.TryGetValue(format.Guid, out result);
    return result;
  }

  /// <summary>
  /// Gets an array of strings that are media (MIME) types for the specified <see cref="ImageFormat" />.
  /// </summary>
  public static string[] ToMediaTypes(ImageFormat format)
  {
    string[] result = null;
    _formatToMediaTypes.TryGetValue(format.Guid, out result);
    return result;
  }

  /// <summary>
  /// Gets a string containing a filename extension for the specified <see cref="ImageFormat" />.
  /// </summary>
  public static string ToExension(ImageFormat format)
  {
    // The first extension counts as the preferred one. A null or empty list gives null, never an
    // exception.
    var extensions = ToExensions(format);
    if (extensions == null || extensions.Length == 0)
      return null;

    return extensions[0];
  }

  /// <summary>
  /// Gets a string containing a media (MIME) type for the specified <see cref="ImageFormat" />.
  /// </summary>
  public static string ToMediaType(ImageFormat format)
  {
    // The first media type counts as the preferred one. It falls back to null just as ToExension
    // does.
    var mediaTypes = ToMediaTypes(format);
    if (mediaTypes == null || mediaTypes.Length == 0)
      return null;

    return mediaTypes[0];
  }

  /// <summary>
  /// Gets the corresponding <see cref="ImageFormat" /> instance, given a filename extension. The
  /// extension must start with a dot followed by lowercase characters, e.g., ".png".
  /// </summary>
  public static ImageFormat FromExtension(string extension)
  {
    ImageFormat format = null;
    // Keys are stored exactly as registered and only the query is lowercased. A registered key
    // with uppercase letters could therefore never be found. A null extension throws here.
    _extensionToFormat.TryGetValue(extension.ToLowerInvariant(), out format);
    return format;
  }

  /// <summary>
  /// Gets the corresponding <see cref="ImageFormat" /> instance, given a media (MIME) type. The
  /// media type must be lowercase characters, e.g., "image/png".
  /// </summary>
  public static ImageFormat FromMediaType(string mediaType)
  {
    ImageFormat format = null;
    // The same rule applies as for extensions. The query is lowercased, so mixed-case input still
    // matches lowercase keys.
    _mediaTypeToFormat.TryGetValue(mediaType.ToLowerInvariant(), out format);
    return format;
  }

  private static ImageFormat FromHeader(byte[] data)
  {
    // Needs more than 4 bytes. Shorter or null data always gives null.
    if (data != null && data.Length > 4)
    {
      // The checks run in order and the first match wins, so their order decides which format an
      // ambiguous header gets.
      if (ImageGlueHelpers.IsTiffOrBmpSignature(data))
        return Pdf;

      if (ImageGlueHelpers.IsEpsFile(data))
        return Eps;

      if (ImageGlueHelpers.IsMpegFile(data))
        return Jpeg;

      if (ImageGlueHelpers.IsTextSignatureOne(data))
        return Psd;

      if (ImageGlueHelpers.IsTiffHeader(data))
        return Tiff;

      if (ImageGlueHelpers.IsTextSignatureTwo(data))
        return Png;
    }
    return null;
  }

  /// <summary>
  /// A later registration overwrites earlier entries for the same extension, media type or Guid.
  /// The stored arrays are the format's own, not copies.
  /// </summary>
  internal static void Register(ImageFormat format)
  {
    if (format.Extensions != null)
    {
      // Entries are stored exactly as given, so the lowercase lookups in FromExtension and
      // FromMediaType rely on lowercase entries here.
      foreach (var extension in format.Extensions)
        _extensionToFormat[extension] = format;

      _formatToExtensions[format.Guid] = format.Extensions;
    }

    if (format.MediaTypes != null)
    {
      foreach (var mediaType in format.MediaTypes)
        _mediaTypeToFormat[mediaType] = format;

      _formatToMediaTypes[format.Guid] = format.MediaTypes;
    }
  }
}
