/*
 * Collects save settings for a canvas and writes the canvas either as a PDF-style document or
 * through the canvas's own writer. ApplyOptions parses option text into fields through the
 * setters. SaveToFile and RenderToBytes then pick a path by the output ending: a fresh PdfDocument
 * copied from the canvas, or PrepareDocument pushing every option into the canvas document before
 * it writes. Alongside sit a native handle wrapper, a sink that forwards player callbacks to its
 * host, and an automation host whose nested scope opens and exports presentations inside a COM
 * security scope. Also here are a base class that builds styled tag text and adds it to a
 * PdfDocument, a value unpacked from a long, and a frame-wait operator.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32.SafeHandles;

/// <summary>
/// Holds the options used when a canvas is saved as an image or as a PDF.
/// </summary>
internal sealed class ImageSaveOptions
{
	/// <summary>
	/// the save methods read and change this canvas's size and Doc; the constructor dereferences it
	/// at once, so a null canvas throws there
	/// </summary>
	private WebAlvetor.ImageGlue6.Canvas mCanvas;
	private bool mDither;
	private string mBackground;
	private bool mPreserveAlpha;
	private bool mInterlaced;
	private int mCompression;
	private bool mEmbedTags;
	private string mAnnotation;
	/// <summary>
	/// stays inside the 0 to 100 range that SetQuality enforces; PrepareDocument rounds it to a
	/// whole number before handing it on
	/// </summary>
	private double mQuality = 50d;
	private int mBitDepth = 32;
	private string mColorMode = string.Empty;
	private double mHorizontalResolution = 72d;
	private double mVerticalResolution = 72d;
	private WebAlvetor.ImageGlue6.ColorSpaceType mColorSpace = WebAlvetor.ImageGlue6.ColorSpaceType.DeviceRGB;
	/// <summary>
	/// the five metadata fields start from one string table entry, which ResolveFilePath also
	/// accepts, so a setter can put that default back without throwing
	/// </summary>
	private string mAuthor = StringTable.anny(1402528239);
	private string mProducer = StringTable.anny(1402528239);
	private string mKeywords = StringTable.anny(1402528239);
	private string mTitle = StringTable.anny(1402528239);
	private string mAuthorName = StringTable.anny(1402528239);
	private string mProfileName = StringTable.anny(1402491054);
	private string mFontFamily = string.Empty;
	private string mWatermark = string.Empty;
	private string mLayerName = string.Empty;

	/// <summary>
	/// bit depth and dither start from the canvas's own values, so they follow the canvas until a
	/// setter or ApplyOptions changes them
	/// </summary>
	internal ImageSaveOptions(WebAlvetor.ImageGlue6.Canvas canvas)
	{
		mCanvas = canvas;
		SetBitDepth(mCanvas.BitDepth);
		SetDither(mCanvas.Dither);
	}

	public WebAlvetor.ImageGlue6.Canvas GetCanvas()
	{
		return mCanvas;
	}

	public double GetQuality()
	{
		return mQuality;
	}

	// quality is clamped to the range 0 to 100
	public void SetQuality(double quality)
	{
		if (quality < 0d)
		{
			mQuality = 0d;
			return;
		}
		if (quality > 100d)
		{
			mQuality = 100d;
			return;
		}
		mQuality = quality;
	}

	public int GetBitDepth()
	{
		return mBitDepth;
	}

	public void SetBitDepth(int bitDepth)
	{
		mBitDepth = bitDepth;
	}

	public string GetColorMode()
	{
		return mColorMode;
	}

	public void SetColorMode(string colorMode)
	{
		mColorMode = colorMode;
	}

	public bool GetDither()
	{
		return mDither;
	}

	public void SetDither(bool dither)
	{
		mDither = dither;
	}

	public string GetBackground()
	{
		return mBackground;
	}

	public void SetBackground(string background)
	{
		mBackground = background;
	}

	public bool GetPreserveAlpha()
	{
		return mPreserveAlpha;
	}

	public void SetPreserveAlpha(bool preserveAlpha)
	{
		mPreserveAlpha = preserveAlpha;
	}

	public bool GetInterlaced()
	{
		return mInterlaced;
	}

	public void SetInterlaced(bool interlaced)
	{
		mInterlaced = interlaced;
	}

	public double GetHorizontalResolution()
	{
		return mHorizontalResolution;
	}

	public void SetHorizontalResolution(double resolution)
	{
		mHorizontalResolution = resolution;
	}

	public double GetVerticalResolution()
	{
		return mVerticalResolution;
	}

	public void SetVerticalResolution(double resolution)
	{
		mVerticalResolution = resolution;
	}

	public WebAlvetor.ImageGlue6.ColorSpaceType GetColorSpace()
	{
		return mColorSpace;
	}

	public void SetColorSpace(WebAlvetor.ImageGlue6.ColorSpaceType colorSpace)
	{
		mColorSpace = colorSpace;
	}

	public string GetAuthor()
	{
		return mAuthor;
	}

	/// <summary>
	/// the value is kept only when ResolveFilePath accepts it: an existing file (stored as its full
	/// path) or one of two exact string table entries; anything else throws with the value in the
	/// message
	/// </summary>
	public void SetAuthor(string value)
	{
		if (ResolveFilePath(ref value))
		{
			mAuthor = value;
			return;
		}
		throw WebAlvetor.ImageGlue6.IGException.Create(string.Format(StringTable.anny(1402491069), value));
	}

	internal string GetProducer()
	{
		return mProducer;
	}

	/// <summary>
	/// same acceptance rule as SetAuthor
	/// </summary>
	internal void SetProducer(string value)
	{
		if (ResolveFilePath(ref value))
		{
			mProducer = value;
			return;
		}
		throw WebAlvetor.ImageGlue6.IGException.Create(string.Format(StringTable.anny(1402491069), value));
	}

	public string GetKeywords()
	{
		return mKeywords;
	}

	/// <summary>
	/// same acceptance rule as SetAuthor
	/// </summary>
	public void SetKeywords(string value)
	{
		if (ResolveFilePath(ref value))
		{
			mKeywords = value;
			return;
		}
		throw WebAlvetor.ImageGlue6.IGException.Create(string.Format(StringTable.anny(1402491069), value));
	}

	public string GetTitle()
	{
		return mTitle;
	}

	/// <summary>
	/// same acceptance rule as SetAuthor
	/// </summary>
	public void SetTitle(string value)
	{
		if (ResolveFilePath(ref value))
		{
			mTitle = value;
			return;
		}
		throw WebAlvetor.ImageGlue6.IGException.Create(string.Format(StringTable.anny(1402491069), value));
	}

	public string GetAuthorName()
	{
		return mAuthorName;
	}

	/// <summary>
	/// same acceptance rule as SetAuthor
	/// </summary>
	public void SetAuthorName(string value)
	{
		if (ResolveFilePath(ref value))
		{
			mAuthorName = value;
			return;
		}
		throw WebAlvetor.ImageGlue6.IGException.Create(string.Format(StringTable.anny(1402491069), value));
	}

	public string GetProfileName()
	{
		return mProfileName;
	}

	public void SetProfileName(string profileName)
	{
		mProfileName = profileName;
	}

	public int GetCompression()
	{
		return mCompression;
	}

	public void SetCompression(int compression)
	{
		mCompression = compression;
	}

	public string GetFontFamily()
	{
		return mFontFamily;
	}

	public void SetFontFamily(string fontFamily)
	{
		mFontFamily = fontFamily;
	}

	public string GetWatermark()
	{
		return mWatermark;
	}

	public void SetWatermark(string watermark)
	{
		mWatermark = watermark;
	}

	public string GetLayerName()
	{
		return mLayerName;
	}

	public void SetLayerName(string layerName)
	{
		mLayerName = layerName;
	}

	public bool GetEmbedTags()
	{
		return mEmbedTags;
	}

	public void SetEmbedTags(bool embedTags)
	{
		mEmbedTags = embedTags;
	}

	public string GetAnnotation()
	{
		return mAnnotation;
	}

	public void SetAnnotation(string annotation)
	{
		mAnnotation = annotation;
	}

	internal void SaveToFile(string path)
	{
		try
		{
			// the full path goes to FileAccessGuard.adpe by ref, so the path actually used is
			// whatever that check leaves in it
			path = Path.GetFullPath(path);
			FileAccessGuard.adpe(FileIOPermissionAccess.Write, ref path);
			// with an annotation set, the output is written first to a path from FileHelper with
			// its extension replaced by the annotation, and is moved onto the requested path at
			// the end
			string target = string.IsNullOrEmpty(GetAnnotation()) ? path : Path.ChangeExtension(new FileHelper().acck(), GetAnnotation());
			if (path != target)
			{
				FileAccessGuard.adpe(FileIOPermissionAccess.Write, ref target);
			}
			// a zero width or height becomes 256 on the canvas itself, so the change lasts after
			// this call
			if (GetCanvas().Width == 0)
			{
				GetCanvas().SetWidth(256d, false);
			}
			if (GetCanvas().Height == 0)
			{
				GetCanvas().SetHeight(256d, false);
			}
			// the ending of target, not of path, picks the writer, so an annotation can switch
			// between the two branches
			if (IsVectorFormat(target))
			{
				// a new PdfDocument gets the canvas geometry converted by PdfGeometry.kdk, then
				// imports the canvas document through tut and writes itself
				PdfDocument doc = new PdfDocument();
				doc.artd.asfg = PdfGeometry.kdk(GetCanvas().Doc.artd.asfg).asfg;
				doc.tut(GetCanvas().Doc, 1, GetCanvas().Doc.artd);
				doc.tvi(target);
			}
			else
			{
				// PrepareDocument must run before the write so the canvas document carries the
				// current options
				PrepareDocument(target, false);
				GetCanvas().Doc.artx.tvi(target);
			}
			// File.Delete does not throw when the file is absent, and File.Move throws if its
			// destination exists, so deleting first clears the way
			if (path != target)
			{
				File.Delete(path);
				File.Move(target, path);
			}
		}
		catch (WebAlvetor.ImageGlue6.IGException ex)
		{
			throw WebAlvetor.ImageGlue6.IGException.Create(ex.Message);
		}
	}

	internal byte[] RenderToBytes(string format)
	{
		try
		{
			// a format without the string table entry gets it as a prefix, so IsVectorFormat and
			// Path.GetExtension later see it like a file name
			if (!format.Contains(StringTable.anny(1402984224)))
			{
				format = StringTable.anny(1402984224) + format;
			}
			if (IsVectorFormat(format))
			{
				// the vector branch writes into memory and tells the document its output type
				// through arxs from the prefixed format's extension
				using (MemoryStream stream = new MemoryStream())
				{
					PdfDocument doc = new PdfDocument();
					doc.artd.asfg = PdfGeometry.kdk(GetCanvas().Doc.artd.asfg).asfg;
					doc.tut(GetCanvas().Doc, 1, GetCanvas().Doc.artd);
					doc.artw.arxs = Path.GetExtension(format);
					doc.tvi((Stream)stream);
					byte[] data = new byte[stream.Length];
					// writing leaves the stream at its end, so the position is reset before the
					// bytes are read back
					stream.Position = 0L;
					stream.Read(data, 0, data.Length);
					return data;
				}
			}
			// isFormatOnly true tells PrepareDocument that the text is a format rather than a real
			// path
			PrepareDocument(format, true);
			return GetCanvas().Doc.artx.nba(format);
		}
		catch (WebAlvetor.ImageGlue6.IGException ex)
		{
			throw WebAlvetor.ImageGlue6.IGException.Create(ex.Message);
		}
	}

	internal static string[] GetSupportedExtensions()
	{
		// a new array of 21 entries on each call, so a caller may change it without affecting
		// other callers
		return new string[]
		{
			StringTable.anny(1402491038), StringTable.anny(1402490986), StringTable.anny(1402514171),
			StringTable.anny(1402490983), StringTable.anny(1402490953), StringTable.anny(1402979585),
			StringTable.anny(1402490969), StringTable.anny(1402490964), StringTable.anny(1402490927),
			StringTable.anny(1402490930), StringTable.anny(1402490904), StringTable.anny(1402491360),
			StringTable.anny(1402491389), StringTable.anny(1402491339), StringTable.anny(1402491353),
			StringTable.anny(1402491306), StringTable.anny(1402491324), StringTable.anny(1402674935),
			StringTable.anny(1402491276), StringTable.anny(1402491289), StringTable.anny(1402979777)
		};
	}

	// reads name and value pairs from the option text and applies each of them
	internal void ApplyOptions(string options)
	{
		// null or empty text leaves every option as it was
		if (options == null || options.Length == 0)
		{
			return;
		}
		// each match must split into a pair; a match that does not throws at once, after the
		// earlier pairs were already applied
		foreach (Match match in PatternParser.mbk(options))
		{
			string[] pair = PatternParser.mbl(match);
			if (pair != null)
			{
				// keys are tested in this order and the first match wins; a pair with an unknown
				// key is skipped without error
				if (StringUtil.kcs(pair[0], StringTable.anny(1402491287)))
				{
					SetBitDepth(PatternParser.mbv(pair[1]));
				}
				else if (StringUtil.kcs(pair[0], StringTable.anny(1402514203)))
				{
					SetDither(PatternParser.mbp(pair[1]));
				}
				else if (StringUtil.kcs(pair[0], StringTable.anny(1402491235)))
				{
					SetColorMode(TextDecoder.abge(pair[1]));
				}
				else if (StringUtil.kcs(pair[0], StringTable.anny(1402947731)))
				{
					// ParseBackground throws when the value is neither a point nor a color
					ParseBackground(pair[1]);
				}
				else if (StringUtil.kcs(pair[0], StringTable.anny(1402491249)))
				{
					SetPreserveAlpha(PatternParser.mbp(pair[1]));
				}
				else if (StringUtil.kcs(pair[0], StringTable.anny(1402989237)))
				{
					SetInterlaced(PatternParser.mbp(pair[1]));
				}
				else if (StringUtil.kcs(pair[0], StringTable.anny(1402515066)))
				{
					SetHorizontalResolution(PatternParser.mbs(pair[1]));
				}
				else if (StringUtil.kcs(pair[0], StringTable.anny(1402515061)))
				{
					SetVerticalResolution(PatternParser.mbs(pair[1]));
				}
				else if (StringUtil.kcs(pair[0], StringTable.anny(1402491201)))
				{
					// one key sets both producer and author; if SetProducer rejects the value it
					// throws before SetAuthor runs
					SetProducer(pair[1]);
					SetAuthor(pair[1]);
				}
				else if (StringUtil.kcs(pair[0], StringTable.anny(1402491220)))
				{
					SetProducer(pair[1]);
				}
				else if (StringUtil.kcs(pair[0], StringTable.anny(1402491194)))
				{
					SetAuthor(pair[1]);
				}
				else if (StringUtil.kcs(pair[0], StringTable.anny(1402514991)))
				{
					SetKeywords(pair[1]);
				}
				else if (StringUtil.kcs(pair[0], StringTable.anny(1402515025)))
				{
					SetTitle(pair[1]);
				}
				else if (StringUtil.kcs(pair[0], StringTable.anny(1402515004)))
				{
					SetAuthorName(pair[1]);
				}
				else if (StringUtil.kcs(pair[0], StringTable.anny(1402969362)))
				{
					SetColorSpace(ParseColorSpace(pair[1]));
				}
				else if (StringUtil.kcs(pair[0], StringTable.anny(1402491138)))
				{
					SetProfileName(pair[1]);
				}
				else if (StringUtil.kcs(pair[0], StringTable.anny(1402491156)))
				{
					SetCompression(PatternParser.mbs(pair[1]));
				}
				else if (StringUtil.kcs(pair[0], StringTable.anny(1402958667)))
				{
					SetFontFamily(pair[1]);
				}
				else if (StringUtil.kcs(pair[0], StringTable.anny(1402958663)))
				{
					SetWatermark(pair[1]);
				}
				else if (StringUtil.kcs(pair[0], StringTable.anny(1402522255)))
				{
					SetLayerName(pair[1]);
				}
				else if (StringUtil.kcs(pair[0], StringTable.anny(1402983048)))
				{
					// SetQuality clamps the parsed number into 0 to 100
					SetQuality(PatternParser.mbx(pair[1]));
				}
				else if (StringUtil.kcs(pair[0], StringTable.anny(1402984556)))
				{
					SetAnnotation(pair[1]);
				}
			}
			else
			{
				throw WebAlvetor.ImageGlue6.IGException.Create(StringTable.anny(1402492644));
			}
		}
	}

	/// <summary>
	/// the calibrated types fold into their device counterparts, and any value without a case
	/// becomes Rgb
	/// </summary>
	private PdfColorSpace.ColorSpaceType ToPdfColorSpace(WebAlvetor.ImageGlue6.ColorSpaceType colorSpace)
	{
		switch (colorSpace)
		{
			case WebAlvetor.ImageGlue6.ColorSpaceType.DeviceRGB:
			case WebAlvetor.ImageGlue6.ColorSpaceType.CalRGB:
				return PdfColorSpace.ColorSpaceType.Rgb;
			case WebAlvetor.ImageGlue6.ColorSpaceType.DeviceGray:
			case WebAlvetor.ImageGlue6.ColorSpaceType.CalGray:
				return PdfColorSpace.ColorSpaceType.Gray;
			case WebAlvetor.ImageGlue6.ColorSpaceType.DeviceCMYK:
				return PdfColorSpace.ColorSpaceType.Cmyk;
			case WebAlvetor.ImageGlue6.ColorSpaceType.Lab:
				return PdfColorSpace.ColorSpaceType.Lab;
			default:
				return PdfColorSpace.ColorSpaceType.Rgb;
		}
	}

	/// <summary>
	/// two spellings each map to RGB and gray and one each to CMYK and Lab; the calibrated types
	/// can only be set through SetColorSpace, and unmatched text throws
	/// </summary>
	private WebAlvetor.ImageGlue6.ColorSpaceType ParseColorSpace(string value)
	{
		if (StringUtil.kcs(value, StringTable.anny(1402659802)) || StringUtil.kcs(value, StringTable.anny(1402515417)))
		{
			return WebAlvetor.ImageGlue6.ColorSpaceType.DeviceRGB;
		}
		if (StringUtil.kcs(value, StringTable.anny(1402515364)) || StringUtil.kcs(value, StringTable.anny(1402492586)))
		{
			return WebAlvetor.ImageGlue6.ColorSpaceType.DeviceGray;
		}
		if (StringUtil.kcs(value, StringTable.anny(1402659796)))
		{
			return WebAlvetor.ImageGlue6.ColorSpaceType.DeviceCMYK;
		}
		if (StringUtil.kcs(value, StringTable.anny(1402972099)))
		{
			return WebAlvetor.ImageGlue6.ColorSpaceType.Lab;
		}
		throw WebAlvetor.ImageGlue6.IGException.Create(string.Format(StringTable.anny(1402492602), value));
	}

	// the background is given either as a point or as a color
	private void ParseBackground(string value)
	{
		// the old value is cleared first so the null checks below tell whether this call found
		// something
		if (GetBackground() != null)
		{
			SetBackground(null);
		}
		try
		{
			// a point is tried first and any exception from parsing it is swallowed
			DoublePoint point = DoublePoint.nvc(value);
			if (point != null)
			{
				// invariant formatting keeps the decimal separator as '.' whatever the current
				// culture
				SetBackground(string.Format(NumberFormatInfo.InvariantInfo, StringTable.anny(1402492573), PdfGeometry.kds(point.nur()), PdfGeometry.kds(point.nut())));
			}
		}
		catch
		{
		}
		// a color is tried only when the point attempt gave nothing
		if (GetBackground() == null)
		{
			try
			{
				WebAlvetor.ImageGlue6.XColor color = WebAlvetor.ImageGlue6.XColor.ToColor(value);
				if (color != null)
				{
					SetBackground(string.Format(NumberFormatInfo.InvariantInfo, StringTable.anny(1402492526), new object[] { color.RGB }));
				}
			}
			catch
			{
			}
		}
		// neither form matched, so the background stays null and the call throws
		if (GetBackground() == null)
		{
			throw WebAlvetor.ImageGlue6.IGException.Create(string.Format(StringTable.anny(1402492539), value));
		}
	}

	private bool IsVectorFormat(string path)
	{
		// a case-insensitive ending test against three string table entries, used on full paths
		// and on prefixed formats alike
		return path.EndsWith(StringTable.anny(1402975430), StringComparison.OrdinalIgnoreCase) || path.EndsWith(StringTable.anny(1402975692), StringComparison.OrdinalIgnoreCase) || path.EndsWith(StringTable.anny(1402975351), StringComparison.OrdinalIgnoreCase);
	}

	private bool IsResolutionFormat(string path)
	{
		// a case-insensitive ending test against two string table entries
		return path.EndsWith(StringTable.anny(1402518251), StringComparison.OrdinalIgnoreCase) || path.EndsWith(StringTable.anny(1402975441), StringComparison.OrdinalIgnoreCase);
	}

	// copies the options into the canvas document before it is written
	private void PrepareDocument(string path, bool isFormatOnly)
	{
		// geometry is rebuilt from the canvas width and height, which SaveToFile has already made
		// nonzero
		GetCanvas().Doc.artd.asfg = PdfGeometry.kdl(new DoubleRect((double)GetCanvas().Width, (double)GetCanvas().Height)).adli();
		// adding 0.5 then truncating rounds half up, for example 49.5 gives 50 and 49.4 gives 49;
		// this relies on quality never being negative
		GetCanvas().Doc.artx.arzf = (int)(GetQuality() + 0.5);
		// a background turns interlacing on through the setter, so the option stays on after this
		// call
		if (GetBackground() != null)
		{
			SetInterlaced(true);
		}
		// zot is called even when the background is null
		GetCanvas().Doc.artx.zot(GetBackground());
		GetCanvas().Doc.artx.arzd = GetInterlaced();
		GetCanvas().Doc.artx.zoz(GetHorizontalResolution());
		GetCanvas().Doc.artx.zpb(GetVerticalResolution());
		if (IsResolutionFormat(path))
		{
			GetCanvas().Doc.artx.aryr = GetHorizontalResolution();
			GetCanvas().Doc.artx.aryr = GetVerticalResolution();
		}
		// this color space can be overridden below by the color mode check and by the one-bit
		// case, so the order of these steps matters
		GetCanvas().Doc.artx.aryt = ToPdfColorSpace(GetColorSpace());
		GetCanvas().Doc.artx.arzl = GetKeywords();
		GetCanvas().Doc.artx.arzm = GetTitle();
		GetCanvas().Doc.artx.arzk = GetAuthorName();
		GetCanvas().Doc.artx.arzn = GetAuthor();
		// bit depth setting starts at 8 and only the one-bit case below lowers it to 1
		GetCanvas().Doc.artx.aryu = 8;
		GetCanvas().Doc.artx.zoh(GetBitDepth());
		// a color mode matching either entry forces gray whatever ColorSpace says
		if (StringUtil.kcs(GetColorMode(), StringTable.anny(1402492457)) || StringUtil.kcs(GetColorMode(), StringTable.anny(1402492473)))
		{
			GetCanvas().Doc.artx.aryt = PdfColorSpace.ColorSpaceType.Gray;
		}
		// with isFormatOnly the same prefix as in RenderToBytes is added when it is missing, so
		// Path.GetExtension finds an extension
		string extension = Path.GetExtension(isFormatOnly && !path.Contains(StringTable.anny(1402984224)) ? StringTable.anny(1402984224) + path : path);
		if (StringUtil.kcs(extension, StringTable.anny(1402669691)) || StringUtil.kcs(extension, StringTable.anny(1402669605)))
		{
			// one-bit output is chosen when the bit depth is 1 or the profile name is found among
			// six entries (mby gives an index of 0 or more)
			if (GetBitDepth() == 1 || PatternParser.mby(GetProfileName(), new string[] { StringTable.anny(1402492427), StringTable.anny(1402492442), StringTable.anny(1402492906), StringTable.anny(1402492922), StringTable.anny(1402492873), StringTable.anny(1402492889) }) >= 0)
			{
				GetCanvas().Doc.artx.aryu = 1;
				GetCanvas().Doc.artx.aryt = PdfColorSpace.ColorSpaceType.Gray;
				GetCanvas().Doc.ocq(0, StringTable.anny(1402492840), StringTable.anny(1402974916));
			}
		}
		GetCanvas().Doc.artx.arzr = StringTable.anny(1402492849);
		// the remaining options are copied even when they are empty or null
		GetCanvas().Doc.artx.zod(GetColorMode());
		GetCanvas().Doc.artx.zoj(GetWatermark());
		GetCanvas().Doc.artx.zol(GetFontFamily());
		GetCanvas().Doc.artx.zon(GetLayerName());
		GetCanvas().Doc.artx.zop(GetPreserveAlpha());
		GetCanvas().Doc.artx.zor(GetDither());
		GetCanvas().Doc.artx.arzu = GetCompression();
		GetCanvas().Doc.artx.zov(GetProfileName());
		GetCanvas().Doc.artx.arza = GetEmbedTags();
	}

	private bool ResolveFilePath(ref string path)
	{
		// the first test is relative to the current directory; a hit is replaced by its full path
		if (File.Exists(path))
		{
			path = Path.GetFullPath(path);
			return true;
		}
		// the second try prefixes the value with PathResolver.aoli() and stores that combined text
		// on success
		if (File.Exists(PathResolver.aoli() + path))
		{
			path = PathResolver.aoli() + path;
			return true;
		}
		// no file found: only the two exact string table entries are accepted, and the value is
		// left unchanged
		return StringUtil.kcs(StringTable.anny(1402492804), path) || StringUtil.kcs(StringTable.anny(1402528239), path);
	}
}

/// <summary>
/// handles of zero or -1 count as invalid, so ReleaseHandle runs only for other values; the
/// parameterless constructor wraps zero and owns it
/// </summary>
[SecurityCritical]
internal sealed class PluginSafeHandle : SafeHandleZeroOrMinusOneIsInvalid
{
	public PluginSafeHandle() : this(IntPtr.Zero, true)
	{
	}

	public PluginSafeHandle(IntPtr existingHandle, bool ownsHandle) : base(ownsHandle)
	{
		this.SetHandle(existingHandle);
	}

	[SecurityCritical]
	protected override bool ReleaseHandle()
	{
		// the result of aifk is reported as whether the release succeeded
		return NativeMethods.aifk(handle);
	}
}

/// <summary>
/// Receives the events of an embedded animation player and passes them on to its host.
/// </summary>
[ClassInterface(ClassInterfaceType.None)]
internal sealed class FlashEventSink : IFlashEvents
{
	/// <summary>
	/// every callback passes this host as the sender, so handlers see the host rather than the sink
	/// </summary>
	private FlashPlayerHost mHost;

	public FlashEventSink(FlashPlayerHost host)
	{
		mHost = host;
	}

	public void OnReadyStateChange(int state)
	{
		ReadyStateEventArgs args = new ReadyStateEventArgs(state);
		mHost.OnReadyStateChanged(mHost, args);
	}

	public void OnProgress(int percent)
	{
		ProgressEventArgs args = new ProgressEventArgs(percent);
		mHost.OnProgress(mHost, args);
	}

	public void FSCommand(string command, string arguments)
	{
		FlashCommandEventArgs args = new FlashCommandEventArgs(command, arguments);
		mHost.OnFlashCommand(mHost, args);
	}

	public void FlashCall(string request)
	{
		FlashEventArgs args = new FlashEventArgs(request);
		mHost.OnFlashEvent(mHost, args);
	}
}

/// <summary>
/// Drives a presentation application through automation to export documents.
/// </summary>
internal sealed class OfficeAutomationHost : AutomationBase, IAutomationSession
{
	private OfficeObject mApplication;
	private IntPtr mWindowHandle;

	/// <summary>
	/// the steps run in order: create the application, set its properties, find its window by a
	/// unique caption, record its process, then hide the window unless aevx().iuq() is true
	/// </summary>
	public OfficeAutomationHost(ConnectionSettings settings) : base(settings)
	{
		NativeInterop.apea(HostKind.Office);
		mApplication = new OfficeObject(StringTable.anny(1402618951));
		mApplication.zjl(StringTable.anny(1402855486), OfficeConstants.fs.ppAlertsNone);
		if (aevx().iuq())
		{
			mApplication.zjl(StringTable.anny(1402855426), OfficeConstants.fq.msoTrue);
		}
		DisableAutomationSecurity();
		// a random GUID caption lets NativeInterop.aped find this instance's window and no other
		string caption = Guid.NewGuid().ToString();
		mApplication.zjl(StringTable.anny(1402934156), caption);
		mWindowHandle = NativeInterop.aped(caption);
		if (mWindowHandle == IntPtr.Zero)
		{
			throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.anny(1402618916));
		}
		uint processId = 0u;
		// a zero process id means the window could not be tied to a process, so construction fails
		// rather than recording it
		NativeMethods2.uav(mWindowHandle, out processId);
		if (processId == 0u)
		{
			throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.anny(1402855844));
		}
		aevy((int)processId);
		if (!aevx().iuq())
		{
			NativeMethods2.uas(mWindowHandle, NativeMethods2.ayt.Hide);
		}
		NativeInterop.apea(HostKind.Office);
	}

	public object GetHostObject()
	{
		return this;
	}

	public void LowerAutomationSecurity()
	{
		mApplication.zjl(StringTable.anny(1402855834), OfficeConstants.gj.msoAutomationSecurityLow);
	}

	public void DisableAutomationSecurity()
	{
		mApplication.zjl(StringTable.anny(1402855834), OfficeConstants.gj.msoAutomationSecurityForceDisable);
	}

	public IResourceOpener BeginSession(string path, string password, int flags)
	{
		// any non-null password, empty included, is rejected before a scope is created
		if (password != null)
		{
			throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.anny(1402618906));
		}
		return new OfficeAutomationHost.AutomationScope(this, path, flags);
	}

	public void Close()
	{
		// the null check and reset make a second Close do nothing
		if (mApplication != null)
		{
			mApplication.zjs(StringTable.anny(1402855779));
			mApplication.Dispose();
			mApplication = null;
		}
	}

	public bool HasOpenDocuments()
	{
		// calls mApplication, so it must not be used after Close has set that field to null
		return mApplication.zjm(StringTable.anny(1402619018)).zjj() > 0;
	}

	private NativeInterop.ComSecurityScope CreateSecurityScope()
	{
		// a new scope bound to this host's window on each call; the caller must enter it and then
		// end or dispose it
		return aewa(HostKind.Office, mWindowHandle);
	}

	public static bool IsSupportedExtension(string extension)
	{
		// an exact case-insensitive match against 14 entries; a null extension throws
		return extension.Equals(StringTable.anny(1402619322), StringComparison.OrdinalIgnoreCase)
			|| extension.Equals(StringTable.anny(1402619318), StringComparison.OrdinalIgnoreCase)
			|| extension.Equals(StringTable.anny(1402619266), StringComparison.OrdinalIgnoreCase)
			|| extension.Equals(StringTable.anny(1402619294), StringComparison.OrdinalIgnoreCase)
			|| extension.Equals(StringTable.anny(1402619242), StringComparison.OrdinalIgnoreCase)
			|| extension.Equals(StringTable.anny(1402619238), StringComparison.OrdinalIgnoreCase)
			|| extension.Equals(StringTable.anny(1402619250), StringComparison.OrdinalIgnoreCase)
			|| extension.Equals(StringTable.anny(1402619214), StringComparison.OrdinalIgnoreCase)
			|| extension.Equals(StringTable.anny(1402619226), StringComparison.OrdinalIgnoreCase)
			|| extension.Equals(StringTable.anny(1402619221), StringComparison.OrdinalIgnoreCase)
			|| extension.Equals(StringTable.anny(1402619168), StringComparison.OrdinalIgnoreCase)
			|| extension.Equals(StringTable.anny(1402619195), StringComparison.OrdinalIgnoreCase)
			|| extension.Equals(StringTable.anny(1402619190), StringComparison.OrdinalIgnoreCase)
			|| extension.Equals(StringTable.anny(1402619137), StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// one scope holds one opened presentation; Dispose calls the close entry on it once and clears
	/// the field
	/// </summary>
	private sealed class AutomationScope : IResourceOpener, IDisposable
	{
		private OfficeObject mPresentation;
		private OfficeAutomationHost mHost;

		public AutomationScope(OfficeAutomationHost host, string path, int flags)
		{
			mHost = host;
			OfficeObject presentations = null;
			bool entered = false;
			NativeInterop.ComSecurityScope scope = mHost.CreateSecurityScope();
			// a UNC path calls apfa(true) on the scope before it is entered
			if (new Uri(path).IsUnc)
			{
				scope.apfa(true);
			}
			// entered is true only between apfc and the end of the open call; if the call throws
			// there, the finally ends the scope with apfd, and otherwise, including when apfc
			// itself throws, it disposes the scope
			try
			{
				scope.apfc();
				entered = true;
				presentations = host.mApplication.zjm(StringTable.anny(1402619018));
				if (presentations == null)
				{
					throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.anny(1402619038));
				}
				mPresentation = presentations.zjr(StringTable.anny(1402956755), new object[] { path, OfficeConstants.fq.msoTrue, OfficeConstants.fq.msoFalse, OfficeConstants.fq.msoFalse });
				entered = false;
			}
			finally
			{
				if (entered)
				{
					scope.apfd();
				}
				else
				{
					scope.Dispose();
				}
				// the collection object is disposed on every path once it was obtained
				if (presentations != null)
				{
					presentations.Dispose();
				}
			}
		}

		public AutomationResult ExportDocument(string path, ExportRange range)
		{
			bool entered = false;
			NativeInterop.ComSecurityScope scope = mHost.CreateSecurityScope();
			// same enter and leave rule as the constructor around the export call
			try
			{
				scope.apfc();
				entered = true;
				mPresentation.zjs(StringTable.anny(1402618954), new object[] { path, range.agbm(), OfficeConstants.fq.msoTrue });
				entered = false;
			}
			finally
			{
				if (entered)
				{
					scope.apfd();
				}
				else
				{
					scope.Dispose();
				}
			}
			// gives back null whenever it returns; the output exists only as the file written at
			// path
			return null;
		}

		public void Dispose()
		{
			if (mPresentation != null)
			{
				mPresentation.zjs(StringTable.anny(1402855514));
				mPresentation = null;
			}
		}
	}
}

[EditorBrowsable(EditorBrowsableState.Never)]
internal static class ProductVersionInfo
{
	public static Version GetVersion()
	{
		// both lookups go through daq with HostKind.Flash
		return daq.alxn(HostKind.Flash);
	}

	public static FileVersionInfo GetFileVersionInfo()
	{
		return daq.alxr(HostKind.Flash).alya;
	}
}

/// <summary>
/// Base for elements that write their text as a styled tag into a document.
/// </summary>
internal abstract class ImageTagWriter : RenderElement
{
	/// <summary>
	/// BuildImageTag adds one extra attribute when this is 0 or more
	/// </summary>
	protected int mTagIndex;
	/// <summary>
	/// set by LoadParentName; when not null the tag is wrapped in an outer opening and closing
	/// piece
	/// </summary>
	protected string mParentName;

	public ImageTagWriter(ParentNode parent, ElementStyle style) : base(parent, style)
	{
	}

	public ImageTagWriter(NodeSource source, ElementStyle style) : base(source, style)
	{
	}

	// 0 = fill only, 1 = stroke only, 2 = fill and stroke, 3 = neither
	protected int GetWrapMode()
	{
		// xuw() false gives 3 without looking at the style
		if (!xuw())
		{
			return 3;
		}
		ElementStyle style = (ElementStyle)(object)xui;
		// a stroke counts only when kgy is set and kgz is either null or above zero, so a zero kgz
		// means no stroke
		bool hasStroke = style.kgy != null && (style.kgz == (LengthValue)null || style.kgz.ywq() > 0d);
		bool hasFill = style.kgx != null;
		if (hasFill && !hasStroke)
		{
			return 0;
		}
		if (!hasFill & hasStroke)
		{
			return 1;
		}
		if (hasFill & hasStroke)
		{
			return 2;
		}
		if (!hasFill && !hasStroke)
		{
			return 3;
		}
		return 0;
	}

	protected string BuildImageTag(TextRun run, string text)
	{
		// the pieces are appended in a fixed order and the text goes between the opening tag and
		// its closing piece
		StringBuilder tag = new StringBuilder();
		if (mParentName != null)
		{
			tag.Append(StringTable.anny(1402631565)).Append(mParentName).Append(StringTable.anny(1402631581));
		}
		// the font name gwl is always written, and the pattern below is tested on both it and the
		// text
		tag.Append(StringTable.anny(1402631575)).Append(run.gwl).Append(StringTable.anny(1402631547));
		if (Regex.IsMatch(run.gwl, StringTable.anny(1402631540)) || Regex.IsMatch(text, StringTable.anny(1402631540)))
		{
			tag.Append(StringTable.anny(1402631514));
		}
		if (mTagIndex >= 0)
		{
			tag.Append(StringTable.anny(1402631473));
		}
		// Math.Round rounds halves to even, so 10.5 writes 10 and 11.5 writes 12
		tag.Append(StringTable.anny(1402631427)).Append(((int)Math.Round(run.gwp)).ToString());
		if (run.gwm != null && run.gwm != StringTable.anny(1402990610))
		{
			tag.Append(StringTable.anny(1402631443)).Append(run.gwm).Append('"');
		}
		tag.Append(StringTable.anny(1402632935)).Append(GetWrapMode());
		// 400 is left out of the tag and any other gwn is written
		if (run.gwn != 400)
		{
			tag.Append(StringTable.anny(1402632910)).Append(run.gwn).Append('"');
		}
		tag.Append(StringTable.anny(1402632915));
		if (run.gwr)
		{
			tag.Append(StringTable.anny(1402632832));
		}
		if (run.gws)
		{
			tag.Append(StringTable.anny(1402632808));
		}
		tag.Append('>');
		// without per-character offsets the whole text goes in at once after one replacement
		if (run.gwq == null)
		{
			tag.Append(text.Replace(StringTable.anny(1402987483), StringTable.anny(1402632829)));
		}
		else
		{
			// each character is written on its own with its offset
			string spans = string.Empty;
			double offset = 0d;
			NumberFormatInfo format = new NumberFormatInfo();
			format.NumberDecimalDigits = 3;
			// when the offset array is shorter than the text the last offset is reused, so offsets
			// {0, 5} over "abc" give 0, 5, 5; an empty array leaves 0 for every character
			for (int i = 0; i < text.Length; i++)
			{
				if (i < run.gwq.Length)
				{
					offset = run.gwq[i];
				}
				string character = text.Substring(i, 1).Replace(StringTable.anny(1402987483), StringTable.anny(1402632829));
				// offsets are negated and written with a fresh NumberFormatInfo, which uses '.' as
				// decimal separator whatever the culture
				spans = string.Concat(new string[] { spans, StringTable.anny(1402632778), (-offset).ToString(format), StringTable.anny(1402632787), character, StringTable.anny(1402632748) });
			}
			tag.Append(spans);
		}
		tag.Append(StringTable.anny(1402632766));
		if (mParentName != null)
		{
			tag.Append(StringTable.anny(1402632716));
		}
		return tag.ToString();
	}

	// grows the stored bounds so that they also cover the given rectangle
	protected void ExpandBounds(string rect)
	{
		// a null rectangle leaves the stored bounds unchanged, and the first call just stores the
		// rectangle
		if (rect != null)
		{
			ConfigBag bounds = new ConfigBag();
			bounds.asfg = rect;
			if (xuh != null)
			{
				// asfi and asfj keep the smaller value and asfk and asfh the larger, so stored
				// asfi 5 and new asfi 10 keep 5
				if (bounds.asfi > xuh.asfi)
				{
					bounds.asfi = xuh.asfi;
				}
				if (bounds.asfk < xuh.asfk)
				{
					bounds.asfk = xuh.asfk;
				}
				if (bounds.asfj > xuh.asfj)
				{
					bounds.asfj = xuh.asfj;
				}
				if (bounds.asfh < xuh.asfh)
				{
					bounds.asfh = xuh.asfh;
				}
			}
			xuh = bounds;
		}
	}

	protected void RenderElement(RenderSession session, TextSource2 source)
	{
		PdfDocument doc = session.rrq();
		ElementStyle style = (ElementStyle)(object)xui;
		// a fill with 3 components is set as RGB and one with 4 as CMYK; any other count throws
		if (style.kgx != null)
		{
			double[] components = style.kgx.ojy();
			if (components.Length == 3)
			{
				doc.artb.arww = cxr.Rgb;
				doc.artb.wxz(components[0], components[1], components[2]);
			}
			else if (components.Length == 4)
			{
				doc.artb.arww = cxr.Cmyk;
				doc.artb.wxz(components[0], components[1], components[2], components[3]);
			}
			else
			{
				throw new InvalidOperationException(StringTable.anny(1402632711));
			}
		}
		else
		{
			doc.artb.arwl = StringTable.anny(1402631849);
		}
		TextRun run = source.adpz();
		doc.artg.asho = run.gwp;
		// arwb is saved and restored around tuh, and asfk is raised to double.MaxValue only while
		// the tag is added, then put back
		string saved = doc.artc.arwb;
		double savedTop = doc.artd.asfk;
		doc.artd.asfk = double.MaxValue;
		doc.artc.arwb = saved;
		string tag = BuildImageTag(run, source.adpy());
		int id = doc.tuh(tag);
		saved = doc.artc.arwb;
		doc.artd.asfk = savedTop;
		doc.artc.arwb = saved;
		// an id of 0 means the tag was not added; the run's font name is replaced for good with
		// the environment default and one retry is made
		if (id == 0)
		{
			// retry with the default font
			run.gwl = EnvironmentInfo.ihu().aewl();
			tag = BuildImageTag(run, source.adpy());
			id = doc.tuh(tag);
		}
		// on success the tag's rectangle widens the bounds, its name goes to the session, and it
		// is linked from the current object through ocq
		if (id > 0)
		{
			ExpandBounds(doc.ocn(id, StringTable.anny(1402974443)));
			string name = doc.ocn(id, StringTable.anny(1402932446));
			session.rsx(name);
			doc.ocq(doc.arsv, StringTable.anny(1402633191), id);
		}
	}

	protected void LoadParentName()
	{
		// walks up through xuu() to the nearest ElementContainer; with none found mParentName
		// keeps its old value
		for (ParentNode node = xuu(); node != null; node = node.xuu())
		{
			if ((object)node is ElementContainer)
			{
				mParentName = ((object)node as ElementContainer).vpj();
				return;
			}
		}
	}
}

internal struct PackedValue
{
	public ObjectType Kind;
	public bool Flag;

	/// <summary>
	/// the cast keeps the low 32 bits as Kind and bit 32 becomes Flag, so 0x100000005 gives Kind 5
	/// and Flag true; higher bits are ignored
	/// </summary>
	public PackedValue(long value)
	{
		Kind = (ObjectType)(int)value;
		Flag = (value & 4294967296L) != 0L;
	}
}

internal sealed class WaitForFrameCommand : OperatorBase
{
	/// <summary>
	/// a byte, so values run from 0 to 255
	/// </summary>
	public byte SkipCount;

	public WaitForFrameCommand()
	{
	}

	public override string ToString()
	{
		return StringTable.anny(1402964542) + SkipCount.ToString() + StringTable.anny(1402981328);
	}

	public override OperatorKind GetCommandKind()
	{
		return OperatorKind.WaitForFrame2;
	}

	public override Expression ResolveTarget(ParseContext context)
	{
		ResolvedTarget target;
		int frame;
		Expression result = ActionResolver.abgd(context, out target, out frame);
		// a result from ActionResolver.abgd, or a null target, is returned as it is
		if (result != null || target == null)
		{
			return result;
		}
		// a frame at or past context.jxp().nbv().hdw() gives the operator built from SkipCount;
		// otherwise null
		if (frame >= context.jxp().nbv().hdw())
		{
			return context.jyr(SkipCount);
		}
		return null;
	}
}
