/*
 * Collects the options for exporting one canvas, fills them from a key/value option string, and
 * writes the canvas to a file or to a byte array. ApplyOptions sends each recognised key to a
 * setter. The profile-path setters pass through ResolveProfilePath and throw when it rejects a
 * path. SaveToFile and SaveToBytes choose a route by extension: document formats wrap the canvas
 * document as an image in a new Document2, and every other format goes through PrepareDocument.
 * PrepareDocument copies the settings onto the canvas document's PdfOptionsProperty, which then
 * does the save. Alongside sit a table of four-character codes, a rectangle list converter, a
 * parser for four space-separated numbers, and a struct that owns a native render reference.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Collections;
using WebAlvetor.ImageGlue6;
using System.IO;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Mutable export options bound to one Canvas. Defaults come from the field initialisers, and the
/// constructor then copies bit depth and dither from the canvas. Saving is not read-only:
/// SaveToFile can resize a zero-sized canvas, and PrepareDocument rewrites the canvas document's
/// draw rectangle and output options. PrepareDocument also turns useBackground on whenever a
/// background color is set.
/// </summary>
internal sealed class ExportSettings
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Canvas canvas;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool dither;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string backgroundColor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool progressive;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool useBackground;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int frames;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool optimize;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string profileName;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double quality = 50;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int bitDepth = 32;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string creator = string.Empty;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double horizontalResolution = 72;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private double verticalResolution = 72;
    private ColorSpace2 colorSpace = ColorSpace2.DeviceRGB;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string printProfilePath = ManifestStrings.ResolveString(-42383800);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string deviceProfilePath = ManifestStrings.ResolveString(-42383800);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string sourceProfilePath = ManifestStrings.ResolveString(-42383800);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string targetProfilePath = ManifestStrings.ResolveString(-42383800);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string embeddedProfilePath = ManifestStrings.ResolveString(-42383800);
    /// <summary>
    /// PrepareDocument compares this against its list of monochrome templates and also passes it on
    /// through SetPaletteName.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string metadataTemplate = ManifestStrings.ResolveString(-42397502);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string author = string.Empty;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string title = string.Empty;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string subject = string.Empty;
    /// <summary>
    /// The canvas must be non-null, because its BitDepth is read straight away and a null would
    /// throw NullReferenceException here.
    /// </summary>
    internal ExportSettings(Canvas doc)
    {
        canvas = doc;
        SetBitDepth(canvas.BitDepth);
        SetDither(canvas.Dither);
    }
    public Canvas GetCanvas()
    {
        return canvas;
    }
    public double GetQuality()
    {
        return quality;
    }
    /// <summary>
    /// Clamps instead of rejecting. For example, -5 is stored as 0, 150 as 100, and 72.4 unchanged.
    /// A NaN fails both comparisons and is stored as it is.
    /// </summary>
    public void SetQuality(double quality)
    {
        if (quality < 0)
        {
            this.quality = 0;
        }
        else if (quality > 100)
        {
            this.quality = 100;
        }
        else
        {
            this.quality = quality;
        }
    }
    public int GetBitDepth()
    {
        return bitDepth;
    }
    /// <summary>
    /// Stores any value without checking it. Only 1 has a special meaning later, in
    /// PrepareDocument.
    /// </summary>
    public void SetBitDepth(int bitDepth)
    {
        this.bitDepth = bitDepth;
    }
    public string GetCreator()
    {
        return creator;
    }
    public void SetCreator(string name)
    {
        creator = name;
    }
    public bool GetDither()
    {
        return dither;
    }
    public void SetDither(bool value)
    {
        dither = value;
    }
    public string GetBackgroundColor()
    {
        return backgroundColor;
    }
    public void SetBackgroundColor(string value)
    {
        backgroundColor = value;
    }
    public bool GetProgressive()
    {
        return progressive;
    }
    public void SetProgressive(bool value)
    {
        progressive = value;
    }
    public bool GetUseBackground()
    {
        return useBackground;
    }
    public void SetUseBackground(bool value)
    {
        useBackground = value;
    }
    public double GetHorizontalResolution()
    {
        return horizontalResolution;
    }
    public void SetHorizontalResolution(double value)
    {
        horizontalResolution = value;
    }
    public double GetVerticalResolution()
    {
        return verticalResolution;
    }
    public void SetVerticalResolution(double value)
    {
        verticalResolution = value;
    }
    public ColorSpace2 GetColorSpace()
    {
        return colorSpace;
    }
    public void SetColorSpace(ColorSpace2 value)
    {
        colorSpace = value;
    }
    public string GetPrintProfilePath()
    {
        return printProfilePath;
    }
    /// <summary>
    /// The path is resolved before it is stored. On success the field receives the resolved form,
    /// such as a full path or a store-prefixed path, not the argument. On failure
    /// ResolveProfilePath leaves the argument unchanged, so the error message shows the text the
    /// caller gave.
    /// </summary>
    public void SetPrintProfilePath(string path)
    {
        if (ResolveProfilePath(ref path))
        {
            printProfilePath = path;
        }
        else
        {
            throw IGException.Create(string.Format(ManifestStrings.ResolveString(-42397475), path));
        }
    }
    internal string GetDeviceProfilePath()
    {
        return deviceProfilePath;
    }
    /// <summary>
    /// Follows the same resolve-then-store-or-throw rule as SetPrintProfilePath. The only caller
    /// shown is ApplyOptions.
    /// </summary>
    internal void SetDeviceProfilePath(string path)
    {
        if (ResolveProfilePath(ref path))
        {
            deviceProfilePath = path;
        }
        else
        {
            throw IGException.Create(string.Format(ManifestStrings.ResolveString(-42397475), path));
        }
    }
    public string GetSourceProfilePath()
    {
        return sourceProfilePath;
    }
    /// <summary>
    /// Follows the same resolve-then-store-or-throw rule as SetPrintProfilePath.
    /// </summary>
    public void SetSourceProfilePath(string path)
    {
        if (ResolveProfilePath(ref path))
        {
            sourceProfilePath = path;
        }
        else
        {
            throw IGException.Create(string.Format(ManifestStrings.ResolveString(-42397475), path));
        }
    }
    public string GetTargetProfilePath()
    {
        return targetProfilePath;
    }
    /// <summary>
    /// Follows the same resolve-then-store-or-throw rule as SetPrintProfilePath.
    /// </summary>
    public void SetTargetProfilePath(string path)
    {
        if (ResolveProfilePath(ref path))
        {
            targetProfilePath = path;
        }
        else
        {
            throw IGException.Create(string.Format(ManifestStrings.ResolveString(-42397475), path));
        }
    }
    public string GetEmbeddedProfilePath()
    {
        return embeddedProfilePath;
    }
    /// <summary>
    /// Follows the same resolve-then-store-or-throw rule as SetPrintProfilePath.
    /// </summary>
    public void SetEmbeddedProfilePath(string path)
    {
        if (ResolveProfilePath(ref path))
        {
            embeddedProfilePath = path;
        }
        else
        {
            throw IGException.Create(string.Format(ManifestStrings.ResolveString(-42397475), path));
        }
    }
    public string GetMetadataTemplate()
    {
        return metadataTemplate;
    }
    public void SetMetadataTemplate(string value)
    {
        metadataTemplate = value;
    }
    public int GetFrames()
    {
        return frames;
    }
    public void SetFrames(int value)
    {
        frames = value;
    }
    public string GetAuthor()
    {
        return author;
    }
    public void SetAuthor(string value)
    {
        author = value;
    }
    public string GetTitle()
    {
        return title;
    }
    public void SetTitle(string value)
    {
        title = value;
    }
    public string GetSubject()
    {
        return subject;
    }
    public void SetSubject(string value)
    {
        subject = value;
    }
    public bool GetOptimize()
    {
        return optimize;
    }
    public void SetOptimize(bool value)
    {
        optimize = value;
    }
    public string GetProfileName()
    {
        return profileName;
    }
    public void SetProfileName(string value)
    {
        profileName = value;
    }
    /// <summary>
    /// Writes the canvas to disk. The path is made absolute first, so relative input works and the
    /// later path != workPath test compares like with like. With profileName set to, say, "tif",
    /// Path.ChangeExtension produces a temporary name ending in ".tif". The data is saved there and
    /// then moved over the target. Only IGException is caught and rethrown with the same message;
    /// IO exceptions from Delete or Move pass through unchanged.
    /// </summary>
    internal void SaveToFile(string path)
    {
        try
        {
            path = Path.GetFullPath(path);
            string workPath = string.IsNullOrEmpty(GetProfileName()) ? path : Path.ChangeExtension(new TempFile().GetPath(), GetProfileName());
            // A zero dimension becomes 256 before rendering. The change stays on the canvas after
            // the save returns.
            if (GetCanvas().Width == 0)
            {
                GetCanvas().SetWidth(256, false);
            }
            if (GetCanvas().Height == 0)
            {
                GetCanvas().SetHeight(256, false);
            }
            // The route depends on the extension of the path actually written, so with a profile
            // name the temporary extension wins over the target's.
            if (IsDocumentFormat(workPath))
            {
                Document2 document = new Document2();
                // The new document takes its draw rectangle from the canvas document's rectangle
                // after passing it through CoordinateTransform.LoadTransform.
                document.DrawRectangle.Text = CoordinateTransform.LoadTransform(GetCanvas().Doc.DrawRectangle.Text).Text;
                // Places the whole canvas document as an image in the same rectangle, so the
                // wrapper document matches the source's geometry.
                document.AddImage(GetCanvas().Doc, 1, GetCanvas().Doc.DrawRectangle);
                document.Save(workPath);
            }
            else
            {
                // The file-path variant: PrepareDocument takes the extension directly from
                // workPath.
                PrepareDocument(workPath, false);
                GetCanvas().Doc.PdfOptionsProperty.SaveToFile(workPath);
            }
            // True only when a temporary file was used, meaning a profile name was set.
            if (path != workPath)
            {
                // File.Delete does nothing if the file is absent, so a first export works.
                // Deleting first is needed because File.Move fails when the destination exists.
                File.Delete(path);
                File.Move(workPath, path);
            }
        }
        catch (IGException ex)
        {
            throw IGException.Create(ex.Message);
        }
    }
    /// <summary>
    /// Renders to memory in the format named by format, which may be a bare extension. The document
    /// route sets DefaultFileExtension because a stream has no file name to take the format from.
    /// Other formats go through PrepareDocument in extension-only mode, and the PdfOptionsProperty
    /// produces the bytes.
    /// </summary>
    internal byte[] SaveToBytes(string format)
    {
        try
        {
            // Prepends the resolved prefix so that IsDocumentFormat and Path.GetExtension see a
            // full extension. The test uses Contains, so the prefix appearing anywhere in the
            // string stops it from being added.
            if (!format.Contains(ManifestStrings.ResolveString(-42046708)))
            {
                format = ManifestStrings.ResolveString(-42046708) + format;
            }
            if (IsDocumentFormat(format))
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    Document2 document = new Document2();
                    document.DrawRectangle.Text = CoordinateTransform.LoadTransform(GetCanvas().Doc.DrawRectangle.Text).Text;
                    document.AddImage(GetCanvas().Doc, 1, GetCanvas().Doc.DrawRectangle);
                    document.SaveOptionsProperty.DefaultFileExtension = Path.GetExtension(format);
                    document.Save(stream);
                    return stream.ToArray();
                }
            }
            PrepareDocument(format, true);
            return GetCanvas().Doc.PdfOptionsProperty.SaveToBytes(format);
        }
        catch (IGException ex)
        {
            throw IGException.Create(ex.Message);
        }
    }
    /// <summary>
    /// Builds a new 21-element array on each call, so a caller may change the result without
    /// affecting later calls.
    /// </summary>
    internal static string[] GetSupportedKeys()
    {
        return new string[]
        {
            ManifestStrings.ResolveString(-42397390),
            ManifestStrings.ResolveString(-42397426),
            ManifestStrings.ResolveString(-42394977),
            ManifestStrings.ResolveString(-42397413),
            ManifestStrings.ResolveString(-42397335),
            ManifestStrings.ResolveString(-42043026),
            ManifestStrings.ResolveString(-42397319),
            ManifestStrings.ResolveString(-42397324),
            ManifestStrings.ResolveString(-42397373),
            ManifestStrings.ResolveString(-42397354),
            ManifestStrings.ResolveString(-42397256),
            ManifestStrings.ResolveString(-42397312),
            ManifestStrings.ResolveString(-42397283),
            ManifestStrings.ResolveString(-42397201),
            ManifestStrings.ResolveString(-42397191),
            ManifestStrings.ResolveString(-42397234),
            ManifestStrings.ResolveString(-42397220),
            ManifestStrings.ResolveString(-42294748),
            ManifestStrings.ResolveString(-42396116),
            ManifestStrings.ResolveString(-42396103),
            ManifestStrings.ResolveString(-42043218)
        };
    }
    /// <summary>
    /// Parses an option string and applies each pair in order. Null or empty input changes nothing.
    /// Keys are matched ignoring case, the first matching branch wins, and unrecognised keys are
    /// silently ignored. A repeated key overwrites its earlier value. A pair that cannot be
    /// extracted, or a setter that throws, stops processing and leaves the pairs before it applied.
    /// </summary>
    internal void ApplyOptions(string options)
    {
        if (string.IsNullOrEmpty(options))
        {
            return;
        }
        foreach (Match match in ValueParser2.MatchKeyValues(options))
        {
            string[] pair = ValueParser2.ExtractKeyValue(match);
            if (pair == null)
            {
                throw IGException.Create(ManifestStrings.ResolveString(-42396028));
            }
            string key = pair[0];
            string value = pair[1];
            if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42396149)))
            {
                SetBitDepth(ValueParser2.GetBitDepth(value));
            }
            else if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42395457)))
            {
                SetDither(ValueParser2.ParseBool(value));
            }
            else if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42396153)))
            {
                // The creator is stored after passing through DescriptionBuilder.Describe, not as
                // the raw text. PrepareDocument compares it against two names that select gray
                // output.
                SetCreator(DescriptionBuilder.Describe(value));
            }
            else if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42009575)))
            {
                // Either sets a formatted background string or throws, and an earlier background
                // is cleared in both cases.
                ParseBackgroundColor(value);
            }
            else if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42396143)))
            {
                SetProgressive(ValueParser2.ParseBool(value));
            }
            else if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42051182)))
            {
                SetUseBackground(ValueParser2.ParseBool(value));
            }
            else if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42393826)))
            {
                // ParseInt yields an integer, which is widened to the double the setter takes, so
                // fractional resolutions cannot be set through options.
                SetHorizontalResolution(ValueParser2.ParseInt(value));
            }
            else if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42393835)))
            {
                SetVerticalResolution(ValueParser2.ParseInt(value));
            }
            else if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42396063)))
            {
                // One key sets both device and print profiles. The device profile is set first, so
                // a path it rejects throws before the print profile is touched.
                SetDeviceProfilePath(value);
                SetPrintProfilePath(value);
            }
            else if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42396044)))
            {
                SetDeviceProfilePath(value);
            }
            else if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42396066)))
            {
                SetPrintProfilePath(value);
            }
            else if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42393789)))
            {
                SetSourceProfilePath(value);
            }
            else if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42393743)))
            {
                SetTargetProfilePath(value);
            }
            else if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42393764)))
            {
                SetEmbeddedProfilePath(value);
            }
            else if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42065587)))
            {
                SetColorSpace(ParseColorSpace(value));
            }
            else if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42395994)))
            {
                SetMetadataTemplate(value);
            }
            else if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42395980)))
            {
                // Stored unchecked and passed to FrameCount in PrepareDocument.
                SetFrames(ValueParser2.ParseInt(value));
            }
            else if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42010767)))
            {
                SetAuthor(value);
            }
            else if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42010803)))
            {
                SetTitle(value);
            }
            else if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42370847)))
            {
                SetSubject(value);
            }
            else if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42187653)))
            {
                // Parsed as a percentage and then clamped to 0..100 by SetQuality.
                SetQuality(ValueParser2.ParsePercent(value));
            }
            else if (GeneralUtilities.EqualsIgnoreCase(key, ManifestStrings.ResolveString(-42045466)))
            {
                SetProfileName(value);
            }
        }
    }
    /// <summary>
    /// Folds the calibrated variants into their device counterparts: CalRGB gives Rgb and CalGray
    /// gives Gray. Any space not listed, including values ParseColorSpace never returns, falls back
    /// to Rgb.
    /// </summary>
    private ColorModels.ColorModel ToColorModel(ColorSpace2 space)
    {
        switch (space)
        {
            case ColorSpace2.DeviceRGB:
            case ColorSpace2.CalRGB:
                return ColorModels.ColorModel.Rgb;
            case ColorSpace2.DeviceGray:
            case ColorSpace2.CalGray:
                return ColorModels.ColorModel.Gray;
            case ColorSpace2.DeviceCMYK:
                return ColorModels.ColorModel.Cmyk;
            case ColorSpace2.Lab:
                return ColorModels.ColorModel.Lab;
            default:
                return ColorModels.ColorModel.Rgb;
        }
    }
    /// <summary>
    /// Accepts two spellings each for RGB and gray and one each for CMYK and Lab, ignoring case.
    /// Any other text, including null, reaches the throw with the text in the message. It never
    /// returns the calibrated spaces.
    /// </summary>
    private ColorSpace2 ParseColorSpace(string text)
    {
        if (GeneralUtilities.EqualsIgnoreCase(text, ManifestStrings.ResolveString(-42252577)) || GeneralUtilities.EqualsIgnoreCase(text, ManifestStrings.ResolveString(-42393607)))
        {
            return ColorSpace2.DeviceRGB;
        }
        if (GeneralUtilities.EqualsIgnoreCase(text, ManifestStrings.ResolveString(-42393660)) || GeneralUtilities.EqualsIgnoreCase(text, ManifestStrings.ResolveString(-42395954)))
        {
            return ColorSpace2.DeviceGray;
        }
        if (GeneralUtilities.EqualsIgnoreCase(text, ManifestStrings.ResolveString(-42252587)))
        {
            return ColorSpace2.DeviceCMYK;
        }
        if (GeneralUtilities.EqualsIgnoreCase(text, ManifestStrings.ResolveString(-42067255)))
        {
            return ColorSpace2.Lab;
        }
        throw IGException.Create(string.Format(ManifestStrings.ResolveString(-42395938), text));
    }
    /// <summary>
    /// Tries two notations in turn and keeps the first that works. The old value is cleared first,
    /// so the null checks below show whether this text parsed. The vector form is tried first and
    /// its two components are written with the invariant culture. If that fails, XColor.ToColor is
    /// tried and its RGB value is formatted. Exceptions from both parsers are swallowed so that
    /// parsing falls through to the next form.
    /// </summary>
    private void ParseBackgroundColor(string text)
    {
        if (GetBackgroundColor() != null)
        {
            SetBackgroundColor(null);
        }
        try
        {
            Vector2 vector = Vector2.Parse(text);
            if (vector != null)
            {
                SetBackgroundColor(string.Format(NumberFormatInfo.InvariantInfo, ManifestStrings.ResolveString(-42395843), CoordinateTransform.Identity(vector.GetX()), CoordinateTransform.Identity(vector.GetY())));
            }
        }
        catch
        {
        }
        // Reached with a null value when the vector parse threw, returned null, or was never tried
        // successfully.
        if (GetBackgroundColor() == null)
        {
            try
            {
                XColor color = XColor.ToColor(text);
                if (color != null)
                {
                    SetBackgroundColor(string.Format(NumberFormatInfo.InvariantInfo, ManifestStrings.ResolveString(-42395902), color.RGB));
                }
            }
            catch
            {
            }
        }
        // Neither notation matched. The old background was already cleared above, so after this
        // throw no background is set.
        if (GetBackgroundColor() == null)
        {
            throw IGException.Create(string.Format(ManifestStrings.ResolveString(-42395873), text));
        }
    }
    /// <summary>
    /// A case-insensitive suffix test against three endings. It works on full paths and on
    /// extension strings alike, which lets both save methods use it.
    /// </summary>
    private bool IsDocumentFormat(string path)
    {
        return path.EndsWith(ManifestStrings.ResolveString(-42071063), StringComparison.OrdinalIgnoreCase)
            || path.EndsWith(ManifestStrings.ResolveString(-42071917), StringComparison.OrdinalIgnoreCase)
            || path.EndsWith(ManifestStrings.ResolveString(-42072034), StringComparison.OrdinalIgnoreCase);
    }
    /// <summary>
    /// Only these two endings get explicit dots-per-inch values. The output resolution is set for
    /// every format.
    /// </summary>
    private bool IsResolutionFormat(string path)
    {
        return path.EndsWith(ManifestStrings.ResolveString(-42399016), StringComparison.OrdinalIgnoreCase)
            || path.EndsWith(ManifestStrings.ResolveString(-42071068), StringComparison.OrdinalIgnoreCase);
    }
    /// <summary>
    /// Copies the settings onto the canvas document's PdfOptionsProperty. The order matters.
    /// ColorSpace is first set from the color space setting, can then be forced to Gray by the
    /// creator check, and again by the monochrome branch. BitsPerComponent starts at 8 and can drop
    /// to 1. The background check has to run before SaveAlpha reads useBackground, and it leaves
    /// useBackground set on this object.
    /// </summary>
    private void PrepareDocument(string path, bool extensionOnly)
    {
        // Resets the draw rectangle to the canvas's current width and height on every call,
        // replacing whatever rectangle the document had.
        GetCanvas().Doc.DrawRectangle.Text = CoordinateTransform.ApplyTransform(new BoundingBox(GetCanvas().Width, GetCanvas().Height)).GetString();
        // Adding 0.5 before the int cast rounds non-negative values to nearest. For example, 72.5
        // becomes 73 and 72.4 becomes 72.
        GetCanvas().Doc.PdfOptionsProperty.Quality = (int)(GetQuality() + 0.5);
        if (GetBackgroundColor() != null)
        {
            SetUseBackground(true);
        }
        GetCanvas().Doc.PdfOptionsProperty.SetRenderMode(GetBackgroundColor());
        GetCanvas().Doc.PdfOptionsProperty.SaveAlpha = GetUseBackground();
        GetCanvas().Doc.PdfOptionsProperty.SetOutputResX(GetHorizontalResolution());
        GetCanvas().Doc.PdfOptionsProperty.SetOutputResY(GetVerticalResolution());
        if (IsResolutionFormat(path))
        {
            GetCanvas().Doc.PdfOptionsProperty.DotsPerInchX = GetHorizontalResolution();
            GetCanvas().Doc.PdfOptionsProperty.DotsPerInchY = GetVerticalResolution();
        }
        GetCanvas().Doc.PdfOptionsProperty.ColorSpace = ToColorModel(GetColorSpace());
        GetCanvas().Doc.PdfOptionsProperty.SourceProfile = GetSourceProfilePath();
        GetCanvas().Doc.PdfOptionsProperty.TargetProfile = GetTargetProfilePath();
        GetCanvas().Doc.PdfOptionsProperty.EmbeddedProfile = GetEmbeddedProfilePath();
        GetCanvas().Doc.PdfOptionsProperty.PrintProfile = GetPrintProfilePath();
        GetCanvas().Doc.PdfOptionsProperty.BitsPerComponent = 8;
        GetCanvas().Doc.PdfOptionsProperty.SetGamma(GetBitDepth());
        // Two creator names select gray. The ColorSpace assigned a few steps earlier is
        // overwritten here.
        if (GeneralUtilities.EqualsIgnoreCase(GetCreator(), ManifestStrings.ResolveString(-42395831)) || GeneralUtilities.EqualsIgnoreCase(GetCreator(), ManifestStrings.ResolveString(-42395815)))
        {
            GetCanvas().Doc.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Gray;
        }
        // In extension-only mode the format string may be bare, so the prefix is added when
        // missing and Path.GetExtension then finds the extension. File paths are used as given.
        string extension = Path.GetExtension(extensionOnly && !path.Contains(ManifestStrings.ResolveString(-42046708)) ? ManifestStrings.ResolveString(-42046708) + path : path);
        if (GeneralUtilities.EqualsIgnoreCase(extension, ManifestStrings.ResolveString(-42287492)) || GeneralUtilities.EqualsIgnoreCase(extension, ManifestStrings.ResolveString(-42287430)))
        {
            string[] monochromeTemplates = new string[]
            {
                ManifestStrings.ResolveString(-42395729),
                ManifestStrings.ResolveString(-42395714),
                ManifestStrings.ResolveString(-42395762),
                ManifestStrings.ResolveString(-42395746),
                ManifestStrings.ResolveString(-42395671),
                ManifestStrings.ResolveString(-42395655)
            };
            // Switches to one-bit gray when the bit depth is 1 or the metadata template appears in
            // the list. IndexOfValue returns -1 when the template is not found.
            if (GetBitDepth() == 1 || ValueParser2.IndexOfValue(GetMetadataTemplate(), monochromeTemplates) >= 0)
            {
                GetCanvas().Doc.PdfOptionsProperty.BitsPerComponent = 1;
                GetCanvas().Doc.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Gray;
                GetCanvas().Doc.SetInfo(0, ManifestStrings.ResolveString(-42395704), ManifestStrings.ResolveString(-42061333));
            }
        }
        GetCanvas().Doc.PdfOptionsProperty.Generator = ManifestStrings.ResolveString(-42395695);
        GetCanvas().Doc.PdfOptionsProperty.SetPalette(GetCreator());
        GetCanvas().Doc.PdfOptionsProperty.SetBackgroundValues(GetTitle());
        GetCanvas().Doc.PdfOptionsProperty.SetBackgroundColorSpace(GetAuthor());
        GetCanvas().Doc.PdfOptionsProperty.SetSubject(GetSubject());
        GetCanvas().Doc.PdfOptionsProperty.SetProgressive(GetProgressive());
        GetCanvas().Doc.PdfOptionsProperty.SetReverseOrder(GetDither());
        GetCanvas().Doc.PdfOptionsProperty.FrameCount = GetFrames();
        GetCanvas().Doc.PdfOptionsProperty.SetPaletteName(GetMetadataTemplate());
        GetCanvas().Doc.PdfOptionsProperty.Optimize = GetOptimize();
    }
    /// <summary>
    /// Tries three ways to accept a profile path. First it checks the path as given, relative to
    /// the current directory, and rewrites it to a full path. Next it checks the store path joined
    /// with plain string concatenation, not Path.Combine, so any separator must already be part of
    /// one of the two strings. Last it accepts two special names ignoring case, leaving the path
    /// unchanged. Otherwise it returns false and path keeps its original value.
    /// </summary>
    private bool ResolveProfilePath(ref string path)
    {
        if (File.Exists(path))
        {
            path = Path.GetFullPath(path);
            return true;
        }
        if (File.Exists(AppEnvironment.GetStorePath() + path))
        {
            path = AppEnvironment.GetStorePath() + path;
            return true;
        }
        return GeneralUtilities.EqualsIgnoreCase(ManifestStrings.ResolveString(-42396636), path)
            || GeneralUtilities.EqualsIgnoreCase(ManifestStrings.ResolveString(-42383800), path);
    }
}
/// <summary>
/// Thirty-seven integer codes, each produced by Utilities.ToFourCC from a resolved string. They are
/// computed once, when the class is first used.
/// </summary>
internal static class LookupKeys
{
    public static readonly int LookupKey1 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42043153));
    public static readonly int LookupKey2 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027762));
    public static readonly int LookupKey3 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027771));
    public static readonly int LookupKey4 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027760));
    public static readonly int LookupKey5 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027665));
    public static readonly int LookupKey6 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42056425));
    public static readonly int LookupKey7 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027654));
    public static readonly int LookupKey8 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027663));
    public static readonly int LookupKey9 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027700));
    public static readonly int LookupKey10 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027685));
    public static readonly int LookupKey11 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027690));
    public static readonly int LookupKey12 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027603));
    public static readonly int LookupKey13 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027592));
    public static readonly int LookupKey14 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027593));
    public static readonly int LookupKey15 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42057207));
    public static readonly int LookupKey16 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42055422));
    public static readonly int LookupKey17 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027646));
    public static readonly int LookupKey18 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027623));
    public static readonly int LookupKey19 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027628));
    public static readonly int LookupKey20 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027549));
    public static readonly int LookupKey21 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027522));
    public static readonly int LookupKey22 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027531));
    public static readonly int LookupKey23 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027584));
    public static readonly int LookupKey24 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42027553));
    public static readonly int LookupKey25 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42038742));
    public static readonly int LookupKey26 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42038751));
    public static readonly int LookupKey27 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42038724));
    public static readonly int LookupKey28 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42038773));
    public static readonly int LookupKey29 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42038778));
    public static readonly int LookupKey30 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42038755));
    public static readonly int LookupKey31 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42038680));
    public static readonly int LookupKey32 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42038681));
    public static readonly int LookupKey33 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42038670));
    public static readonly int LookupKey34 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42038711));
    public static readonly int LookupKey35 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42038716));
    public static readonly int LookupKey36 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42038701));
    public static readonly int LookupKey37 = Utilities.ToFourCC(ManifestStrings.ResolveString(-42038610));
}
internal sealed class RectangleConverter
{
    public RectangleConverter() { }
    /// <summary>
    /// Converts each rectangle in input order into a new list, so an empty sequence gives an empty
    /// list. A null sequence throws as soon as foreach starts.
    /// </summary>
    internal static List<WebAlvetor.ImageGlue8.RectangleF> ToRectangles(IEnumerable<RectangleD> all)
    {
        List<WebAlvetor.ImageGlue8.RectangleF> rectangles = new List<WebAlvetor.ImageGlue8.RectangleF>();
        foreach (RectangleD rectangle in all)
        {
            rectangles.Add(new WebAlvetor.ImageGlue8.RectangleF(rectangle));
        }
        return rectangles;
    }
}
/// <summary>
/// Turns text of the form "a b c d" into four doubles, or returns null.
/// </summary>
internal static class NumberListParser
{
    /// <summary>
    /// Only the space character separates values, so tabs or commas stay inside a token and make
    /// double.Parse fail.
    /// </summary>
    private static readonly char[] separators = { ' ' };
    public static double[] ParseFourNumbers(string text)
    {
        // A limit of 5 lets a fifth part collect any remaining text, so extra numbers give a
        // length of 5 and are rejected instead of being truncated to four. RemoveEmptyEntries
        // makes repeated spaces harmless. For example, "0  0 612 792" gives {0, 0, 612, 792},
        // while "1 2 3" and "1 2 3 4 5" both give null.
        string[] parts = text.Split(separators, 5, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length != 4)
        {
            return null;
        }
        double[] numbers = new double[4];
        try
        {
            for (int i = 0; i < 4; i++)
            {
                // The invariant culture fixes the decimal separator as a dot whatever the current
                // culture. FormatException and OverflowException become null below.
                numbers[i] = double.Parse(parts[i], NumberFormatInfo.InvariantInfo);
            }
        }
        catch (FormatException)
        {
            return null;
        }
        catch (OverflowException)
        {
            return null;
        }
        return numbers;
    }
}
/// <summary>
/// Wraps a native render reference. The constructor registers it with NativeHandleHolder, and
/// Commit deletes it natively and then unregisters it. Copies of the struct hold the same pointer
/// and compare equal, so a single Commit per reference is the intended pairing with its
/// construction.
/// </summary>
[StructLayout(LayoutKind.Auto)]
[SecuritySafeCritical]
internal struct RenderRef : IStateCommittable, IValidatable
{
    private nint reference;
    internal RenderRef(nint reference)
    {
        this.reference = reference;
        // Registers the reference unconditionally, including a zero pointer.
        NativeHandleHolder.AddReference(this.reference);
    }
    public bool IsSatisfied()
    {
        // True only for a zero pointer, which is also the value of a default-constructed instance.
        return reference == IntPtr.Zero;
    }
    public override bool Equals(object obj)
    {
        // Boxed RenderRef values compare by pointer through the == operator. Any other type, or
        // null, gives false.
        return obj is RenderRef other && this == other;
    }
    public override int GetHashCode()
    {
        return reference.GetHashCode();
    }
    public static bool operator ==(RenderRef left, RenderRef right)
    {
        return left.reference == right.reference;
    }
    public static bool operator !=(RenderRef left, RenderRef right)
    {
        return !(left.reference == right.reference);
    }
    public void Commit()
    {
        // Picks the 32-bit or the 64-bit native library at run time. Both export the same entry
        // point name.
        if (WebAlvetor.IG.Internal.Product.Uses32Bit)
        {
            NativeMethods.DeleteRenderRef32(NativeHandleHolder.GetHandle(), reference);
        }
        else
        {
            NativeMethods.DeleteRenderRef64(NativeHandleHolder.GetHandle(), reference);
        }
        // Unregisters only after the native delete returns, so the holder still tracks the
        // reference while it is being deleted.
        NativeHandleHolder.ReleaseReference(reference);
    }
    /// <summary>
    /// Declares the two library imports with the Cdecl calling convention and SetLastError enabled.
    /// The class attribute skips the runtime's per-call unmanaged-code permission check.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    private static class NativeMethods
    {
        [DllImport("ImageGlue9-32.dll", EntryPoint = "NThing_DeleteRenderRef", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DeleteRenderRef32(nint handle, nint renderRef);
        [DllImport("ImageGlue9-64.dll", EntryPoint = "NThing_DeleteRenderRef", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DeleteRenderRef64(nint handle, nint renderRef);
    }
}
