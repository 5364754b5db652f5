/*
 * Holds the settings for exporting a canvas and applies them when the canvas is saved to a file,
 * returned as bytes or turned into a Bitmap. SaveAs and GetAs choose between two paths by file
 * extension. Vector-style names (pdf, svg, svgz, ai, eps, wmf) go through
 * SaveFileOrStreamAsVectorOutput, which sets page boxes on the canvas document, saves it, and then
 * resets the boxes. Every other name goes through PrepareForRendering, which copies the settings
 * onto the document's PdfOptionsProperty before that object writes the image. JPEG output can then
 * have IRB, IPTC or Exif metadata embedded.
 */
using System;
using System.Linq;
using System.Diagnostics;
using WebAlvetor.ImageGlue.Internal;
using System.IO;
using System.ComponentModel;
using System.Drawing;

namespace WebAlvetor.ImageGlue7 {
	/// <summary>
	/// Canvas export configuration class.
	/// </summary>
	[Category("Component")]
	[Description("Canvas export configuration class.")]
	public sealed partial class XExport
	{

		/// <summary>
		/// The PDF export options.
		/// </summary>
		[Category("Component")]
		[Description("The PDF export options.")]
		public sealed class PdfOptions
		{
			/// <summary>
			/// Create a standard page size box, in points.
			/// </summary>
			[Category("Operation")]
			[Description("Create a standard page size box, in points.")]
			public static XRect MakeStandardBox(string inValue)
			{
				try
				{
					// Rejects null and any value that splits into more than one token on space,
					// comma or semicolon, so "a b" or "a,b" fail here before parsing.
					if (inValue == null || inValue.Split(' ', ',', ';').Length > 1) throw IGException.Create("ImageGlue.InvalidValue"+ inValue);
					// XRect2 parses the single token; a name it does not recognise is caught by
					// the all-zero test on the next line.
					XRect2 rect = new XRect2(inValue);
					// A rectangle whose four sides are all zero counts as an unknown value and
					// throws.
					if (rect.Left == 0 && rect.Right == 0 && rect.Top == 0 && rect.Bottom == 0) throw IGException.Create("ImageGlue.InvalidValue"+ inValue);
					// The arguments are passed in the order left, bottom, right, top, as read from
					// the parsed rectangle.
					return new XRect(rect.Left, rect.Bottom, rect.Right, rect.Top);
				}
				catch (Exception e)
				{
					// Every exception is passed through Transcode, including the IGExceptions
					// raised just above.
					throw IGException.Transcode(e, false);
				}
			}
			/// <summary>
			/// The PDF media box.
			/// </summary>
			[Category("Settings")]
			[Description("The PDF media box.")]
			public XRect MediaBox { get { return mMediaBox; } set { mMediaBox = value; } }
			/// <summary>
			/// Each box stays null until set; SaveFileOrStreamAsVectorOutput writes only the boxes
			/// that are non-null.
			/// </summary>
			private XRect mMediaBox;
			/// <summary>
			/// The PDF crop box.
			/// </summary>
			[Category("Settings")]
			[Description("The PDF crop box.")]
			public XRect CropBox { get { return mCropBox; } set { mCropBox = value; } }
			private XRect mCropBox;
			/// <summary>
			/// The PDF art box.
			/// </summary>
			[Category("Settings")]
			[Description("The PDF art box.")]
			public XRect ArtBox { get { return mArtBox; } set { mArtBox = value; } }
			private XRect mArtBox;
			/// <summary>
			/// The PDF bleed box.
			/// </summary>
			[Category("Settings")]
			[Description("The PDF bleed box.")]
			public XRect BleedBox { get { return mBleedBox; } set { mBleedBox = value; } }
			private XRect mBleedBox;
			/// <summary>
			/// The PDF trim box.
			/// </summary>
			[Category("Settings")]
			[Description("The PDF trim box.")]
			public XRect TrimBox { get { return mTrimBox; } set { mTrimBox = value; } }
			private XRect mTrimBox;
			/// <summary>
			/// The PDF measurement units.
			/// </summary>
			[Category("Settings")]
			[Description("The PDF measurement units.")]
			public string Units
			{
				get { return mUnits; }
				set
				{
					// GetScale returns 0 for any name it does not match, so only recognised names
					// pass the positive test.
					double t = GetScale(value);
					if (t > 0)
					{
						// Scale and name are stored together, so a rejected value leaves both the
						// previous units and the previous scale in place.
						mScale = t;
						mUnits = value;
					}
					else throw IGException.Create("ImageGlue.InvalidValue"+value);
				}
			}
			/// <summary>
			/// Starts null, which pairs with the default scale of 1 in mScale.
			/// </summary>
			private string mUnits;
			internal double Scale { get { return mScale; } }
			/// <summary>
			/// Factor that SetPDFBox applies to the user's boxes in SaveFileOrStreamAsVectorOutput;
			/// it changes only through the Units setter.
			/// </summary>
			private double mScale = 1;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal bool HasBox
			{
				get
				{
					// True as soon as any one box is set; this decides whether the vector path
					// applies user boxes and resets them after saving.
					return MediaBox != null || CropBox != null || ArtBox != null || BleedBox != null || TrimBox != null;
				}
			}

