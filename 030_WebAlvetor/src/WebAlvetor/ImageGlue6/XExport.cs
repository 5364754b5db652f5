/*
 * Collects output settings for a canvas and pushes them into the canvas document's renderer, to
 * write the canvas to a file or a byte array. Settings come either from the properties or from a
 * name=value list parsed by ProcessParams, and the color profile setters resolve and check a value
 * before storing it. SaveAs and GetAs choose a path by extension. PDF, XPS and SWF are written by
 * copying the canvas document into a new Doc, while other types run PrepareForRendering and then
 * save through Doc.Rendering. PDFException errors are rethrown as IGException.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Security.Permissions;
using System.Globalization;
using System.Xml.Serialization;

using WebAlvetor.ImageGlue.Internal;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Atoms;

namespace WebAlvetor.ImageGlue6
{
	internal sealed class XExport
	{
		/// <summary>
		/// Canvas whose Doc is rendered; it is supplied once, by the constructor.
		/// </summary>
		private Canvas mCanvas;
		/// <summary>
		/// Kept within 0 to 100 by the Quality setter, and rounded to an integer when handed to the
		/// renderer.
		/// </summary>
		private double mQuality = 50;
		private int mDepth = 32;
		private string mPalette = "";
		private bool mDither = false;
		/// <summary>
		/// Null means no transparency; otherwise it holds a "p: x,y" point string or a "c: rgb"
		/// color string built by SetTransparentPointOrColor.
		/// </summary>
		private string mTransparentColor = null;
		private bool mInterlace = false;
		private bool mUseAlpha = false;
		private double mHRes = 72;
		private double mVRes = 72;
		private WebAlvetor.ImageGlue6.ColorSpaceType mColorSpace = WebAlvetor.ImageGlue6.ColorSpaceType.DeviceRGB;
		/// <summary>
		/// This field and the next four each hold "standard", "device" or a file path resolved by
		/// ColorProfileIsValid.
		/// </summary>
		private string mEmbedColorProfile = "standard";
		private string mUseColorProfile = "standard";
		private string mIccRgb = "standard";
		private string mIccCmyk = "standard";
		private string mIccGray = "standard";
		private string mCompression = "packbits";
		private int mNumTiffStrips = 0;
		private string mTitle = "";
		private string mAuthor = "";
		private string mComment = "";
		private bool mAntiAlias = false;
		/// <summary>
		/// Null or empty means SaveAs writes straight to the target path, in the format its
		/// extension implies.
		/// </summary>
		private string mFileType;

		/// <summary>
		/// Starts from the canvas's own bit depth and dither setting, so output matches the canvas
		/// unless a setting overrides it.
		/// </summary>
		internal XExport(Canvas inCanvas)
		{
			mCanvas = inCanvas;
			Depth = mCanvas.BitDepth;
			Dither = mCanvas.Dither;
		}
		public Canvas Canvas
		{
			get { return mCanvas; }
		}
		public double Quality
		{
			get { return mQuality; }
			// Out-of-range values are clamped rather than rejected: 150 becomes 100 and -5 becomes
			// 0.
			set
			{
				if (value < 0.0)
				{
					mQuality = 0.0;
				}
				else if (value > 100.0)
				{
					mQuality = 100;
				}
				else
				{
					mQuality = value;
				}
			}
		}
		public int Depth
		{
			get { return mDepth; }
			set { mDepth = value; }
		}
		public string Palette
		{
			get { return mPalette; }
			set { mPalette = value; }
		}
		public bool Dither
		{
			get { return mDither; }
			set { mDither = value; }
		}
		public string TransparentColor
		{
			get { return mTransparentColor; }
			set { mTransparentColor = value; }
		}
		public bool Interlace
		{
			get { return mInterlace; }
			set { mInterlace = value; }
		}
		public bool UseAlpha
		{
			get { return mUseAlpha; }
			set { mUseAlpha = value; }
		}
		public double HRes
		{
			get { return mHRes; }
			set { mHRes = value; }
		}
		public double VRes
		{
			get { return mVRes; }
			set { mVRes = value; }
		}
		public WebAlvetor.ImageGlue6.ColorSpaceType ColorSpace
		{
			get { return mColorSpace; }
			set { mColorSpace = value; }
		}
		public string EmbedColorProfile
		{
			get { return mEmbedColorProfile; }
			set
			{
				// ColorProfileIsValid may rewrite value to a full path, so the resolved path is
				// what gets stored.
				if (ColorProfileIsValid(ref value))
				{
					mEmbedColorProfile = value;
				}
				else
				{
					throw IGException.Create(string.Format("Invalid color profile: {0}", value));
				}
			}
		}
		internal string UseColorProfile
		{
			get { return mUseColorProfile; }
			set
			{
				if (ColorProfileIsValid(ref value))
				{
					mUseColorProfile = value;
				}
				else
				{
					throw IGException.Create(string.Format("Invalid color profile: {0}", value));
				}
			}
		}
		public string IccRgb
		{
			get { return mIccRgb; }
			set
			{
				if (ColorProfileIsValid(ref value))
				{
					mIccRgb = value;
				}
				else
				{
					throw IGException.Create(string.Format("Invalid color profile: {0}", value));
				}
			}
		}
		public string IccCmyk
		{
			get { return mIccCmyk; }
			set
			{
				if (ColorProfileIsValid(ref value))
				{
					mIccCmyk = value;
				}
				else
				{
					throw IGException.Create(string.Format("Invalid color profile: {0}", value));
				}
			}
		}
		public string IccGray
		{
			get { return mIccGray; }
			set
			{
				if (ColorProfileIsValid(ref value))
				{
					mIccGray = value;
				}
				else
				{
					throw IGException.Create(string.Format("Invalid color profile: {0}", value));
				}
			}
		}
		public string Compression
		{
			get { return mCompression; }
			set { mCompression = value; }
		}
		public int NumTiffStrips
		{
			get { return mNumTiffStrips; }
			set { mNumTiffStrips = value; }
		}
		public string Title
		{
			get { return mTitle; }
			set { mTitle = value; }
		}
		public string Author
		{
			get { return mAuthor; }
			set { mAuthor = value; }
		}
		public string Comment
		{
			get { return mComment; }
			set { mComment = value; }
		}


		public bool AntiAlias
		{
			get { return mAntiAlias; }
			set { mAntiAlias = value; }
		}

		public string FileType
		{
			get { return mFileType; }
			set { mFileType = value; }
		}


		internal void SaveAs(string inFile)
		{
			try
			{
				// Resolves a relative name against the current directory before the
				// write-permission check.
				inFile = Path.GetFullPath(inFile);
				XPath.DemandSpecial(FileIOPermissionAccess.Write, ref inFile);
				// With FileType set, the data goes to a temp file carrying that extension so the
				// renderer picks that format, and is then moved onto inFile. For example, FileType
				// "png" with inFile "out.dat" puts PNG data into out.dat.
				string saveFile = String.IsNullOrEmpty(FileType)
					? inFile : Path.ChangeExtension(new TempFile().Path, FileType);
				if (inFile != saveFile)
				{
					XPath.DemandSpecial(FileIOPermissionAccess.Write, ref saveFile);
				}
				// A canvas with no width or height is given 256 on that side before saving.
				if (Canvas.Width == 0) Canvas.SetWidth(256, false);
				if (Canvas.Height == 0) Canvas.SetHeight(256, false);
				// The choice is made from saveFile, so when FileType is set it decides the path,
				// not inFile's extension.
				if (UseDocSave(saveFile))
				{
					Doc doc = new Doc();
					// The new Doc gets the canvas rectangle converted back from PDF coordinates,
					// and the canvas page is placed into it as an image.
					doc.Rect.String = CoordUtils.FromPdf(Canvas.Doc.Rect.String).String;
					doc.AddImageDoc(Canvas.Doc, 1, Canvas.Doc.Rect);
					doc.Save(saveFile);
				}
				else
				{
					PrepareForRendering(saveFile, false);
					Canvas.Doc.Rendering.Save(saveFile);
				}
				// The existing target is deleted first because File.Move does not overwrite an
				// existing file.
				if (inFile != saveFile)
				{
					File.Delete(inFile);
					File.Move(saveFile, inFile);
				}
			}
			catch (PDFException e)
			{
				// Only PDFException is converted; other exceptions, such as file errors from the
				// delete or move, pass through unchanged.
				throw IGException.Create(e.Message);
			}
		}
		internal byte[] GetAs(string inName)
		{
			try
			{
				// A bare type such as "png" becomes ".png" so the extension checks work; a name
				// such as "a.png" is left as it is.
				if (!inName.Contains(".")) inName = "." + inName;
				if (UseDocSave(inName))
				{
					using (MemoryStream ms = new MemoryStream())
					{
						Doc doc = new Doc();
						doc.Rect.String = CoordUtils.FromPdf(Canvas.Doc.Rect.String).String;
						doc.AddImageDoc(Canvas.Doc, 1, Canvas.Doc.Rect);
						// The extension of inName picks the format of the in-memory save, for
						// example ".pdf".
						doc.SaveOptions.FileExtension = Path.GetExtension(inName);
						doc.Save(ms);
						// The stream is rewound and copied out whole into an array sized to its
						// length.
						byte[] data = new byte[ms.Length];
						ms.Position = 0;
						ms.Read(data, 0, data.Length);
						return data;
					}
				}
				else
				{
					// Passing true tells PrepareForRendering that inName may be a type name rather
					// than a path.
					PrepareForRendering(inName, true);
					return Canvas.Doc.Rendering.GetData(inName);
				}
			}
			catch (PDFException e)
			{
				throw IGException.Create(e.Message);
			}
		}
		/// <summary>
		/// Returns a new array of lowercase setting names on each call.
		/// </summary>
		internal static string[] GetParams()
		{
			string[] result =
			{
				"depth",
				"dither",
				"palette",
				"transparent",
				"interlace",
				"alpha",
				"hres",
				"vres",
				"colorprofile",
				"usecolorprofile",
				"embedcolorprofile",
				"iccrgb",
				"icccmyk",
				"iccgray",
				"colorspace",
				"compression",
				"numstrips",
				"title",
				"author",
				"comment",
				"quality"
			};
			return result;
		}
		/// <summary>
		/// Null or empty input changes nothing. Settings are applied in list order, so a later
		/// entry for the same name overrides an earlier one. Names that match no branch are skipped
		/// without error.
		/// </summary>
		internal void ProcessParams(string inParams)
		{
			if (inParams == null || inParams.Length == 0)
			{
				return;
			}
			Match[] options = TextConv.ToMatches(inParams);
			foreach (Match m in options)
			{
				string[] val = TextConv.ToValues(m);
				if (val == null)
				{
					// An entry that yields no name and value stops the whole list with an error,
					// and settings already applied stay set.
					throw IGException.Create("Excepted setting=value list, e.g. Dither=false");
				}
				if (Utils.IsSame(val[0], "Depth"))
				{
					Depth = TextConv.ToDepth(val[1]);
				}
				else if (Utils.IsSame(val[0], "Dither"))
				{
					Dither = TextConv.ToBool(val[1]);
				}
				else if (Utils.IsSame(val[0], "Palette"))
				{
					Palette = IGImage.EncodePalette(val[1]);
				}
				else if (Utils.IsSame(val[0], "Transparent"))
				{
					SetTransparentPointOrColor(val[1]);
				}
				else if (Utils.IsSame(val[0], "Interlace"))
				{
					Interlace = TextConv.ToBool(val[1]);
				}
				else if (Utils.IsSame(val[0], "Alpha"))
				{
					UseAlpha = TextConv.ToBool(val[1]);
				}
				else if (Utils.IsSame(val[0], "HRes"))
				{
					HRes = TextConv.ToInt(val[1]);
				}
				else if (Utils.IsSame(val[0], "VRes"))
				{
					VRes = TextConv.ToInt(val[1]);
				}
				else if (Utils.IsSame(val[0], "ColorProfile"))
				{
					// ColorProfile sets both the profile used and the profile embedded. An invalid
					// value makes the first setter throw, so neither one changes.
					UseColorProfile = val[1];
					EmbedColorProfile = val[1];
				}
				else if (Utils.IsSame(val[0], "UseColorProfile"))
				{
					UseColorProfile = val[1];
				}
				else if (Utils.IsSame(val[0], "EmbedColorProfile"))
				{
					EmbedColorProfile = val[1];
				}
				else if (Utils.IsSame(val[0], "IccRgb"))
				{
					IccRgb = val[1];
				}
				else if (Utils.IsSame(val[0], "IccCmyk"))
				{
					IccCmyk = val[1];
				}
				else if (Utils.IsSame(val[0], "IccGray"))
				{
					IccGray = val[1];
				}
				else if (Utils.IsSame(val[0], "ColorSpace"))
				{
					// Text names map to this class's ColorSpaceType here; the renderer's own color
					// space type is chosen later, in PrepareForRendering.
					ColorSpace = ConvertColorSpace(val[1]);
				}
				else if (Utils.IsSame(val[0], "Compression"))
				{
					Compression = val[1];
				}
				else if (Utils.IsSame(val[0], "NumStrips"))
				{
					NumTiffStrips = TextConv.ToInt(val[1]);
				}
				else if (Utils.IsSame(val[0], "Title"))
				{
					Title = val[1];
				}
				else if (Utils.IsSame(val[0], "Author"))
				{
					Author = val[1];
				}
				else if (Utils.IsSame(val[0], "Comment"))
				{
					Comment = val[1];
				}
				else if (Utils.IsSame(val[0], "Quality"))
				{
					Quality = TextConv.ToQuality(val[1]);
				}
				else if (Utils.IsSame(val[0], "Type"))
				{
                    // Type sets FileType, which makes SaveAs write that format whatever the target
                    // file's extension.
                    FileType = val[1];
				}
			}
		}



		/// <summary>
		/// CalRGB folds into Rgb and CalGray into Gray, and any value not listed falls back to Rgb.
		/// </summary>
		private XRendering.ColorSpaceType ConvertColorSpace(ColorSpaceType inColorSpace)
		{
			switch (inColorSpace)
			{
				case ColorSpaceType.DeviceRGB:
				case ColorSpaceType.CalRGB:
					{
						return XRendering.ColorSpaceType.Rgb;
					}
				case ColorSpaceType.DeviceGray:
				case ColorSpaceType.CalGray:
					{
						return XRendering.ColorSpaceType.Gray;
					}
				case ColorSpaceType.DeviceCMYK:
					{
						return XRendering.ColorSpaceType.Cmyk;
					}
				case ColorSpaceType.Lab:
					{
						return XRendering.ColorSpaceType.Lab;
					}
				default:
					{
						return XRendering.ColorSpaceType.Rgb;
					}
			}
		}

		/// <summary>
		/// "Undefined" is treated as RGB and "GrayScale" as Gray; any other unknown name throws.
		/// </summary>
		private ColorSpaceType ConvertColorSpace(string inColorSpace)
		{
			if (Utils.IsSame(inColorSpace, "RGB")
				|| Utils.IsSame(inColorSpace, "Undefined"))
			{
				return ColorSpaceType.DeviceRGB;
			}
			else if (Utils.IsSame(inColorSpace, "Gray")
				|| Utils.IsSame(inColorSpace, "GrayScale"))
			{
				return ColorSpaceType.DeviceGray;
			}
			else if (Utils.IsSame(inColorSpace, "CMYK"))
			{
				return ColorSpaceType.DeviceCMYK;
			}
			else if (Utils.IsSame(inColorSpace, "Lab"))
			{
				return ColorSpaceType.Lab;
			}
			else
			{
				throw IGException.Create(string.Format("Unsupported color space {0}", inColorSpace));
			}
		}

		/// <summary>
		/// Tries the value as a point first and as a color second, catching the parse failure of
		/// each. Because a single number parses as a point, "10" becomes the point (10,10) and is
		/// never read as a color. The point is scaled to PDF units. If neither parse works, the old
		/// value has already been cleared and an error is thrown.
		/// </summary>
		private void SetTransparentPointOrColor(string inValue)
		{
			if (TransparentColor != null)
			{
				TransparentColor = null;
			}

			try
			{
				IGPoint point = IGPoint.ToPoint(inValue);
				if (point != null)
				{
					TransparentColor = String.Format(NumberFormatInfo.InvariantInfo, "p: {0},{1}",
					CoordUtils.ToPdfScale(point.X), CoordUtils.ToPdfScale(point.Y));
				}
			}
			catch { }

			if (TransparentColor == null)
			{
				try
				{
					XColor tempColor = XColor.ToColor(inValue);
					if (tempColor != null)
					{
						TransparentColor = String.Format(NumberFormatInfo.InvariantInfo, "c: {0}", tempColor.RGB);
					}
				}
				catch { }
			}
			if (TransparentColor == null)
			{
				throw IGException.Create(string.Format("Invalid transparent color or point: {0}", inValue));
			}
		}
		/// <summary>
		/// PDF, XPS and SWF go through Doc.Save; every other extension goes through the renderer.
		/// </summary>
		private bool UseDocSave(string inName)
		{
			return inName.EndsWith(".swf", StringComparison.OrdinalIgnoreCase)
				|| inName.EndsWith(".xps", StringComparison.OrdinalIgnoreCase) 
				|| inName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Only for these formats are the render resolutions set from HRes and VRes, in addition to
		/// the embedded ones.
		/// </summary>
		private bool IsPostscript(string inName)
		{
			return inName.EndsWith(".eps", StringComparison.OrdinalIgnoreCase) 
				|| inName.EndsWith(".ps", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Copies the settings onto Canvas.Doc.Rendering, and later assignments override earlier
		/// ones. ColorSpace is set, then forced to Gray by a grayscale or black&amp;white palette.
		/// BitsPerChannel 8 is lowered to 1, with Gray, for CCITT TIFF compression.
		/// </summary>
		private void PrepareForRendering(string inFileOrType, bool isType)
		{
			// Resets the document rectangle to the current canvas size in PDF coordinates, so the
			// whole canvas is rendered.
			Canvas.Doc.Rect.String = CoordUtils.ToPdf(new IGRect(Canvas.Width, Canvas.Height)).String;
			// Rounds half up, so 49.5 becomes 50.
			Canvas.Doc.Rendering.SaveQuality = (int)(Quality + 0.5);
			if (TransparentColor != null)
			{
				// A transparent color needs an alpha channel, so UseAlpha is switched on, and it
				// stays on for later saves from this exporter.
				UseAlpha = true;
			}
			Canvas.Doc.Rendering.TransparentColor = TransparentColor;
			Canvas.Doc.Rendering.SaveAlpha = UseAlpha;
			Canvas.Doc.Rendering.EmbedDotsPerInchX = HRes;
			Canvas.Doc.Rendering.EmbedDotsPerInchY = VRes;
			if (IsPostscript(inFileOrType))
			{
				Canvas.Doc.Rendering.DotsPerInchX = HRes;
				Canvas.Doc.Rendering.DotsPerInchY = VRes;
			}
			Canvas.Doc.Rendering.ColorSpace = ConvertColorSpace(ColorSpace);
			Canvas.Doc.Rendering.IccRgb = IccRgb;
			Canvas.Doc.Rendering.IccCmyk = IccCmyk;
			Canvas.Doc.Rendering.IccGray = IccGray;
			Canvas.Doc.Rendering.IccOutput = EmbedColorProfile;
			Canvas.Doc.Rendering.BitsPerChannel = 8;
			Canvas.Doc.Rendering.Depth = Depth;
			if (Utils.IsSame(Palette, "grayscale") || Utils.IsSame(Palette, "black&white"))
			{
				Canvas.Doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Gray;
			}
			// For the type name "tif" this gives ".tif"; for a path, the path's own extension is
			// used.
			string fileExt = Path.GetExtension(isType && !inFileOrType.Contains(".") 
				? "." + inFileOrType : inFileOrType);
			if (Utils.IsSame(fileExt, ".tif") || Utils.IsSame(fileExt, ".tiff"))
			{
				if (Utils.IsSame(Compression, "ccittrle")
					|| Utils.IsSame(Compression, "ccittrlew")
					|| Utils.IsSame(Compression, "ccittfax3")
					|| Utils.IsSame(Compression, "ccitt_t4")
					|| Utils.IsSame(Compression, "ccittfax4")
					|| Utils.IsSame(Compression, "ccitt_t6"))
				{
					// ccitt compression only works for 1 bit b&w
					Canvas.Doc.Rendering.BitsPerChannel = 1;
					Canvas.Doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Gray;

					// IG5 does not support auto hinting so we favor the quality of the letters over the
					// faxed background
					Canvas.Doc.SetInfo(0, "renderusefonthints", "1");
				}
			}
			// Palette, metadata and TIFF settings are passed on as stored, and TiffCompression is
			// set for every format.
			Canvas.Doc.Rendering.Palette = Palette;
			Canvas.Doc.Rendering.Author = Author;
			Canvas.Doc.Rendering.Title = Title;
			Canvas.Doc.Rendering.Comment = Comment;
			Canvas.Doc.Rendering.Dither = Dither;
			Canvas.Doc.Rendering.Interlace = Interlace;
			Canvas.Doc.Rendering.NumTiffStrips = NumTiffStrips;
			Canvas.Doc.Rendering.TiffCompression = Compression;
			Canvas.Doc.Rendering.AntiAliasScene = AntiAlias;
		}
		/// <summary>
		/// Accepts an existing file first, turning it into a full path. Next it accepts a file
		/// inside IGSettings.ColorProfileDirectory, with the name appended and no separator added.
		/// Last it accepts the keywords "device" and "standard". On success the ref argument holds
		/// the resolved value.
		/// </summary>
		private bool ColorProfileIsValid(ref string colorProfileFile)
		{
			if (File.Exists(colorProfileFile))
			{
				colorProfileFile = Path.GetFullPath(colorProfileFile);
				return true;
			}
			if (File.Exists(IGSettings.ColorProfileDirectory + colorProfileFile))
			{
				colorProfileFile = IGSettings.ColorProfileDirectory + colorProfileFile;
				return true;
			}
			return Utils.IsSame("device", colorProfileFile) || Utils.IsSame("standard", colorProfileFile);
		}
	}
}
