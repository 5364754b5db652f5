/*
 * Holds the settings for writing a canvas out as an image or vector document, and applies them
 * when exporting. SaveAs writes a file and GetAs returns bytes. Both pick a route by name suffix:
 * .pdf, .ps, .pcl, .pctl, .ai and .ai9 go through the document's own save with page boxes set,
 * while other names are rendered through the canvas document's AKIImage after PrepareForRendering
 * copies the rendering settings onto it. GetBitmap takes the raster route and forces RGB. The
 * nested PdfOptions supplies page boxes and a unit scale for the vector route. Exports change the
 * shared canvas document and may also set the canvas size and UseAlpha, so those changes remain
 * after each call.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ImageGlue7 {
	/// <summary>
	/// Canvas export configuration class.
	/// </summary>
	[ Category( "Component" ) ]
	[ Description( "Canvas export configuration class." ) ]
	public sealed class XExport {
		/// <summary>
		/// PdfOptions object.
		/// </summary>
		[ Category( "Component" ) ]
		[ Description( "The PDF export options." ) ]
		public sealed class PdfOptions {
			/// <summary>
			/// Create a standard page size box, in points.
			/// </summary>
			[ Category( "Operation" ) ]
			[ Description( "Create a standard page size box, in points." ) ]
			public static XRect MakeStandardBox( string inValue ) {
				// Any failure here, including the badparameter errors raised inside this block, is
				// routed through IGException.Transcode in the catch below.
				try {
					// A single token is required: null is rejected, and so is text that splits on
					// a space, comma or semicolon into more than one piece (for example "612
					// 792"), before Rectangle2 ever parses it.
					if ( inValue == null || inValue.Split( new char[] { ' ', ',', ';' } ).Length > 1 ) {
						throw WebAlvetor.ImageGlue.Internal.IGException.Create( "badparameter - " + inValue );
					}
					Rectangle2 objRect = new Rectangle2( inValue );
					// A parsed result with all four edges at zero is treated as unparseable input
					// and rejected, so no empty box is ever returned.
					if ( objRect.Left == 0 && objRect.Right == 0 && objRect.Top == 0 && objRect.Bottom == 0 ) {
						throw WebAlvetor.ImageGlue.Internal.IGException.Create( "badparameter - " + inValue );
					}
					// The XRect is built from the parsed rectangle with the edges passed in left,
					// bottom, right, top order.
					return new XRect( objRect.Left, objRect.Bottom, objRect.Right, objRect.Top );
				}
				catch ( Exception obj ) {
					throw WebAlvetor.ImageGlue.Internal.IGException.Transcode( obj, false );
				}
			}
			/// <summary>
			/// Each box stays null until set; SaveFileOrStreamAsVectorOutput writes only the
			/// non-null ones, and HasBox tests whether any of them is set.
			/// </summary>
			private XRect mMediaBox;
			private XRect mCropBox;
			private XRect mArtBox;
			private XRect mBleedBox;
			private XRect mTrimBox;
			/// <summary>
			/// Units starts null and the scale starts at 1.0, so boxes are written unscaled until
			/// Units is given a name that GetScale recognises.
			/// </summary>
			private string mUnits;
			private double mScale = 1.0;
			/// <summary>
			/// The PDF media box.
			/// </summary>
			[ Category( "Settings" ) ]
			[ Description( "The PDF media box." ) ]
			public XRect MediaBox {
				get {
					return mMediaBox;
				}
				set {
					mMediaBox = value;
				}
			}
			/// <summary>
			/// The PDF crop box.
			/// </summary>
			[ Category( "Settings" ) ]
			[ Description( "The PDF crop box." ) ]
			public XRect CropBox {
				get {
					return mCropBox;
				}
				set {
					mCropBox = value;
				}
			}
			/// <summary>
			/// The PDF art box.
			/// </summary>
			[ Category( "Settings" ) ]
			[ Description( "The PDF art box." ) ]
			public XRect ArtBox {
				get {
					return mArtBox;
				}
				set {
					mArtBox = value;
				}
			}
			/// <summary>
			/// The PDF bleed box.
			/// </summary>
			[ Category( "Settings" ) ]
			[ Description( "The PDF bleed box." ) ]
			public XRect BleedBox {
				get {
					return mBleedBox;
				}
				set {
					mBleedBox = value;
				}
			}
			/// <summary>
			/// The PDF trim box.
			/// </summary>
			[ Category( "Settings" ) ]
			[ Description( "The PDF trim box." ) ]
			public XRect TrimBox {
				get {
					return mTrimBox;
				}
				set {
					mTrimBox = value;
				}
			}
			/// <summary>
			/// The PDF measurement units.
			/// </summary>
			[ Category( "Settings" ) ]
			[ Description( "The PDF measurement units." ) ]
			public string Units {
				get {
					return mUnits;
				}
				set {
					// An unrecognised name makes GetScale return 0, so the setter throws and both
					// the previous units and the previous scale stay in place.
					double dblScale = GetScale( value );
					if ( dblScale > 0 ) {
						mScale = dblScale;
						mUnits = value;
					} else {
						throw WebAlvetor.ImageGlue.Internal.IGException.Create( "badparameter - " + value );
					}
				}
			}
			/// <summary>
			/// This is the multiplier that SetPDFBox applies to every box coordinate on the vector
			/// route.
			/// </summary>
			internal double Scale {
				get {
					return mScale;
				}
			}
			/// <summary>
			/// True when at least one of the five boxes is non-null; it selects the custom-box
			/// branch on PDF output and the restore step after saving.
			/// </summary>
			[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] internal bool HasBox {
				get {
					return MediaBox != null || CropBox != null || ArtBox != null || BleedBox != null || TrimBox != null;
				}
			}
			/// <summary>
			/// Maps a unit name to the factor that Units stores. Each name is compared
			/// case-insensitively and in full, label and abbreviation together, as in "Inches
			/// (in)". Any other text falls through every branch and yields 0, which the Units
			/// setter treats as invalid.
			/// </summary>
			internal double GetScale( string inUnits ) {
				double dblScale = 0.0;
				if ( MiscUtil.EqualsIgnoreCase( inUnits, "Points (pt)" ) ) {
					dblScale = 1;
				} else if ( MiscUtil.EqualsIgnoreCase( inUnits, "Picas (pica)" ) ) {
					dblScale = 0.05;
				} else if ( MiscUtil.EqualsIgnoreCase( inUnits, "Illustrator Centimeters (ai)" ) ) {
					dblScale = 1.0655433070866143;
				} else if ( MiscUtil.EqualsIgnoreCase( inUnits, "Image Centimeters (img)" ) ) {
					dblScale = 0.996264;
				} else if ( MiscUtil.EqualsIgnoreCase( inUnits, "Framemaker Centimeters (fcm)" ) ) {
					dblScale = 0.99626400992126;
				} else if ( MiscUtil.EqualsIgnoreCase( inUnits, "Image Inches (imi)" ) ) {
					dblScale = 1.1338582677165356;
				} else if ( MiscUtil.EqualsIgnoreCase( inUnits, "Framemaker Inches (fmi)" ) ) {
					dblScale = 12;
				} else if ( MiscUtil.EqualsIgnoreCase( inUnits, "Inches (in)" ) ) {
					dblScale = 12.843779527559056;
				} else if ( MiscUtil.EqualsIgnoreCase( inUnits, "Millimeters (mm)" ) ) {
					dblScale = 11.955168;
				} else if ( MiscUtil.EqualsIgnoreCase( inUnits, "Illustrator Millimeters (aimm)" ) ) {
					dblScale = 11.955168119055118;
				} else if ( MiscUtil.EqualsIgnoreCase( inUnits, "QuarkXPress/InDesign Millimeters (xf/ip mm)" ) ) {
					dblScale = 0.0028346456692913387;
				} else if ( MiscUtil.EqualsIgnoreCase( inUnits, "Corel DRAW Millimeters (mmdr)" ) ) {
					dblScale = 2.8346456692913384;
				} else if ( MiscUtil.EqualsIgnoreCase( inUnits, "Preview and TIFF Points (PreviewTIFF)" ) ) {
					dblScale = 28.34645669291339;
				} else if ( MiscUtil.EqualsIgnoreCase( inUnits, "Shockwave Twips (twip)" ) ) {
					dblScale = 2834.645669291339;
				} else if ( MiscUtil.EqualsIgnoreCase( inUnits, "Other Units (o1)" ) ) {
					dblScale = 72;
				} else if ( MiscUtil.EqualsIgnoreCase( inUnits, "Other Units (o2)" ) ) {
					dblScale = 864;
				}
				return dblScale;
			}
		}
		/// <summary>
		/// Export defaults come from these initialisers: quality 50, depth 32, 72 dpi both ways,
		/// DeviceRGB, packbits compression and halftone "none". Dither, interlace, alpha,
		/// progressive, anti-alias, append and overprint all start off.
		/// </summary>
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private bool mDither;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private double mQuality = 50;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private int mDepth = 32;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private XPalette mPalette;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private XColor mTransparentColor;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private XPoint mTransparentPoint;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private bool mInterlace;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private bool mUseAlpha;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private double mHRes = 72;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private double mVRes = 72;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private ColorSpaceType mColorSpace = ColorSpaceType.DeviceRGB;
		/// <summary>
		/// Field initialisers skip the setters' checks, but these profile defaults are keywords
		/// that ColorProfileIsValid accepts anyway.
		/// </summary>
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private string mEmbedColorProfile = "*Default";
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private string mIccRgb = "*None";
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private string mIccCmyk = "*None";
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private string mIccGray = "*None";
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private string mCompression = "packbits";
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private int mNumTiffStrips;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private bool mProgressive;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private string mTitle = string.Empty;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private string mAuthor = string.Empty;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private string mComment = string.Empty;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private bool mAntiAlias;
		/// <summary>
		/// A PdfOptions instance exists from construction, and the vector route reads Pdf.HasBox
		/// and Pdf.Scale without checking for null.
		/// </summary>
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private PdfOptions mPdfOptions = new PdfOptions();
		/// <summary>
		/// These three stay null by default; on the JPEG raster routes only the non-null ones are
		/// embedded.
		/// </summary>
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private IPTCData mIPTC;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private ExifData mExif;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private PhotoshopData mIrb;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private string mDefaultHalftone = "none";
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private bool mAppend;
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ] private bool mOverprint;
		/// <summary>
		/// The quality when performing a lossy compression, for example with JPEG or SWF.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The quality when performing a lossy compression, for example with JPEG or SWF." ) ]
		public double Quality {
			get {
				return mQuality;
			}
			// Out-of-range values are clamped rather than rejected: 150 stores 100 and -5 stores
			// 0.
			set {
				if ( value < 0 ) {
					mQuality = 0;
				} else if ( value > 100 ) {
					mQuality = 100;
				} else {
					mQuality = value;
				}
			}
		}
		/// <summary>
		/// The depth of the exported image.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The depth of the exported image." ) ]
		public int Depth {
			get {
				return mDepth;
			}
			// There is no range check here. PrepareForRendering passes the value to SetDepth; a
			// value of 1 also switches TIFF output to 1-bit gray, and 16 raises PNG output to 16
			// bits.
			set {
				mDepth = value;
			}
		}
		/// <summary>
		/// The palette used for reducing colors.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The palette used for reducing colors." ) ]
		public XPalette Palette {
			get {
				return mPalette;
			}
			// When non-null, PrepareForRendering sends its encoded form to the image and, for
			// Grayscale or BlackAndWhite definitions, switches the colour space to gray.
			set {
				mPalette = value;
			}
		}
		/// <summary>
		/// Whether to dither colors when exporting.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Whether to dither colors when exporting." ) ]
		public bool Dither {
			get {
				return mDither;
			}
			set {
				mDither = value;
			}
		}
		/// <summary>
		/// The GIF transparent color.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The GIF transparent color." ) ]
		public XColor TransparentColor {
			get {
				return mTransparentColor;
			}
			// Setting a colour makes PrepareForRendering turn UseAlpha on, and the colour is used
			// in preference to TransparentPoint.
			set {
				mTransparentColor = value;
			}
		}
		/// <summary>
		/// The GIF transparent point.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The GIF transparent point." ) ]
		public XPoint TransparentPoint {
			get {
				return mTransparentPoint;
			}
			// Used only while TransparentColor is null; it is sent to the image as an "x,y"
			// string.
			set {
				mTransparentPoint = value;
			}
		}
		/// <summary>
		/// Whether to interlace.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Whether to interlace." ) ]
		public bool Interlace {
			get {
				return mInterlace;
			}
			set {
				mInterlace = value;
			}
		}
		/// <summary>
		/// Whether to use the alpha channel.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Whether to use the alpha channel." ) ]
		public bool UseAlpha {
			get {
				return mUseAlpha;
			}
			// PrepareForRendering overwrites this with true whenever TransparentColor is set, and
			// the change remains after the export ends.
			set {
				mUseAlpha = value;
			}
		}
		/// <summary>
		/// The horizontal resolution, in dots per inch.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The horizontal resolution, in dots per inch." ) ]
		public double HRes {
			get {
				return mHRes;
			}
			set {
				mHRes = value;
			}
		}
		/// <summary>
		/// The vertical resolution, in dots per inch.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The vertical resolution, in dots per inch." ) ]
		public double VRes {
			get {
				return mVRes;
			}
			set {
				mVRes = value;
			}
		}
		/// <summary>
		/// The color space of the exported image.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The color space of the exported image." ) ]
		public ColorSpaceType ColorSpace {
			get {
				return mColorSpace;
			}
			set {
				mColorSpace = value;
			}
		}
		/// <summary>
		/// The path to the output ICC color profile.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The path to the output ICC color profile." ) ]
		public string EmbedColorProfile {
			get {
				return mEmbedColorProfile;
			}
			set {
				// ColorProfileIsValid may rewrite value to a resolved path before it is stored; on
				// failure value is unchanged, so the error names the text as given.
				if ( ColorProfileIsValid( ref value ) ) {
					mEmbedColorProfile = value;
				} else {
					throw WebAlvetor.ImageGlue.Internal.IGException.Create( String.Format( "badcolorprofile - {0}", value ) );
				}
			}
		}
		/// <summary>
		/// The path to the RGB ICC color profile.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The path to the RGB ICC color profile." ) ]
		public string IccRgb {
			get {
				return mIccRgb;
			}
			set {
				// Uses the same resolution and validation as EmbedColorProfile, storing the
				// resolved path.
				if ( ColorProfileIsValid( ref value ) ) {
					mIccRgb = value;
				} else {
					throw WebAlvetor.ImageGlue.Internal.IGException.Create( String.Format( "badcolorprofile - {0}", value ) );
				}
			}
		}
		/// <summary>
		/// The path to the CMYK ICC color profile.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The path to the CMYK ICC color profile." ) ]
		public string IccCmyk {
			get {
				return mIccCmyk;
			}
			set {
				// Uses the same resolution and validation as EmbedColorProfile, storing the
				// resolved path.
				if ( ColorProfileIsValid( ref value ) ) {
					mIccCmyk = value;
				} else {
					throw WebAlvetor.ImageGlue.Internal.IGException.Create( String.Format( "badcolorprofile - {0}", value ) );
				}
			}
		}
		/// <summary>
		/// The path to the Gray ICC color profile.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The path to the Gray ICC color profile." ) ]
		public string IccGray {
			get {
				return mIccGray;
			}
			set {
				// Uses the same resolution and validation as EmbedColorProfile, storing the
				// resolved path.
				if ( ColorProfileIsValid( ref value ) ) {
					mIccGray = value;
				} else {
					throw WebAlvetor.ImageGlue.Internal.IGException.Create( String.Format( "badcolorprofile - {0}", value ) );
				}
			}
		}
		/// <summary>
		/// The compression to apply when exporting as TIFF.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The compression to apply when exporting as TIFF." ) ]
		public string Compression {
			get {
				return mCompression;
			}
			// Not validated here. PrepareForRendering checks it against lzw, zip, tip, b3d, b2d
			// and flate to decide the TIFF bit depth, then passes it to SetCompression.
			set {
				mCompression = value;
			}
		}
		/// <summary>
		/// The number of strips to place in a tiff export.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The number of strips to place in a tiff export." ) ]
		public int NumTiffStrips {
			get {
				return mNumTiffStrips;
			}
			set {
				mNumTiffStrips = value;
			}
		}
		/// <summary>
		/// Whether the JPEG export should be progressive.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Whether the JPEG export should be progressive." ) ]
		public bool Progressive {
			get {
				return mProgressive;
			}
			set {
				mProgressive = value;
			}
		}
		/// <summary>
		/// The title of the image.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The title of the image." ) ]
		public string Title {
			get {
				return mTitle;
			}
			set {
				mTitle = value;
			}
		}
		/// <summary>
		/// The author of the image - the artist.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The author of the image - the artist." ) ]
		public string Author {
			get {
				return mAuthor;
			}
			set {
				mAuthor = value;
			}
		}
		/// <summary>
		/// The description of the image.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The description of the image." ) ]
		public string Comment {
			get {
				return mComment;
			}
			set {
				mComment = value;
			}
		}
		/// <summary>
		/// Whether to render with anti alias or not.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Whether to render with anti alias or not." ) ]
		public bool AntiAlias {
			get {
				return mAntiAlias;
			}
			set {
				mAntiAlias = value;
			}
		}
		/// <summary>
		/// The PDF export options.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The PDF export options." ) ]
		public PdfOptions Pdf {
			get {
				return mPdfOptions;
			}
			set {
				mPdfOptions = value;
			}
		}
		/// <summary>
		/// IPTC Data to be embedded in JPEG images.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "IPTC Data to be embedded in JPEG images." ) ]
		public IPTCData IPTC {
			get {
				return mIPTC;
			}
			set {
				mIPTC = value;
			}
		}
		/// <summary>
		/// Exif Data to be embedded in JPEG images.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Exif Data to be embedded in JPEG images." ) ]
		public ExifData Exif {
			get {
				return mExif;
			}
			set {
				mExif = value;
			}
		}
		/// <summary>
		/// IRB Data to be embedded in JPEG images.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "IRB Data to be embedded in JPEG images." ) ]
		public PhotoshopData Irb {
			get {
				return mIrb;
			}
			set {
				mIrb = value;
			}
		}
		/// <summary>
		/// Default halftone type and options.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Default halftone type and options." ) ]
		public string DefaultHalftone {
			get {
				return mDefaultHalftone;
			}
			set {
				mDefaultHalftone = value;
			}
		}
		/// <summary>
		/// Whether to append to (rather than overwrite) existing image files.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Whether to append to (rather than overwrite) existing image files." ) ]
		public bool Append {
			get {
				return mAppend;
			}
			set {
				mAppend = value;
			}
		}
		/// <summary>
		/// Whether to apply overprint.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Whether to apply overprint." ) ]
		public bool Overprint {
			get {
				return mOverprint;
			}
			set {
				mOverprint = value;
			}
		}
		/// <summary>
		/// Writes the canvas to a file whose format follows the name's suffix. The path is made
		/// absolute first, and each metadata Embed below must hand back that same full path.
		/// </summary>
		internal void SaveAs( Canvas inCanvas, string inFile ) {
			try {
				inFile = System.IO.Path.GetFullPath( inFile );
				// A zero width or height is replaced by 256 on the canvas itself before either
				// route runs, so the canvas keeps that size after the call.
				if ( inCanvas.Width == 0 ) {
					inCanvas.Width = 256;
				}
				if ( inCanvas.Height == 0 ) {
					inCanvas.Height = 256;
				}
				if ( UseDocSave( inFile ) ) {
					SaveFileOrStreamAsVectorOutput( inFile, null, inCanvas );
				} else {
					PrepareForRendering( inCanvas, inFile, false );
					inCanvas.Doc.AKIImage.Save( inFile );
					// Metadata is added only after the raster file exists, in the order Irb, IPTC,
					// Exif. If an Embed returns any path other than the one it was given, a
					// specific error is raised.
					if ( IsJpeg( inFile ) ) {
						if ( IPTC != null || Exif != null || Irb != null ) {
							if ( Irb != null && Irb.Embed( inFile ) != inFile ) {
								throw WebAlvetor.ImageGlue.Internal.IGException.Create( "couldnotwritetargetirb" );
							}
							if ( IPTC != null && IPTC.Embed( inFile ) != inFile ) {
								throw WebAlvetor.ImageGlue.Internal.IGException.Create( "couldnotwritetargetiptc" );
							}
							if ( Exif != null && Exif.Embed( inFile ) != inFile ) {
								throw WebAlvetor.ImageGlue.Internal.IGException.Create( "couldnotwritetargetexif" );
							}
						}
					}
				}
			}
			catch ( WebAlvetor.ImageGlue.Internal.IGException obj ) {
				// Library errors from either route are raised again with "xpsave - " before their
				// message; other exceptions go through the second catch.
				throw WebAlvetor.ImageGlue.Internal.IGException.Create( "xpsave - " + obj.Message );
			}
			catch ( Exception obj ) {
				throw obj;
			}
		}
		/// <summary>
		/// Returns the exported bytes for a format named by a bare extension or a file name. For
		/// example "png" becomes ".png" while "out.png" is kept; the suffix then picks the route,
		/// as in SaveAs.
		/// </summary>
		internal byte[] GetAs( Canvas inCanvas, string inName ) {
			try {
				byte[] bytResult;
				if ( !inName.Contains( "." ) ) {
					inName = "." + inName;
				}
				if ( inCanvas.Width == 0 ) {
					inCanvas.Width = 256;
				}
				if ( inCanvas.Height == 0 ) {
					inCanvas.Height = 256;
				}
				if ( UseDocSave( inName ) ) {
					// The vector route writes into a memory stream, which is rewound and then
					// copied into an array of exactly its length.
					using ( System.IO.MemoryStream objStream = new System.IO.MemoryStream() ) {
						SaveFileOrStreamAsVectorOutput( inName, objStream, inCanvas );
						byte[] bytTemp = new byte[objStream.Length];
						objStream.Position = 0L;
						objStream.Read( bytTemp, 0, bytTemp.Length );
						bytResult = bytTemp;
					}
				} else {
					PrepareForRendering( inCanvas, inName, true );
					// On the raster route IPTC is embedded before Exif, each call replacing the
					// byte array; an empty array coming back from either Embed is taken as
					// failure.
					byte[] bytOutput = inCanvas.Doc.AKIImage.GetImage( inName );
					if ( IsJpeg( inName ) ) {
						if ( IPTC != null || Exif != null ) {
							if ( IPTC != null ) {
								bytOutput = IPTC.Embed( bytOutput );
								if ( bytOutput.Length == 0 ) {
									throw WebAlvetor.ImageGlue.Internal.IGException.Create( "couldnotwritetargetiptc" );
								}
							}
							if ( Exif != null ) {
								bytOutput = Exif.Embed( bytOutput );
								if ( bytOutput.Length == 0 ) {
									throw WebAlvetor.ImageGlue.Internal.IGException.Create( "couldnotwritetargetexif" );
								}
							}
						}
					}
					bytResult = bytOutput;
				}
				return bytResult;
			}
			catch ( WebAlvetor.ImageGlue.Internal.IGException obj ) {
				throw WebAlvetor.ImageGlue.Internal.IGException.Create( "xpsave - " + obj.Message );
			}
			catch ( Exception obj ) {
				throw obj;
			}
		}
		/// <summary>
		/// Renders the canvas to a System.Drawing bitmap. PrepareForRendering receives an empty
		/// type, whose extension is empty, so none of the TIFF, PNG or PDF adjustments apply. The
		/// colour space is then forced to RGB, overriding both ColorSpace and any gray palette
		/// choice.
		/// </summary>
		internal System.Drawing.Bitmap GetBitmap( Canvas inCanvas ) {
			try {
				if ( inCanvas.Width == 0 ) {
					inCanvas.Width = 256;
				}
				if ( inCanvas.Height == 0 ) {
					inCanvas.Height = 256;
				}
				PrepareForRendering( inCanvas, string.Empty, true );
				inCanvas.Doc.AKIImage.ColorSpace = ColorModels.ColorModel.Rgb;
				return inCanvas.Doc.AKIImage.GetBitmap();
			}
			catch ( WebAlvetor.ImageGlue.Internal.IGException obj ) {
				throw WebAlvetor.ImageGlue.Internal.IGException.Create( "xpbitmap - " + obj.Message );
			}
			catch ( Exception obj ) {
				throw obj;
			}
		}
		/// <summary>
		/// Maps the public colour space setting to the renderer's colour model. Both RGB kinds
		/// become Rgb, both gray kinds become Gray, DeviceCMYK becomes Cmyk and Lab stays Lab; any
		/// other value falls back to Rgb.
		/// </summary>
		private ColorModels.ColorModel ConvertColorSpace( ColorSpaceType inColorSpace ) {
			switch ( inColorSpace ) {
			case ColorSpaceType.DeviceRGB:
			case ColorSpaceType.CalRGB:
				return ColorModels.ColorModel.Rgb;
			case ColorSpaceType.Lab:
				return ColorModels.ColorModel.Lab;
			case ColorSpaceType.DeviceGray:
			case ColorSpaceType.CalGray:
				return ColorModels.ColorModel.Gray;
			case ColorSpaceType.DeviceCMYK:
				return ColorModels.ColorModel.Cmyk;
			}
			return ColorModels.ColorModel.Rgb;
		}
		/// <summary>
		/// Parses a colour space name case-insensitively, accepting RGB or DeviceRGB, Gray or
		/// DeviceGray, CMYK and Lab; anything else raises a badcolorspace error naming the input.
		/// </summary>
		private ColorSpaceType ConvertColorSpace( string inColorSpace ) {
			if ( MiscUtil.EqualsIgnoreCase( inColorSpace, "RGB" ) || MiscUtil.EqualsIgnoreCase( inColorSpace, "DeviceRGB" ) ) {
				return ColorSpaceType.DeviceRGB;
			}
			if ( MiscUtil.EqualsIgnoreCase( inColorSpace, "Gray" ) || MiscUtil.EqualsIgnoreCase( inColorSpace, "DeviceGray" ) ) {
				return ColorSpaceType.DeviceGray;
			}
			if ( MiscUtil.EqualsIgnoreCase( inColorSpace, "CMYK" ) ) {
				return ColorSpaceType.DeviceCMYK;
			}
			if ( MiscUtil.EqualsIgnoreCase( inColorSpace, "Lab" ) ) {
				return ColorSpaceType.Lab;
			}
			throw WebAlvetor.ImageGlue.Internal.IGException.Create( String.Format( "badcolorspace - {0}", inColorSpace ) );
		}
		/// <summary>
		/// Builds the argument for SetTransparentRGB: the colour's RGB value when a colour is set,
		/// else the point formatted by PageGeometry.FormatNumber, else null. Invariant formatting
		/// keeps the output independent of the current culture.
		/// </summary>
		private string TransparentColorString() {
			if ( TransparentColor != null ) {
				return String.Format( System.Globalization.NumberFormatInfo.InvariantInfo, "{0}", TransparentColor.RGB );
			} else if ( TransparentPoint != null ) {
				return string.Format( System.Globalization.NumberFormatInfo.InvariantInfo, "{0},{1}", PageGeometry.FormatNumber( TransparentPoint.X ), PageGeometry.FormatNumber( TransparentPoint.Y ) );
			} else {
				return null;
			}
		}
		/// <summary>
		/// Chooses the document-save route by case-insensitive suffix; for example "out.PDF" and
		/// "x.ai9" qualify, while "out.png" goes to raster rendering.
		/// </summary>
		private bool UseDocSave( string inName ) {
			return ( IsPDF( inName ) || inName.EndsWith( ".ps", StringComparison.OrdinalIgnoreCase ) || inName.EndsWith( ".pcl", StringComparison.OrdinalIgnoreCase ) || inName.EndsWith( ".pctl", StringComparison.OrdinalIgnoreCase ) || inName.EndsWith( ".ai", StringComparison.OrdinalIgnoreCase ) || inName.EndsWith( ".ai9", StringComparison.OrdinalIgnoreCase ) );
		}
		private bool IsPDF( string inName ) {
			return inName.EndsWith( ".pdf", StringComparison.OrdinalIgnoreCase );
		}
		/// <summary>
		/// Only names ending in .jpeg or .jpg, in any case, lead to metadata embedding.
		/// </summary>
		private bool IsJpeg( string inName ) {
			return inName.EndsWith( ".jpeg", StringComparison.OrdinalIgnoreCase ) || inName.EndsWith( ".jpg", StringComparison.OrdinalIgnoreCase );
		}
		private bool IsPostscript( string inName ) {
			return inName.EndsWith( ".eps", StringComparison.OrdinalIgnoreCase ) || inName.EndsWith( ".ps", StringComparison.OrdinalIgnoreCase );
		}
		/// <summary>
		/// Writes the canvas document through its own saver, to inStream when one is given and
		/// otherwise to inFile. Content is committed first, then page boxes are set and the
		/// document is saved. For PDFs with custom boxes the defaults are then put back and any
		/// added page is deleted, so later exports from the same document start again from 612 by
		/// 792 boxes.
		/// </summary>
		private void SaveFileOrStreamAsVectorOutput( string inFile, System.IO.MemoryStream inStream, Canvas inCanvas ) {
			Document3 objDoc = inCanvas.Doc;
			int intNewPage = 0;
			objDoc.MarkNewPage();
			int intCount = objDoc.Contents.Count;
			// Every non-variable ContentStream in Contents has SaveContent called before any box
			// is set or the document is saved.
			for ( int i = 0; i < intCount; i++ ) {
				ContentStream objContent = objDoc.Contents[i] as ContentStream;
				if ( objContent != null && !objContent.IsVariable ) {
					objContent.SaveContent();
				}
			}
			// Custom boxes apply only to PDF output, and each non-null box is written with
			// Pdf.Scale applied. For example, with Units set to "Framemaker Inches (fmi)" (scale
			// 12), a MediaBox with left 0, bottom 0, right 612 and top 792 becomes [ 0 9504 7344 0
			// ].
			if ( IsPDF( inFile ) && Pdf.HasBox ) {
				if ( Pdf.MediaBox != null ) {
					SetPDFBox( objDoc, "MediaBox", Pdf.MediaBox, Pdf.Scale );
				}
				if ( Pdf.CropBox != null ) {
					SetPDFBox( objDoc, "CropBox", Pdf.CropBox, Pdf.Scale );
				}
				if ( Pdf.ArtBox != null ) {
					SetPDFBox( objDoc, "ArtBox", Pdf.ArtBox, Pdf.Scale );
				}
				if ( Pdf.BleedBox != null ) {
					SetPDFBox( objDoc, "BleedBox", Pdf.BleedBox, Pdf.Scale );
				}
				if ( Pdf.TrimBox != null ) {
					SetPDFBox( objDoc, "TrimBox", Pdf.TrimBox, Pdf.Scale );
				}
				// When the crop box top is not 792, the difference is formatted invariantly, so a
				// top of 600 gives "-192". If the condition below holds, a new page is requested
				// while PageMode is temporarily PageIndex + 1, PageMode is then restored, and that
				// page's Rotate entry is set to the difference text.
				if ( objDoc.CropBox.Top != 792 ) {
					string strPageRotationValue = string.Format( System.Globalization.NumberFormatInfo.InvariantInfo, "{0}", ( objDoc.CropBox.Top - 792 ) );
					if ( ( strPageRotationValue.Length < 12 ) || ( strPageRotationValue[10].ToString() != "0" ) || ( strPageRotationValue[11].ToString() != " " ) ) {
						{
							int currentPage = objDoc.PageMode;
							objDoc.PageMode = objDoc.PageIndex + 1;
							intNewPage = objDoc.GetNewPage();
							objDoc.PageMode = currentPage;
						}
						objDoc.SetInfo( intNewPage, "Rotate", strPageRotationValue );
					}
				}
			} else {
				// Without custom boxes, or for non-PDF output, the media box takes the canvas size
				// and is moved up by 792 minus the height; for a 400 by 300 canvas that shift is
				// 492. Pdf.Scale still applies.
				XRect rectBox = new XRect( inCanvas.Width, inCanvas.Height );
				rectBox.Move( 0, 792 - inCanvas.Height );
				SetPDFBox( objDoc, "MediaBox", rectBox, Pdf.Scale );
			}
			// With a stream, the name is first set as the base FileName; GetAs passes only a
			// suffix such as ".pdf" here.
			if ( inStream != null ) {
				objDoc.PdfBaseClass.FileName = inFile;
				objDoc.Save( inStream );
			} else if ( inFile != null ) {
				objDoc.Save( inFile );
			}
			// After saving, MediaBox and CropBox go back to 612 by 792 at scale 1 and the other
			// three boxes are removed. A page added for rotation is deleted; intNewPage stays 0
			// when no page was added.
			if ( IsPDF( inFile ) && Pdf.HasBox ) {
				SetPDFBox( objDoc, "MediaBox", new XRect( 612, 792 ), 1 );
				SetPDFBox( objDoc, "CropBox", new XRect( 612, 792 ), 1 );
				SetPDFBox( objDoc, "ArtBox", null, 1 );
				SetPDFBox( objDoc, "BleedBox", null, 1 );
				SetPDFBox( objDoc, "TrimBox", null, 1 );
				if ( intNewPage != 0 ) {
					objDoc.DeletePage( intNewPage );
				}
			}
		}
		/// <summary>
		/// Writes one box to the page numbered by PageCountActual, or by GetPageCount() when that
		/// is 0. Coordinates go out in left, top, right, bottom order, each multiplied by inScale
		/// and formatted invariantly. MediaBox and CropBox also update the document's own box text,
		/// while a null box instead sends "Remove" followed by the box name, as in "RemoveArtBox".
		/// </summary>
		private void SetPDFBox( Document3 inDoc, string inBoxType, XRect inBox, double inScale ) {
			int intPage = ( inDoc.PageCountActual == 0 ) ? inDoc.GetPageCount() : inDoc.PageCountActual;
			if ( inBox != null ) {
				string strSize = string.Format( System.Globalization.NumberFormatInfo.InvariantInfo, "[ {0} {1} {2} {3} ]", ( ( inBox.Left ) * inScale ), ( ( inBox.Top ) * inScale ), ( ( inBox.Right ) * inScale ), ( ( inBox.Bottom ) * inScale ) );
				if ( MiscUtil.EqualsIgnoreCase( inBoxType, "MediaBox" ) ) {
					inDoc.MediaBox.Text = strSize;
				} else if ( MiscUtil.EqualsIgnoreCase( inBoxType, "CropBox" ) ) {
					inDoc.CropBox.Text = strSize;
				}
				inDoc.SetInfo( intPage, string.Format( "{0}", inBoxType ), strSize );
			} else {
				inDoc.SetInfo( intPage, string.Format( "Remove{0}", inBoxType ), string.Empty );
			}
		}
		/// <summary>
		/// Copies the rendering settings onto the canvas document's AKIImage before GetImage, Save
		/// or GetBitmap runs. The order matters: colour space and depth are set first, the palette,
		/// TIFF and PNG checks may then override them, and the remaining options follow.
		/// </summary>
		private void PrepareForRendering( Canvas inCanvas, string inFileOrType, bool isType ) {
			inCanvas.Doc.PageBox.Text = PageGeometry.MakeRect( new BoundingBox3( inCanvas.Width, inCanvas.Height ) ).ToText();
			// Adding 0.5 before truncating rounds to the nearest integer, so 74.5 gives 75 and
			// 74.4 gives 74.
			inCanvas.Doc.AKIImage.JpegQuality = (int)( Quality + 0.5 );
			if ( TransparentColor != null ) {
				UseAlpha = true;
			}
			inCanvas.Doc.AKIImage.SetTransparentRGB( TransparentColorString() );
			inCanvas.Doc.AKIImage.UseAlpha = UseAlpha;
			inCanvas.Doc.AKIImage.SetHRes( HRes );
			inCanvas.Doc.AKIImage.SetVRes( VRes );
			inCanvas.Doc.AKIImage.ColorSpace = ConvertColorSpace( ColorSpace );
			inCanvas.Doc.AKIImage.IccRgb = IccRgb;
			inCanvas.Doc.AKIImage.IccCmyk = IccCmyk;
			inCanvas.Doc.AKIImage.IccGray = IccGray;
			inCanvas.Doc.AKIImage.EmbeddedIcc = EmbedColorProfile;
			// Depth is set to 8 before SetDepth applies the configured value, so each export
			// starts from 8 rather than from a previous export's value; the TIFF and PNG branches
			// below assign Depth directly.
			inCanvas.Doc.AKIImage.Depth = 8;
			inCanvas.Doc.AKIImage.SetDepth( Depth );
			if ( Palette != null ) {
				if ( Palette.Definition == XPalette.PaletteDefinition.Grayscale || Palette.Definition == XPalette.PaletteDefinition.BlackAndWhite ) {
					inCanvas.Doc.AKIImage.ColorSpace = ColorModels.ColorModel.Gray;
				}
			}
			// For a bare type the dot is added before the extension is taken, so "tiff" becomes
			// ".tiff". A full name such as "out.TIF" yields ".TIF", which is matched
			// case-insensitively below.
			string ext = System.IO.Path.GetExtension( isType && !inFileOrType.Contains( "." ) ? "." + inFileOrType : inFileOrType );
			if ( MiscUtil.EqualsIgnoreCase( ext, ".tif" ) || MiscUtil.EqualsIgnoreCase( ext, ".tiff" ) ) {
				// A depth of 1, or a compression matching one of these options through
				// ValueParser2.IndexOfOption, forces 1-bit gray TIFF output and sets HiBitAsZero
				// to False on page 0.
				if ( Depth == 1 || ValueParser2.IndexOfOption( Compression, new string[] { "lzw", "zip", "tip", "b3d", "b2d", "flate" } ) >= 0 ) {
					inCanvas.Doc.AKIImage.Depth = 1;
					inCanvas.Doc.AKIImage.ColorSpace = ColorModels.ColorModel.Gray;
					inCanvas.Doc.SetInfo( 0, "HiBitAsZero", "False" );
				}
			}
			// PNG output gets 16 bits only when the configured depth is exactly 16.
			if ( MiscUtil.EqualsIgnoreCase( ext, ".png" ) && mDepth == 16 ) {
				inCanvas.Doc.AKIImage.Depth = 16;
			}
			if ( MiscUtil.EqualsIgnoreCase( ext, ".pdf" ) ) {
				XRect rectBox = new XRect( inCanvas.Width, inCanvas.Height );
				rectBox.Move( 0, 792 - inCanvas.Height );
				SetPDFBox( inCanvas.Doc, "MediaBox", rectBox, Pdf.Scale );
			}
			inCanvas.Doc.AKIImage.Defaultht = DefaultHalftone;
			inCanvas.Doc.AKIImage.SetAuthor( Author );
			inCanvas.Doc.AKIImage.SetTitle( Title );
			inCanvas.Doc.AKIImage.SetComment( Comment );
			inCanvas.Doc.AKIImage.SetInterlaced( Interlace );
			inCanvas.Doc.AKIImage.SetDither( Dither );
			inCanvas.Doc.AKIImage.TiffStrips = NumTiffStrips;
			inCanvas.Doc.AKIImage.SetCompression( Compression );
			inCanvas.Doc.AKIImage.Progressive = Progressive;
			inCanvas.Doc.AKIImage.AntiAlias = AntiAlias;
			// An unset palette is passed to the image as an empty string.
			inCanvas.Doc.AKIImage.SetPalette( ( Palette == null ) ? string.Empty : Palette.Encode() );
			inCanvas.Doc.AKIImage.Append = Append;
			inCanvas.Doc.AKIImage.Overprint = Overprint;
		}
		/// <summary>
		/// Validates a profile setting and may rewrite it. An existing file becomes its full path;
		/// failing that, a file found at XSettings.ColorProfileDirectory joined to the name by
		/// plain string concatenation is stored with that prefix. Otherwise only the keywords
		/// Built-In, *None and *Default pass, compared case-insensitively and kept unchanged.
		/// </summary>
		private bool ColorProfileIsValid( ref string colorProfileFile ) {
			if ( System.IO.File.Exists( colorProfileFile ) ) {
				colorProfileFile = System.IO.Path.GetFullPath( colorProfileFile );
				return true;
			}
			if ( System.IO.File.Exists( XSettings.ColorProfileDirectory + colorProfileFile ) ) {
				colorProfileFile = XSettings.ColorProfileDirectory + colorProfileFile;
				return true;
			}
			return MiscUtil.EqualsIgnoreCase( "Built-In", colorProfileFile ) || MiscUtil.EqualsIgnoreCase( "*None", colorProfileFile ) || MiscUtil.EqualsIgnoreCase( "*Default", colorProfileFile );
		}
	}
}