			/// <summary>
			/// Compares the name without regard to case against a fixed series of resolved strings,
			/// and takes the first match.
			/// </summary>
			internal double GetScale(string inUnits)
			{
				// 0 marks "not recognised"; the Units setter treats that as invalid.
				double scale = 0;
				if (GeneralUtilities.EqualsIgnoreCase(inUnits, ManifestStrings.ResolveString(-42218437))) scale = 1;
				else if (GeneralUtilities.EqualsIgnoreCase(inUnits, ManifestStrings.ResolveString(-42343913))) scale = 0.05;
				else if (GeneralUtilities.EqualsIgnoreCase(inUnits, ManifestStrings.ResolveString(-42343837))) scale = 1.0655433070866143;
				else if (GeneralUtilities.EqualsIgnoreCase(inUnits, ManifestStrings.ResolveString(-42343812))) scale = 0.996264;
				else if (GeneralUtilities.EqualsIgnoreCase(inUnits, ManifestStrings.ResolveString(-42343860))) scale = 0.99626400992126;
				else if (GeneralUtilities.EqualsIgnoreCase(inUnits, ManifestStrings.ResolveString(-42343844))) scale = 1.1338582677165356;
				else if (GeneralUtilities.EqualsIgnoreCase(inUnits, ManifestStrings.ResolveString(-42343761))) scale = 12;
				else if (GeneralUtilities.EqualsIgnoreCase(inUnits, ManifestStrings.ResolveString(-42343749))) scale = 12.843779527559056;
				else if (GeneralUtilities.EqualsIgnoreCase(inUnits, ManifestStrings.ResolveString(-42343755))) scale = 11.955168;
				else if (GeneralUtilities.EqualsIgnoreCase(inUnits, ManifestStrings.ResolveString(-42343782))) scale = 11.955168119055118;
				else if (GeneralUtilities.EqualsIgnoreCase(inUnits, ManifestStrings.ResolveString(-42343701))) scale = 0.0028346456692913387;
				else if (GeneralUtilities.EqualsIgnoreCase(inUnits, ManifestStrings.ResolveString(-42218791))) scale = 2.8346456692913384;
				else if (GeneralUtilities.EqualsIgnoreCase(inUnits, ManifestStrings.ResolveString(-42046428))) scale = 28.34645669291339;
				else if (GeneralUtilities.EqualsIgnoreCase(inUnits, ManifestStrings.ResolveString(-42046445))) scale = 2834.645669291339;
				else if (GeneralUtilities.EqualsIgnoreCase(inUnits, ManifestStrings.ResolveString(-42343707))) scale = 72;
				else if (GeneralUtilities.EqualsIgnoreCase(inUnits, ManifestStrings.ResolveString(-42343690))) scale = 864;
				// For example, a name matching the resolved string -42343707 returns 72, and a
				// name with no match returns 0.
				return scale;
			}
		}
		/// <summary>
		/// The quality when performing a lossy compression, for example with JPEG or SWF.
		/// </summary>
		[Category("Settings")]
		[Description("The quality when performing a lossy compression, for example with JPEG or SWF.")]
		public double Quality { get { return mQuality; } set { if (value < 0.0) mQuality = 0.0; else if (value > 100.0) mQuality = 100.0; else mQuality = value; } }
		/// <summary>
		/// The Quality setter clamps to 0–100, so 120 is stored as 100 and -5 as 0;
		/// PrepareForRendering rounds it, turning 49.5 into 50 and 49.4 into 49.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private double mQuality = 50.0;
		/// <summary>
		/// The depth of the exported image.
		/// </summary>
		[Category("Settings")]
		[Description("The depth of the exported image.")]
		public int Depth { get { return mDepth; } set { mDepth = value; } }
		/// <summary>
		/// Passed to SetGamma during rendering, and also checked there: Depth 1 forces 1-bit TIFF
		/// output and Depth 16 gives 16-bit PNG.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int mDepth = 32;
		/// <summary>
		/// The palette used for reducing colors.
		/// </summary>
		[Category("Settings")]
		[Description("The palette used for reducing colors.")]
		public XPalette Palette { get { return mPalette; } set { mPalette = value; } }
		/// <summary>
		/// When Definition is Grayscale or BlackAndWhite, rendering forces a gray color model; any
		/// palette also goes to the renderer through Encode().
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private XPalette mPalette;
		/// <summary>
		/// Whether to dither colors when exporting.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to dither colors when exporting.")]
		public bool Dither { get { return mDither; } set { mDither = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool mDither;
		/// <summary>
		/// The GIF transparent color.
		/// </summary>
		[Category("Settings")]
		[Description("The GIF transparent color.")]
		public XColor TransparentColor { get { return mTransparentColor; } set { mTransparentColor = value; } }
		/// <summary>
		/// Takes precedence over TransparentPoint in TransparentColorString, and setting it makes
		/// PrepareForRendering switch UseAlpha on.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private XColor mTransparentColor;
		/// <summary>
		/// The GIF transparent point.
		/// </summary>
		[Category("Settings")]
		[Description("The GIF transparent point.")]
		public XPoint TransparentPoint { get { return mTransparentPoint; } set { mTransparentPoint = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private XPoint mTransparentPoint;
		/// <summary>
		/// Whether to interlace.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to interlace.")]
		public bool Interlace { get { return mInterlace; } set { mInterlace = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool mInterlace;
		/// <summary>
		/// Whether to use the alpha channel.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to use the alpha channel.")]
		public bool UseAlpha { get { return mUseAlpha; } set { mUseAlpha = value; } }
		/// <summary>
		/// PrepareForRendering can set this to true when TransparentColor is set, and that change
		/// stays on this object after the export.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool mUseAlpha;
		/// <summary>
		/// The horizontal resolution, in dots per inch.
		/// </summary>
		[Category("Settings")]
		[Description("The horizontal resolution, in dots per inch.")]
		public double HRes { get { return mHRes; } set { mHRes = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private double mHRes = 72;
		/// <summary>
		/// The vertical resolution, in dots per inch.
		/// </summary>
		[Category("Settings")]
		[Description("The vertical resolution, in dots per inch.")]
		public double VRes { get { return mVRes; } set { mVRes = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private double mVRes = 72;
		/// <summary>
		/// The color space of the exported image.
		/// </summary>
		[Category("Settings")]
		[Description("The color space of the exported image.")]
		public ColorSpaceType ColorSpace { get { return mColorSpace; } set { mColorSpace = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private ColorSpaceType mColorSpace = ColorSpaceType.DeviceRGB;
		/// <summary>
		/// The path to the output ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the output ICC color profile.")]
		public string EmbedColorProfile
		{
			// Returns the path as ColorProfileIsValid normalised it, or one of the accepted
			// keywords.
			get { return mEmbedColorProfile;	}
			set
			{
				// ColorProfileIsValid may rewrite value to a full or directory-prefixed path
				// before it is stored.
				if (ColorProfileIsValid(ref value)) mEmbedColorProfile = value;
				else throw IGException.Create(string.Format("ImageGlue.ColorProfileInvalid", value));
			}
		}
		/// <summary>
		/// "none" is one of the keywords that ColorProfileIsValid accepts without a file.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string mEmbedColorProfile = "none";
		/// <summary>
		/// The path to the RGB ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the RGB ICC color profile.")]
		public string IccRgb
		{
			get { return mIccRgb; }
			set 
			{
				if (ColorProfileIsValid(ref value)) mIccRgb = value;
				else throw IGException.Create(string.Format("ImageGlue.ColorProfileInvalid", value));
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string mIccRgb = "none";
		/// <summary>
		/// The path to the CMYK ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the CMYK ICC color profile.")]
		public string IccCmyk
		{
			get { return mIccCmyk; }
			set
			{
				if (ColorProfileIsValid(ref value)) mIccCmyk = value;
				else throw IGException.Create(string.Format("ImageGlue.ColorProfileInvalid", value));
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string mIccCmyk = "none";
		/// <summary>
		/// The path to the Gray ICC color profile.
		/// </summary>
		[Category("Settings")]
		[Description("The path to the Gray ICC color profile.")]
		public string IccGray
		{
			get { return mIccGray; }
			set
			{
				if (ColorProfileIsValid(ref value)) mIccGray = value;
				else throw IGException.Create(string.Format("ImageGlue.ColorProfileInvalid", value));
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string mIccGray = "none";
		/// <summary>
		/// The compression to apply when exporting as TIFF.
		/// </summary>
		[Category("Settings")]
		[Description("The compression to apply when exporting as TIFF.")]
		public string Compression
		{
			get { return mCompression; }
			set
			{
				// Stored without checks; PrepareForRendering matches it against the 1-bit TIFF
				// compression names and also forwards it to SetPaletteName.
				mCompression = value;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string mCompression = "none";
		/// <summary>
		/// The number of strips to place in a tiff export.
		/// </summary>
		[Category("Settings")]
		[Description("The number of strips to place in a tiff export.")]
		public int NumTiffStrips
		{
			get { return mNumTiffStrips; }
			set
			{
				mNumTiffStrips = value;
			}
		}
		/// <summary>
		/// Stored without checks and copied to NumberOfOutputStrips during rendering.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int mNumTiffStrips;
		/// <summary>
		/// Whether the JPEG export should be progressive.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the JPEG export should be progressive.")]
		public bool Progressive { get { return mProgressive; } set { mProgressive = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool mProgressive;
		/// <summary>
		/// The title of the image.
		/// </summary>
		[Category("Settings")]
		[Description("The title of the image.")]
		public string Title { get { return mTitle; } set { mTitle = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string mTitle = string.Empty;
		/// <summary>
		/// The author of the image - the artist.
		/// </summary>
		[Category("Settings")]
		[Description("The author of the image - the artist.")]
		public string Author { get { return mAuthor; } set { mAuthor = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string mAuthor = string.Empty;
		/// <summary>
		/// The description of the image.
		/// </summary>
		[Category("Settings")]
		[Description("The description of the image.")]
		public string Comment { get { return mComment; } set { mComment = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string mComment = string.Empty;
		/// <summary>
		/// Whether to render with anti alias or not.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to render with anti alias or not.")]
		public bool AntiAlias { get { return mAntiAlias; } set { mAntiAlias = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool mAntiAlias;
		/// <summary>
		/// The PDF export options.
		/// </summary>
		[Category("Settings")]
		[Description("The PDF export options.")]
		public PdfOptions Pdf { get { return mPdfOptions; } set { mPdfOptions = value; } }
		/// <summary>
		/// Created up front so the vector path can read Pdf.HasBox and Pdf.Scale without a null
		/// check.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private PdfOptions mPdfOptions = new PdfOptions();
		/// <summary>
		/// IPTC Data to be embedded in JPEG images.
		/// </summary>
		[Category("Settings")]
		[Description("IPTC Data to be embedded in JPEG images.")]
		public IPTCData IPTC{ get { return mIPTC; } set { mIPTC = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private IPTCData mIPTC;
		/// <summary>
		/// Exif Data to be embedded in JPEG images.
		/// </summary>
		[Category("Settings")]
		[Description("Exif Data to be embedded in JPEG images.")]
		public ExifData Exif{ get { return mExif; } set { mExif = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private ExifData mExif;
		/// <summary>
		/// IRB Data to be embedded in JPEG images.
		/// </summary>
		[Category("Settings")]
		[Description("IRB Data to be embedded in JPEG images.")]
		public PhotoshopData Irb{ get { return mIrb; } set { mIrb = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private PhotoshopData mIrb;
		/// <summary>
		/// Default halftone type and options.
		/// </summary>
		[Category("Settings")]
		[Description("Default halftone type and options.")]
		public string DefaultHalftone { get { return mDefaultHalftone; } set { mDefaultHalftone = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private string mDefaultHalftone = "spotdot 45 line .5";
		/// <summary>
		/// Whether to append to (rather than overwrite) existing image files.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to append to (rather than overwrite) existing image files.")]
		public bool Append { get { return mAppend; } set { mAppend = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool mAppend;
		/// <summary>
		/// Whether to apply overprint.
		/// </summary>
		[Category("Settings")]
		[Description("Whether to apply overprint.")]
		public bool Overprint { get { return mOverprint; } set { mOverprint = value; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool mOverprint;
		/// <summary>
		/// Writes the canvas to disk: the vector path for document formats, otherwise raster
		/// rendering followed by optional JPEG metadata embedding.
		/// </summary>
		internal void SaveAs(Canvas inCanvas, string inFile)
		{
			try
			{
				// The path is made absolute first, so the extension checks and each Embed result
				// are compared against the same full path.
				inFile = Path.GetFullPath(inFile);
				
				// A canvas with zero width or height is given 256 before export, and this change
				// stays on the canvas.
				if (inCanvas.Width == 0) inCanvas.Width = 256;
				if (inCanvas.Height == 0) inCanvas.Height = 256;
				if (UseDocSave(inFile))
				{
					SaveFileOrStreamAsVectorOutput(inFile, null, inCanvas);
				}
				else
				{
					PrepareForRendering(inCanvas, inFile, false);
					// The rendered image is written to disk before any metadata is embedded,
					// because each Embed call works on the file already on disk.
					inCanvas.Doc.PdfOptionsProperty.SaveToFile(inFile);
					if (IsJpeg(inFile))
					{
						// Metadata is embedded in the order IRB, IPTC, Exif; each Embed must
						// return the same path, otherwise that step counts as failed.
						if (IPTC != null || Exif != null || Irb != null)
						{
							if (Irb != null && Irb.Embed(inFile) != inFile) throw IGException.Create("ImageGlue.IrbEmbedFailed");
							if (IPTC != null && IPTC.Embed(inFile) != inFile) throw IGException.Create("ImageGlue.IptcEmbedFailed");
							if (Exif != null && Exif.Embed(inFile) != inFile) throw IGException.Create("ImageGlue.ExifEmbedFailed");
						}

					}
				}
			}
			catch (IGException e1)
			{
				// IGExceptions are rethrown with the SaveFailed key placed before the inner
				// message; other exceptions go to the next handler.
				throw IGException.Create("ImageGlue.SaveFailed" + e1.Message);
			}
			catch (Exception e2)
			{
				throw e2;
			}
		}  

		/// <summary>
		/// Same routing as SaveAs but returns the output in memory; inName can be a bare type such
		/// as "png" or a file name.
		/// </summary>
		internal byte[] GetAs(Canvas inCanvas, string inName)
		{
			try
			{
				// "png" becomes ".png", so the EndsWith checks below and in PrepareForRendering
				// find the extension.
				if (!inName.Contains("."))  inName = (".")+ inName;
				if (inCanvas.Width == 0) inCanvas.Width = 256;
				if (inCanvas.Height == 0) inCanvas.Height = 256;
				if (UseDocSave(inName))
				{
					// The vector path writes into this stream, and its whole content is then
					// copied out from the start.
					MemoryStream m = new MemoryStream();
					try
					{

						SaveFileOrStreamAsVectorOutput(inName, m, inCanvas);
                        byte[] bytes = new byte[m.Length];
                        // The stream is rewound after saving, because Save leaves the position at
                        // the end and a read from there would return nothing.
                        m.Position = 0;
                        m.Read(bytes, 0, bytes.Length);
                        return bytes;
                    }
					finally
					{
						// The finally block disposes the stream on both the return path and the
						// exception path.
						m?.Dispose();
					}
				}
				// isType is true here because inName may be a bare type rather than a path.
				PrepareForRendering(inCanvas, inName, true);
				byte[] bytes2 = (inCanvas.Doc.PdfOptionsProperty.SaveToBytes(inName));
				if (IsJpeg(inName))
				{
					// IPTC is embedded first and Exif after it, each into the bytes returned by
					// the previous step; an empty array means the embed failed.
					if (IPTC != null || Exif != null)
					{
						if (IPTC != null)
						{
							bytes2 = IPTC.Embed(bytes2);
							if (bytes2.Length == 0) throw IGException.Create("ImageGlue.IptcEmbedFailed");
						}
						if (Exif != null)
						{
							bytes2 = Exif.Embed(bytes2);
							if (bytes2.Length == 0) throw IGException.Create("ImageGlue.ExifEmbedFailed");
						}
					}
				}
				return bytes2;
			}
			catch (IGException e1)
			{
				throw IGException.Create("ImageGlue.SaveFailed" + e1.Message);
			}
			catch (Exception e2)
			{
				throw e2;
			}
		}
		/// <summary>
		/// Renders the canvas to a Bitmap through the raster path, with no extension-specific
		/// settings, since an empty type is passed.
		/// </summary>
		internal Bitmap GetBitmap(Canvas inCanvas)
		{
			try
			{
				if (inCanvas.Width == 0) inCanvas.Width = 256;
				if (inCanvas.Height == 0) inCanvas.Height = 256;
				PrepareForRendering(inCanvas, string.Empty, true);
				// Set after PrepareForRendering, so this overrides both the ColorSpace setting and
				// any grayscale palette: a Bitmap is always produced from RGB.
				inCanvas.Doc.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Rgb;
				return (inCanvas.Doc.PdfOptionsProperty.SaveToBitmap());
			}
			catch (IGException e1)
			{
				// IGExceptions are wrapped with the ConvertFailedToBitmap key; other exceptions
				// are rethrown.
				throw IGException.Create("ImageGlue.ConvertFailedToBitmap"+ e1.Message);
			}
			catch (Exception e2)
			{
				throw e2;
			}
		}  
		/// <summary>
		/// Maps the public color space enum to the renderer's color model; the Device and Cal
		/// variants of RGB and of Gray map to the same model.
		/// </summary>
		private ColorModels.ColorModel ConvertColorSpace(ColorSpaceType inColorSpace)
		{
			switch (inColorSpace)
			{
				case ColorSpaceType.DeviceRGB:
				case ColorSpaceType.CalRGB:
					return ColorModels.ColorModel.Rgb;
				case ColorSpaceType.DeviceGray:
				case ColorSpaceType.CalGray:
					return ColorModels.ColorModel.Gray;
				case ColorSpaceType.DeviceCMYK:
					return ColorModels.ColorModel.Cmyk;
				case ColorSpaceType.Lab:
					return ColorModels.ColorModel.Lab;
			}
			// Any value not listed, such as a new enum member, falls back to Rgb.
			return ColorModels.ColorModel.Rgb;
		}

		/// <summary>
		/// Accepts "rgb", "DeviceRGB", "gray", "grey", "cmyk" and "lab", ignoring case; any other
		/// string throws.
		/// </summary>
		private ColorSpaceType ConvertColorSpace(string inColorSpace)
		{
			if (GeneralUtilities.EqualsIgnoreCase(inColorSpace, "rgb") || GeneralUtilities.EqualsIgnoreCase(inColorSpace, "DeviceRGB")) return ColorSpaceType.DeviceRGB;
			if (GeneralUtilities.EqualsIgnoreCase(inColorSpace, "gray") || GeneralUtilities.EqualsIgnoreCase(inColorSpace, "grey")) return ColorSpaceType.DeviceGray;
			if (GeneralUtilities.EqualsIgnoreCase(inColorSpace, "cmyk")) return ColorSpaceType.DeviceCMYK;
			if (GeneralUtilities.EqualsIgnoreCase(inColorSpace, "lab")) return ColorSpaceType.Lab;
			throw IGException.Create(string.Format("ImageGlue.UnknownColorSpace", inColorSpace));
		}
		
		/// <summary>
		/// Builds the render-mode string handed to SetRenderMode: a color string, an "X,Y" point,
		/// or null when neither is set.
		/// </summary>
		private string TransparentColorString()
		{
			// "{0,6}" pads to at least six characters with leading spaces, not zeros.
			if (TransparentColor != null ) return string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "#{0,6}", TransparentColor.RGB);
			// Coordinates pass through CoordinateTransform.Identity and are formatted with the
			// invariant culture, so the decimal separator is always '.'.
			if (TransparentPoint != null) return string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "{0},{1}", CoordinateTransform.Identity(TransparentPoint.X), CoordinateTransform.Identity(TransparentPoint.Y));
			return null;
		}
		/// <summary>
		/// True for names that should be saved as a whole document rather than rendered; all
		/// comparisons ignore case.
		/// </summary>
		private bool UseDocSave(string inName)
		{
			return (IsPDF(inName) || inName.EndsWith(".svg", StringComparison.OrdinalIgnoreCase) || inName.EndsWith(".svgz", StringComparison.OrdinalIgnoreCase) || inName.EndsWith(".ai", StringComparison.OrdinalIgnoreCase) || inName.EndsWith(".eps", StringComparison.OrdinalIgnoreCase) || inName.EndsWith(".wmf", StringComparison.OrdinalIgnoreCase));
		}

		private bool IsPDF(string inName)
		{
			return inName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase);
		}

		private bool IsJpeg(string inName)
		{
			return inName.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase) || inName.EndsWith(".jpeg", StringComparison.OrdinalIgnoreCase);
		}

		private bool IsPostscript(string inName)
		{
			return inName.EndsWith(".ps", StringComparison.OrdinalIgnoreCase) || inName.EndsWith(".eps", StringComparison.OrdinalIgnoreCase);
		}
		/// <summary>
		/// Prepares the canvas document's page boxes, saves it to the stream or file, and then
		/// resets the boxes so the document can be exported again.
		/// </summary>
		private void SaveFileOrStreamAsVectorOutput(string inFile, MemoryStream inStream, Canvas inCanvas)
		{
			Document2 doc = inCanvas.Doc;
            int layerId = 0;
			// Before saving, each stream object that is not encoded is reset.
			doc.FindNext();
			for (int i = 0; i < doc.IndirectObjectStore.Count; i++)
			{
				StreamObject doc2;
				if ((doc2 = (doc.IndirectObjectStore[i] as StreamObject)) != null && !doc2.IsEncoded)
				{
					doc2.Reset();
				}
			}
			// Only a PDF target with at least one user box uses the Pdf options; all other vector
			// targets get a MediaBox made from the canvas size.
			if (IsPDF(inFile) && Pdf.HasBox)
			{
				// Each user box is scaled by Pdf.Scale, the factor chosen through the Units
				// setter.
				if (Pdf.MediaBox != null) SetPDFBox(doc, "MediaBox", Pdf.MediaBox, Pdf.Scale);
				if (Pdf.CropBox != null) SetPDFBox(doc, "CropBox", Pdf.CropBox, Pdf.Scale);
				if (Pdf.ArtBox != null) SetPDFBox(doc, "ArtBox", Pdf.ArtBox, Pdf.Scale);
				if (Pdf.BleedBox != null) SetPDFBox(doc, "BleedBox", Pdf.BleedBox, Pdf.Scale);
				if (Pdf.TrimBox != null) SetPDFBox(doc, "TrimBox", Pdf.TrimBox, Pdf.Scale);

				// 792 is the page-top reference that the MediaBox code here also uses; a different
				// top needs a content layer that shifts the content.
				if (doc.VisiblePageSize.Top != 792)
				{
					// The prefix "1 0 0 1 0 " is ten characters long, so index 10 is where the
					// offset starts; for Top 842 the text is "1 0 0 1 0 50".
					string text = string.Format(System.Globalization.NumberFormatInfo.InvariantInfo, "1 0 0 1 0 {0}" , (doc.VisiblePageSize.Top - 792));
					if (text[10] != '0' || text[11] != ' ')
					{
						// The insertion position is saved and restored, so adding the layer after
						// the last one (LayerCount + 1) does not move later insertions.
						int savedPosition = doc.InsertionPosition;
						doc.InsertionPosition = doc.LayerCount + 1;
						layerId = doc.AddContentLayer();
						doc.InsertionPosition = savedPosition;
						doc.SetInfo(layerId, "Matrix", text);
					}
				}
			}
			else
			{
				// The box spans the canvas size and is moved so its top lands at 792; for example,
				// a height of 200 places its bottom at 592.
				XRect box = new XRect(inCanvas.Width, inCanvas.Height);
				box.Move(0,792 - inCanvas.Height);
				SetPDFBox(doc, "MediaBox", box, Pdf.Scale);
			}
			if (inStream != null)
			{
				// The name is assigned to DefaultFileExtension before the stream save, since a
				// stream has no file name of its own.
				doc.SaveOptionsProperty.DefaultFileExtension = inFile;
				doc.Save(inStream);
			}
			else if (inFile != null)
			{
				doc.Save(inFile);
			}

			// After saving, the PDF boxes are reset: MediaBox and CropBox to 612 by 792 at scale 1
			// and the other three to null, and any added layer is removed.
			if (IsPDF(inFile) && Pdf.HasBox)
			{
				SetPDFBox(doc, "MediaBox", new XRect(612, 792), 1);
				SetPDFBox(doc, "CropBox", new XRect(612, 792), 1);
				SetPDFBox(doc, "ArtBox", null, 1);
				SetPDFBox(doc, "BleedBox", null, 1);
				SetPDFBox(doc, "TrimBox", null, 1);
				// layerId is still 0 if no shift layer was added, so nothing is deleted in that
				// case.
				if (layerId != 0)
				{
					doc.DeletePage(layerId);
				}
			}
		}

		/// <summary>
		/// Copies the export settings onto the document's render options; isType tells whether
		/// inFileOrType is a bare type or a file name, which matters for finding the extension.
		/// </summary>
		private void PrepareForRendering(Canvas inCanvas, string inFileOrType, bool isType)
		{
			// The drawing rectangle text is built from the canvas size after CoordinateTransform
			// is applied.
			inCanvas.Doc.DrawRectangle.Text = CoordinateTransform.ApplyTransform(new BoundingBox(inCanvas.Width, inCanvas.Height)).GetString();
			inCanvas.Doc.PdfOptionsProperty.Quality = (int)(Quality + 0.5);
			// A transparent color needs an alpha channel, so UseAlpha is switched on before
			// SaveAlpha is read from it.
			if (TransparentColor != null) UseAlpha = true;
			inCanvas.Doc.PdfOptionsProperty.SetRenderMode(TransparentColorString());
			inCanvas.Doc.PdfOptionsProperty.SaveAlpha = UseAlpha;
			inCanvas.Doc.PdfOptionsProperty.SetOutputResX(HRes);
			inCanvas.Doc.PdfOptionsProperty.SetOutputResY(VRes);
			// The order matters: the base color space is set first, and a gray palette or 1-bit
			// TIFF output can then replace it.
			inCanvas.Doc.PdfOptionsProperty.ColorSpace = ConvertColorSpace(ColorSpace);
			inCanvas.Doc.PdfOptionsProperty.DefaultRgbProfile = IccRgb;
			inCanvas.Doc.PdfOptionsProperty.DefaultCmykProfile = IccCmyk;
			inCanvas.Doc.PdfOptionsProperty.DefaultGrayProfile = IccGray;
			inCanvas.Doc.PdfOptionsProperty.OutputProfile = EmbedColorProfile;
			// 8 bits per component is the default; the TIFF and PNG checks below may change it to
			// 1 or 16.
			inCanvas.Doc.PdfOptionsProperty.BitsPerComponent = 8;
			inCanvas.Doc.PdfOptionsProperty.SetGamma(Depth);
			if (Palette != null)
			{
				if (Palette.Definition == XPalette.PaletteDefinition.Grayscale || Palette.Definition == XPalette.PaletteDefinition.BlackAndWhite) inCanvas.Doc.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Gray;
			}
			// When a bare type is given, a dot is added, so "tif" yields ".tif", while "out.tiff"
			// yields ".tiff".
			string text = Path.GetExtension((isType && !inFileOrType.Contains(".")) ? ("."+inFileOrType) : inFileOrType);
			if (GeneralUtilities.EqualsIgnoreCase(text, ".tif") || GeneralUtilities.EqualsIgnoreCase(text, ".tiff"))
			{
				// Depth 1 or one of the listed compressions gives 1-bit gray output with inverted
				// pixels.
				if (Depth == 1 || ValueParser2.IndexOfValue(Compression, new string[] { "ccitt1d", "ccitt3", "ccitt3d", "ccitt4", "rle" }) >= 0)
				{
					inCanvas.Doc.PdfOptionsProperty.BitsPerComponent = 1;
					inCanvas.Doc.PdfOptionsProperty.ColorSpace = ColorModels.ColorModel.Gray;
					inCanvas.Doc.SetInfo(0, "InvertPixels", "true");
				}
			}
			if (GeneralUtilities.EqualsIgnoreCase(text, ".png") && mDepth == 16)
			{
				inCanvas.Doc.PdfOptionsProperty.BitsPerComponent = 16;
			}
			// A PDF rendered this way gets a MediaBox of the canvas size with its top at 792, the
			// same as the vector path without user boxes.
			if (GeneralUtilities.EqualsIgnoreCase(text, ".pdf"))
			{
				XRect box = new XRect(inCanvas.Width, inCanvas.Height);
				box.Move(0,792 - inCanvas.Height);
				SetPDFBox(inCanvas.Doc, "MediaBox", box, Pdf.Scale);
			}
			inCanvas.Doc.PdfOptionsProperty.Halftone = DefaultHalftone;
			// Author, Title, Comment, Interlace, Dither, Compression and the palette are forwarded
			// through these setters as they stand.
			inCanvas.Doc.PdfOptionsProperty.SetBackgroundColorSpace(Author);
			inCanvas.Doc.PdfOptionsProperty.SetBackgroundValues(Title);
			inCanvas.Doc.PdfOptionsProperty.SetBackgroundColor(Comment);
			inCanvas.Doc.PdfOptionsProperty.SetBackgroundOpacity(Interlace);
			inCanvas.Doc.PdfOptionsProperty.SetReverseOrder(Dither);
			inCanvas.Doc.PdfOptionsProperty.NumberOfOutputStrips = NumTiffStrips;
			inCanvas.Doc.PdfOptionsProperty.SetPaletteName(Compression);
			inCanvas.Doc.PdfOptionsProperty.JpegProgressive = Progressive;
			inCanvas.Doc.PdfOptionsProperty.AntiAliasEntireScene = AntiAlias;
			// Without a palette, an empty string is passed rather than null.
			inCanvas.Doc.PdfOptionsProperty.SetPalette(((Palette == null) ? string.Empty : Palette.Encode()));
			inCanvas.Doc.PdfOptionsProperty.AppendFile = Append;
			inCanvas.Doc.PdfOptionsProperty.ApplyOverprint = Overprint;
		}

		/// <summary>
		/// Resolves the given profile name in place through ref, so the caller stores the resolved
		/// form.
		/// </summary>
		private bool ColorProfileIsValid(ref string colorProfileFile)
		{
			// An existing file is turned into an absolute path.
			if (File.Exists(colorProfileFile))
			{
				colorProfileFile = Path.GetFullPath(colorProfileFile);
				return true;
			}
			// Next, the name is appended directly to ColorProfileDirectory, with no separator
			// added, and checked as a file.
			if (File.Exists(XSettings.ColorProfileDirectory + colorProfileFile))
			{
				colorProfileFile = XSettings.ColorProfileDirectory + colorProfileFile;
				return true;
			}

			// With no file found, only the keywords "none", "cmyk" and "rgb" are accepted,
			// ignoring case, and the value is left unchanged.
			return (GeneralUtilities.EqualsIgnoreCase("none", colorProfileFile) || GeneralUtilities.EqualsIgnoreCase("cmyk", colorProfileFile) || GeneralUtilities.EqualsIgnoreCase("rgb", colorProfileFile));
		}
	}
}
