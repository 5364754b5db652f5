/*
 * Describes image formats and looks them up by extension or media type, reports what a single
 * image holds, lists the installed font families without repeats, and provides a six-value affine
 * matrix. ImageFormat's static constructor builds every format first and then fills four lookup
 * tables, which all later lookups read. ImageInfo takes the Bitmap cast of its Image, reads that
 * Bitmap's current frame and page, and caches the raster flags it computes from the page. Analyse
 * zeroes its counters and then passes the object to a scanner that fills them. Matrix sends each
 * operation to its inner affine value and uses MatrixOrder to pick the prepend or the append form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics; // for DebuggerBrowsableAttribute

namespace WebAlvetor.ImageGlue9
{
	#region ImageFormat

	/// <summary>
	/// Each format has a Guid, a display name, its extensions and media types, and flags for
	/// import, save and render support. The static tables map extensions and media types to
	/// formats, and format Guids back to their lists.
	/// </summary>
	public class ImageFormat
	{
		private ImageFormat()
		{
		}

		public ImageFormat(Guid guid)
		{
			Guid = guid;
		}

		public static readonly ImageFormat Bmp; //windows bitmap (device independent)
		public static readonly ImageFormat Emf;
		public static readonly ImageFormat Exif;
		public static readonly ImageFormat Gif;
		public static readonly ImageFormat Icon;
		public static readonly ImageFormat Jpeg;
		public static readonly ImageFormat MemoryBmp;
		public static readonly ImageFormat Png;
		public static readonly ImageFormat Tiff;
		public static readonly ImageFormat Wmf; //windows meta file

		public static readonly ImageFormat Pdf;
		public static readonly ImageFormat Xps;

		public static readonly ImageFormat Ps;
		public static readonly ImageFormat Eps;
		public static readonly ImageFormat Docx;
		public static readonly ImageFormat Html;
		public static readonly ImageFormat Swf;
		public static readonly ImageFormat Jp2;
		public static readonly ImageFormat Psd;
		public static readonly ImageFormat WebP;
		public static readonly ImageFormat Heif;
		public static readonly ImageFormat JpegXR;
		public static readonly ImageFormat Svg;
		public static readonly ImageFormat Text;
		/// <summary>
		/// Namespace for the name-based Guids of formats that are not built from a System.Drawing
		/// format Guid. It must be assigned before any of those formats is created.
		/// </summary>
		private static readonly Guid _namespace;

		//maps

		private static Dictionary<string, ImageFormat> _extensionToFormat;
		/// <summary>
		/// These maps are filled only by Register, and each later registration overwrites the
		/// earlier value for the same key. The two Guid-keyed maps store each format's own arrays,
		/// not copies.
		/// </summary>
		private static Dictionary<string, ImageFormat> _mediaTypeToFormat;
		private static Dictionary<Guid, string[]> _formatToExtensions;
		private static Dictionary<Guid, string[]> _formatToMediaTypes;

		/// <summary>
		/// The order of the steps matters. The System.Drawing-based formats come first, then
		/// _namespace, then the name-based formats, and the maps are created and filled only after
		/// every static format field is set.
		/// </summary>
		static ImageFormat()
		{
			// The three trailing flags are outputOnly, canSave and canRender. For example, false,
			// false, true gives CanImport true, CanSave false and CanRender true.
			Bmp = Create(System.Drawing.Imaging.ImageFormat.Bmp.Guid, new string[] { StringTable.Get(1990209296), StringTable.Get(1990421750) }, new string[] { StringTable.Get(1990421752), StringTable.Get(1990419208) }, false, false, true);
			Emf = Create(System.Drawing.Imaging.ImageFormat.Emf.Guid, new string[] { StringTable.Get(1990209307) }, new string[] { StringTable.Get(1990419234), StringTable.Get(1990419250) }, false, false, true);
			Exif = Create(System.Drawing.Imaging.ImageFormat.Exif.Guid, new string[] { StringTable.Get(1990209348) }, new string[] { StringTable.Get(1990289025) }, true, false, true);
			Gif = Create(System.Drawing.Imaging.ImageFormat.Gif.Guid, new string[] { StringTable.Get(1990209326) }, new string[] { StringTable.Get(1990424870) }, false, false, true);
			Icon = Create(System.Drawing.Imaging.ImageFormat.Icon.Guid, new string[] { StringTable.Get(1990209329) }, new string[] { StringTable.Get(1990419281), StringTable.Get(1990419308) }, false, false, true);
			Jpeg = Create(System.Drawing.Imaging.ImageFormat.Jpeg.Guid, new string[] { StringTable.Get(1990209348), StringTable.Get(1990209408), StringTable.Get(1990419331), StringTable.Get(1990209404), StringTable.Get(1990419350), StringTable.Get(1990419353) }, new string[] { StringTable.Get(1990289025), StringTable.Get(1990419372) }, false, false, true);
			MemoryBmp = Create(System.Drawing.Imaging.ImageFormat.MemoryBmp.Guid, new string[] { StringTable.Get(1990209296), StringTable.Get(1990421750) }, new string[] { StringTable.Get(1990421752), StringTable.Get(1990419208) }, true, false, true);
			Png = Create(System.Drawing.Imaging.ImageFormat.Png.Guid, new string[] { StringTable.Get(1990209359) }, new string[] { StringTable.Get(1990289009) }, false, false, true);
			Tiff = Create(System.Drawing.Imaging.ImageFormat.Tiff.Guid, new string[] { StringTable.Get(1990209362), StringTable.Get(1990209428) }, new string[] { StringTable.Get(1990289042), StringTable.Get(1990419390) }, false, false, true);
			Wmf = Create(System.Drawing.Imaging.ImageFormat.Wmf.Guid, new string[] { StringTable.Get(1990209381), StringTable.Get(1990419402) }, new string[] { StringTable.Get(1990419421) }, true, false, true);

			// This is set here because the string-named Create overload below derives each Guid
			// from it. Moving it after the Pdf line would build those Guids from an unset
			// namespace.
			_namespace = new Guid(StringTable.Get(1990419437));
			Pdf = Create(StringTable.Get(1990298607), new string[] { StringTable.Get(1990498608), StringTable.Get(1990424459) }, new string[] { StringTable.Get(1990332380) }, false, true, false); //not tied to System.Drawing.ImageFormat
			Xps = Create(StringTable.Get(1990642460), new string[] { StringTable.Get(1990498749), StringTable.Get(1990498752) }, new string[] { StringTable.Get(1990418960), StringTable.Get(1990418991) }, false, true, false); //not tied to System.Drawing.ImageFormat
			Ps = Create(StringTable.Get(1990499046), new string[] { StringTable.Get(1990499018) }, new string[] { StringTable.Get(1990424833) }, false, true, false);
			Eps = Create(StringTable.Get(1990433356), new string[] { StringTable.Get(1990433782), StringTable.Get(1990419028), StringTable.Get(1990419032) }, new string[] { StringTable.Get(1990419052), StringTable.Get(1990419066), StringTable.Get(1990425083), StringTable.Get(1990419090) }, false, false, true);
			Docx = Create(StringTable.Get(1990642470), new string[] { StringTable.Get(1990338409), StringTable.Get(1990338429) }, new string[] { StringTable.Get(1990419116) }, true, true, false); //not tied to System.Drawing.ImageFormat
			Html = Create(StringTable.Get(1990515918), new string[] { StringTable.Get(1990498988), StringTable.Get(1990640200) }, new string[] { StringTable.Get(1990199557) }, true, true, false); //not tied to System.Drawing.ImageFormat
			Swf = Create(StringTable.Get(1990499036), new string[] { StringTable.Get(1990499015) }, new string[] { StringTable.Get(1990419186) }, false, true, false);
			Jp2 = Create(StringTable.Get(1990424278), new string[] { StringTable.Get(1990433296), StringTable.Get(1990431252) }, new string[] { StringTable.Get(1990424246), StringTable.Get(1990424280) }, false, false, true);
			Psd = Create(StringTable.Get(1990433442), new string[] { StringTable.Get(1990433785), StringTable.Get(1990424477) }, new string[] { StringTable.Get(1990418714) }, false, false, true);
			WebP = Create(StringTable.Get(1990418746), new string[] { StringTable.Get(1990433292) }, new string[] { StringTable.Get(1990418765) }, false, false, true);
			Heif = Create(StringTable.Get(1990418782), new string[] { StringTable.Get(1990418785), StringTable.Get(1990418805) }, new string[] { StringTable.Get(1990418809) }, false, false, true);
			JpegXR = Create(StringTable.Get(1990418826), new string[] { StringTable.Get(1990289006), StringTable.Get(1990418847), StringTable.Get(1990418850) }, new string[] { StringTable.Get(1990418869) }, false, false, true);
			Svg = Create(StringTable.Get(1990286392), new string[] { StringTable.Get(1990498726), StringTable.Get(1990498729) }, new string[] { StringTable.Get(1990418885) }, false, false, true);
			Text = Create(StringTable.Get(1990513447), new string[] { StringTable.Get(1990648510) }, new string[] { StringTable.Get(1990418897) }, false, false, true);

			// The maps are created after all formats exist so that Register can run over the
			// complete BaseFormats1 list in one pass.
			_extensionToFormat = new Dictionary<string, ImageFormat>();
			_mediaTypeToFormat = new Dictionary<string, ImageFormat>();
			_formatToExtensions = new Dictionary<Guid, string[]>();
			_formatToMediaTypes = new Dictionary<Guid, string[]>();

			// Registration follows the order of BaseFormats1, and later formats overwrite earlier
			// ones on shared keys. MemoryBmp registers the same extensions and media types as Bmp,
			// so looking those up returns Bmp. Likewise Jpeg replaces Exif for the extension
			// and media type they share.
			foreach (ImageFormat format in BaseFormats1())
			{
				Register(format);
			}
		}

		//public

		public Guid Guid { get; private set; }

		//internal

		internal string Name { get; private set; }
		/// <summary>
		/// CanImport is stored as the inverse of the outputOnly argument that Create receives.
		/// </summary>
		internal bool CanSave { get; private set; }
		internal bool CanRender { get; private set; }
		internal bool CanImport { get; private set; }
		internal string[] Extensions { get; private set; }
		internal string[] MediaTypes { get; private set; }

		//helpers

		internal static ImageFormat Create(string name, string[] extensions, string[] mediaTypes, bool outputOnly, bool canSave, bool canRender)
		{
			// The Guid is derived from _namespace and the name, so the same name with the same
			// namespace is passed to the same derivation each time.
			return Create(MiscUtil.CreateNameBasedGuid(_namespace, name), name, extensions, mediaTypes, outputOnly, canSave, canRender);
		}

		internal static ImageFormat Create(Guid guid, string[] extensions, string[] mediaTypes, bool outputOnly, bool canSave, bool canRender)
		{
			// The name is the first extension without its first character, upper-cased. For
			// example, ".abc" becomes "ABC". A null or empty extensions array throws here.
			return Create(guid, extensions[0].Substring(1).ToUpperInvariant(), extensions, mediaTypes, outputOnly, canSave, canRender);
		}

		/// <summary>
		/// This is the overload the other two feed. Every path that builds a format ends here.
		/// </summary>
		internal static ImageFormat Create(Guid guid, string name, string[] extensions, string[] mediaTypes, bool outputOnly, bool canSave, bool canRender)
		{
			ImageFormat format = new ImageFormat(guid);
			format.Guid = guid;
			format.Name = name;
			format.CanSave = canSave;
			format.CanRender = canRender;
			format.CanImport = !outputOnly;
			format.Extensions = extensions;
			format.MediaTypes = mediaTypes;

			return format;
		}

		/// <summary>
		/// This array sets the registration order used by the static constructor. Its order decides
		/// which format wins a shared extension or media type.
		/// </summary>
		internal static ImageFormat[] BaseFormats1()
		{
			return new ImageFormat[] { MemoryBmp, Bmp, Emf, Exif, Gif, Icon, Jpeg, Png, Tiff, Wmf, Pdf, Xps, Ps, Eps, Docx, Html, Swf, Jp2, Psd, WebP, Heif, JpegXR, Svg, Text };
		}

		// format information

		public static string[] ToExensions(ImageFormat format)
		{
			// Returns null when the format's Guid was never registered. A null format throws when
			// Guid is read. The array returned is the one stored at registration.
			string[] list = null;
			_formatToExtensions.TryGetValue(format.Guid, out list);

			return list;
		}

		public static string[] ToMediaTypes(ImageFormat format)
		{
			string[] list = null;
			_formatToMediaTypes.TryGetValue(format.Guid, out list);

			return list;
		}

		public static string ToExension(ImageFormat format)
		{
			// Returns the first registered extension, or null when the list is missing or empty.
			string[] list = ToExensions(format);
			if (list == null || list.Length == 0) return null;

			return list[0];
		}

		public static string ToMediaType(ImageFormat format)
		{
			// Same as ToExension, but over the media type list: the first entry, or null.
			string[] list = ToMediaTypes(format);
			if (list == null || list.Length == 0) return null;

			return list[0];
		}

		// format look

		public static ImageFormat FromExtension(string extension)
		{
			ImageFormat format = null;
			// The key is lower-cased before the lookup, while Register stores keys as given. So a
			// match needs the stored key to be lower case. An unknown extension returns null, and
			// a null argument throws.
			_extensionToFormat.TryGetValue(extension.ToLowerInvariant(), out format);

			return format;
		}

		public static ImageFormat FromMediaType(string mediaType)
		{
			ImageFormat format = null;
			// This uses the same lower-casing rule as FromExtension, applied to media types.
			_mediaTypeToFormat.TryGetValue(mediaType.ToLowerInvariant(), out format);

			return format;
		}

		// check format by comparing with standard headers
		private static ImageFormat FromHeader(byte[] data)
		{
			// Data that is null or has four bytes or fewer returns null without any check.
			// Otherwise the checks run in this order and the first match wins, so data that passes
			// both the PDF and EPS tests is reported as Pdf.
			if (data != null && data.Length > 4)
			{
				if (Diagnostics2.IsPdf(data)) return Pdf;
				if (Diagnostics2.IsEps(data)) return Eps;
				if (Diagnostics2.IsJpeg(data)) return Jpeg;
				if (Diagnostics2.IsPsd(data)) return Psd;
				if (Diagnostics2.IsTiff(data)) return Tiff;
				if (Diagnostics2.IsPng(data)) return Png;
			}

			return null;
		}

		// populating collection

		internal static void Register(ImageFormat format)
		{
			// A null Extensions or MediaTypes array is skipped, so that format gets no entry in
			// the matching maps. Shared keys go to whichever format registers last.
			if (format.Extensions != null)
			{
				foreach (string extension in format.Extensions)
				{
					_extensionToFormat[extension] = format;
				}

				_formatToExtensions[format.Guid] = format.Extensions;
			}

			if (format.MediaTypes != null)
			{
				foreach (string mediaType in format.MediaTypes)
				{
					_mediaTypeToFormat[mediaType] = format;
				}

				_formatToMediaTypes[format.Guid] = format.MediaTypes;
			}
		}
	}

	#endregion

	#region ImageInfo

	/// <summary>
	/// Information about an image.
	/// </summary>
	public class ImageInfo
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Image _img; // the owner image for this info object
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Bitmap _bm; //cast of above
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Image.FrameData _frame; // current bitmap frame (most images have one frame only)
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal GraphicsPath _clip; // vector clipping path (for only one frame - might not exist)

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool? _isRaster; // raster or vector (for current frame)
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool? _isRasterRotated; // rotated raster (current frame)

		private ImageInfo()
		{
		}

		/// <summary>
		/// A null image throws NullReferenceException. When the image is not a Bitmap, _bm and
		/// _frame stay null, and the raster flags and ClippingPath then give false and null.
		/// </summary>
		public ImageInfo(Image image)
		{
			if (image == null) throw new NullReferenceException(StringTable.Get(1990511687));

			_img = image;
			_bm = image as Bitmap;
			_frame = _bm != null ? _bm.GetFrame() : null;
			_clip = null;

			_isRaster = null;
			_isRasterRotated = null;
		}

		public GraphicsPath ClippingPath
		{
			get
			{
				// A new GraphicsPath is built on every read while the frame has a non-blank clip
				// path string. Otherwise the last stored _clip is returned, which is null until a
				// path has been built.
				if (_frame != null && _frame.ClipPath != null) // clipping
				{
					string path = _frame.ClipPath;
					if (!string.IsNullOrWhiteSpace(path))
					{
						// size
						int width = _frame.ClipSize.Width;
						int height = _frame.ClipSize.Height;

						// initialize vector path
						_clip = new GraphicsPath();
						// With the six values taken as M11, M12, M21, M22, dx and dy, this scales
						// x by the clip width and flips y into the clip height. For a 100x50 clip,
						// the unit point (1, 0) maps to (100, 50) and (0, 1) maps to (0, 0).
						AffineMatrix2 matrix = new AffineMatrix2(width, 0, 0, -height, 0, height);
						AtomList chars = AtomList.Parse(path);
						int pos = 0;
						// The parser starts at position 0 of the parsed path and writes straight
						// into the new GraphicsPath's inner path, using the matrix above.
						Canvas3.ParsePath<int, ClipWriter>(ref pos, ref _clip._path, matrix, chars);
					}
				}

				return _clip;
			}
		}

		public bool IsRaster
		{
			get
			{
				// The result is computed once and cached, so later changes to the current page are
				// not reflected. It is true only when a non-rotated snapshot of the page can be
				// created.
				if (!_isRaster.HasValue)
				{
					Page2 page = _bm != null ? _bm.GetCurrentPage() : null;
					_isRaster = page != null ? page.CreateSnapshot(false) != null : false;
				}

				return _isRaster.Value;
			}
		}

		public bool IsRasterRotated
		{
			get
			{
				if (!_isRasterRotated.HasValue)
				{
					Page2 page = _bm != null ? _bm.GetCurrentPage() : null;
					// IsRaster is evaluated first, so a plain raster page never triggers the
					// rotated snapshot call. This flag is true only for a page that is not plain
					// raster but does give a rotated snapshot.
					_isRasterRotated = page != null ? !IsRaster && page.CreateSnapshot(true) != null : false;
				}

				return _isRasterRotated.Value;
			}
		}

		/*
		 * Properties
		 */

		public int RasterImageCount { get; internal set; }

		public int VectorImageCount { get; internal set; }

		public int PathPaintCount { get; internal set; }

		public int PathClipCount { get; internal set; }

		public int TextObjectCount { get; internal set; }

		public bool HasVectorAlpha { get; internal set; }

		public bool HasRasterAlpha { get; internal set; }

		public bool HasRasterMatte { get; internal set; }

		public int TilingPatternCount { get; internal set; }

		public int ShadingPatternCount { get; internal set; }

		public List<ColorProfile> ColorProfiles { get; internal set; }

		/*
		 * Methods
		 */

		public void Analyse(Func<bool> cancel)
		{
			// Every counter and alpha flag is reset so that repeated calls do not add up.
			// ColorProfiles is not reset here.
			VectorImageCount = 0;
			PathPaintCount = 0;
			PathClipCount = 0;
			TextObjectCount = 0;
			HasVectorAlpha = false;
			HasRasterAlpha = false;
			HasRasterMatte = false;
			TilingPatternCount = 0;
			ShadingPatternCount = 0;
			RasterImageCount = 0;

			// The scanner receives this object and the cancel callback, and its results land in
			// the properties reset above.
			ImageScanner analyzer = new ImageScanner(this, cancel);

			Page2 page = _bm != null ? _bm.GetCurrentPage() : null;
			// When there is no current page, the counters stay at the zero values just set.
			if (page != null) analyzer.ProcessPage(page);
		}
	}

	#endregion

	#region InstalledFontCollection

	/// <summary>
	/// Represents the fonts installed on the system.
	/// </summary>
	public class InstalledFontCollection : FontCollection
	{
		/// <summary>
		/// Builds the Families array from the installed fonts, keeping the first occurrence of each
		/// family name in the order the fonts are returned.
		/// </summary>
		public InstalledFontCollection()
		{
			List<FontFamily> families = new List<FontFamily>();
			HashSet<string> names = new HashSet<string>();

			foreach (FontHandle font in FontHandle.GetInstalledFonts())
			{
				// The HashSet uses the default string comparer, so names that differ only in
				// letter case count as separate families.
				if (!names.Contains(font.FamilyName))
				{
					// The name is added before the family is created, so a name whose FontFamily
					// fails to construct is not tried again for later fonts.
					names.Add(font.FamilyName);

					try
					{
						// Any exception while constructing the family is swallowed, and that
						// family is left out of Families.
						FontFamily family = new FontFamily(font.FamilyName);
						families.Add(family);
					}
					catch
					{
						// bad font reference
					}
				}
			}

			Families = families.ToArray();
		}
	}

	#endregion

	#region Matrix

	/// <summary>
	/// Wraps an affine transform of six values. Each public operation delegates to _matrix, and the
	/// overloads that take MatrixOrder choose between the prepend and append forms.
	/// </summary>
	public sealed class Matrix : IDisposable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal AffineMatrix2 _matrix; //matrix (must be initialized)

		public Matrix()
		{
			// The parameterless constructor calls Initialize on the inner matrix. The
			// rectangle-and-points constructors chain to this one before applying their own setup.
			_matrix.Initialize();
		}

		//internal for efficient internal calling (no allocation)
		internal Matrix(ref AffineMatrix2 m)
		{
			_matrix = m;
		}

		// ref: http://msdn.microsoft.com/en-us/library/07897eb6(v=vs.110).aspx

		public Matrix(double m11, double m12, double m21, double m22, double dx, double dy)
		{
			// This constructor sets the six values directly and never calls Initialize.
			_matrix.M11 = m11;
			_matrix.M12 = m12;
			_matrix.M21 = m21;
			_matrix.M22 = m22;
			_matrix.OffsetX = dx;
			_matrix.OffsetY = dy;
		}

		public Matrix(Rectangle rect, Point[] pts)
			: this()
		{
			// initialize
			Exception ex = InitMatrix(rect.ToRectVInt(), pts, StringTable.Get(1990421884), ref _matrix);
			// InitMatrix returns its exception instead of throwing it, so both constructor
			// overloads can share it and raise the error themselves.
			if (ex != null)
			{
				throw ex;
			}
		}

		// ref: http://msdn.microsoft.com/en-us/library/7f3ccd44(v=vs.110).aspx
		public Matrix(RectangleF rect, PointF[] pts)
			: this()
		{
			// initialize
			Exception ex = InitMatrix(rect.ToRectV(), pts, StringTable.Get(1990421884), ref _matrix);
			if (ex != null)
			{
				throw ex;
			}
		}

		// initialize matrix (shared)
		internal static Exception InitMatrix(Item rect, Point[] pts, string paramName, ref AffineMatrix2 matrix)
		{
			// Checks run in order: a null array gives ArgumentNullException named by paramName,
			// and fewer than three points give ArgumentException.
			if (pts == null)
			{
				return new ArgumentNullException(paramName);
			}

			if (pts.Length < 3)
			{
				return new ArgumentException(StringTable.Get(1990418914));
			}

			// Only the first three points are used, and any extra entries are ignored.
			matrix.Initialize(rect, pts[0].ToPointVInt(), pts[1].ToPointVInt(), pts[2].ToPointVInt());

			return null;
		}

		// initialize matrix (shared)
		internal static Exception InitMatrix(BoundingRect rect, PointF[] pts, string paramName, ref AffineMatrix2 matrix)
		{
			if (pts == null)
			{
				return new ArgumentNullException(paramName);
			}

			if (pts.Length < 3)
			{
				return new ArgumentException(StringTable.Get(1990418914));
			}

			// This is the floating-point counterpart of the overload above, with the same checks
			// and the same three-point rule.
			matrix.Initialize(rect, pts[0].ToPointV(), pts[1].ToPointV(), pts[2].ToPointV());

			return null;
		}

		/// <summary>
		/// The body is empty, so disposing releases nothing and the matrix stays usable afterwards.
		/// </summary>
		public void Dispose()
		{
		}

		public override string ToString()
		{
			// The six values are written in Elements order, and each one is followed by the
			// separator, including the last.
			string separator = StringTable.Get(1990514570);
			return $"{MatrixFormatter.Format(_matrix.M11)}{separator}{MatrixFormatter.Format(_matrix.M12)}{separator}{MatrixFormatter.Format(_matrix.M21)}{separator}{MatrixFormatter.Format(_matrix.M22)}{separator}{MatrixFormatter.Format(_matrix.OffsetX)}{separator}{MatrixFormatter.Format(_matrix.OffsetY)}{separator}";
		}

		/*
		 * Properties
		 */

		// ref: http://msdn.microsoft.com/en-us/library/1bi3b0h0(v=vs.110)

		public double OffsetX
		{
			get { return _matrix.OffsetX; }
		}

		public double OffsetY
		{
			get { return _matrix.OffsetY; }
		}

		public double[] Elements
		{
			get
			{
				// A new array is built on every read, in the order M11, M12, M21, M22, OffsetX,
				// OffsetY, so writing to it does not change the matrix.
				return new double[] { _matrix.M11, _matrix.M12, _matrix.M21, _matrix.M22, _matrix.OffsetX, _matrix.OffsetY };
			}
		}

		// ref: http://msdn.microsoft.com/en-us/library/266c4b25.aspx
		public bool IsIdentity
		{
			get { return _matrix.IsIdentity(); }
		}

		public bool IsInvertible
		{
			get { return _matrix.IsInvertible(); }
		}

		/*
		 * Methods
		 */

		// ref: http://msdn.microsoft.com/en-us/library/27a7c44b(v=vs.110)
		public Matrix Clone()
		{
			// The clone is built from the current inner value through the internal constructor.
			return new Matrix(ref _matrix);
		}

		public override bool Equals(object obj)
		{
			// Equality is decided by the inner matrix's IsEqual. Any object that is not a Matrix,
			// and null, compares unequal.
			Matrix matrix = obj as Matrix;
			if (matrix == null)
			{
				return false;
			}

			return _matrix.IsEqual(ref matrix._matrix);
		}

		public override int GetHashCode()
		{
			// ref: http://msdn.microsoft.com/en-us/library/f4ec08ca(v=vs.110)
			return ((((((31 * 23) + _matrix.M11.GetHashCode()) * 23 + _matrix.M12.GetHashCode()) * 23 + _matrix.M21.GetHashCode()) * 23 + _matrix.M22.GetHashCode()) * 23 + _matrix.OffsetX.GetHashCode()) * 23 + _matrix.OffsetY.GetHashCode();
		}

		// ref: http://msdn.microsoft.com/en-us/library/650056b3(v=vs.110)
		public void TransformPoints(Point[] pts)
		{
			if (pts == null)
			{
				// A null array throws ArgumentNullException. The points are transformed in place,
				// and nothing is returned.
				throw new ArgumentNullException(StringTable.Get(1990417047));
			}

			// apply transform to the points
			double x, y;
			for (int i = 0; i < pts.Length; i++)
			{
				_matrix.TransformPoint(pts[i].X, pts[i].Y, out x, out y);
				// Math.Round with no mode rounds halves to the even integer, so 2.5 becomes 2 and
				// 3.5 becomes 4 before the cast to int.
				pts[i].X = (int)Math.Round(x);
				pts[i].Y = (int)Math.Round(y);
			}
		}

		public void TransformPoints(PointF[] pts)
		{
			if (pts == null)
			{
				throw new ArgumentNullException(StringTable.Get(1990417050));
			}

			// apply transform to the points
			double x, y;
			for (int i = 0; i < pts.Length; i++)
			{
				// This is the same in-place loop without rounding, assigning the transformed
				// values straight back.
				_matrix.TransformPoint(pts[i].X, pts[i].Y, out x, out y);
				pts[i].X = x;
				pts[i].Y = y;
			}
		}

		// ref: http://msdn.microsoft.com/en-us/library/4edd8681(v=vs.110)
		public void TransformVectors(Point[] pts)
		{
			if (pts == null)
			{
				throw new ArgumentNullException(StringTable.Get(1990417069));
			}

			// apply transform to the points
			double x, y;
			for (int i = 0; i < pts.Length; i++)
			{
				// Uses the inner matrix's TransformVector in place of TransformPoint, with the
				// same rounding as TransformPoints.
				_matrix.TransformVector(pts[i].X, pts[i].Y, out x, out y);
				pts[i].X = (int)Math.Round(x);
				pts[i].Y = (int)Math.Round(y);
			}
		}

		public void TransformVectors(PointF[] pts)
		{
			if (pts == null)
			{
				throw new ArgumentNullException(StringTable.Get(1990417072));
			}

			// apply transform to the points
			double x, y;
			for (int i = 0; i < pts.Length; i++)
			{
				_matrix.TransformVector(pts[i].X, pts[i].Y, out x, out y);
				pts[i].X = x;
				pts[i].Y = y;
			}
		}

		// ref: http://msdn.microsoft.com/en-us/library/0b07a347(v=vs.110)
		public void VectorTransformPoints(Point[] pts)
		{
			// Gives the same result as TransformVectors for integer points.
			TransformVectors(pts);
		}

		public void Reset()
		{
			_matrix.Reset();
		}

		public void Invert()
		{
			// Throws InvalidOperationException when the inner Invert returns false.
			if (!_matrix.Invert())
			{
				throw new InvalidOperationException(StringTable.Get(1990418476)); //not invertable
			}
		}

		// http://msdn.microsoft.com/en-us/library/5ftc7ca9(v=vs.110)
		public void Multiply(Matrix matrix)
		{
			// Same as Multiply with MatrixOrder.Prepend. A null argument throws when its inner
			// matrix is read.
			_matrix.Multiply(ref matrix._matrix);
		}

		public void Multiply(Matrix matrix, MatrixOrder order)
		{
			// Any value other than Prepend or Append, such as a cast integer, throws
			// InvalidEnumArgumentException. Every order switch in this class follows this pattern.
			switch (order)
			{
				case MatrixOrder.Prepend:
					_matrix.Multiply(ref matrix._matrix);
					break;
				case MatrixOrder.Append:
					_matrix.MultiplyAppend(ref matrix._matrix);
					break;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		public void Translate(double offsetX, double offsetY)
		{
			// The overload without an order uses the prepend form, as do Scale, Shear, Rotate and
			// RotateAt.
			_matrix.Translate(offsetX, offsetY);
		}

		public void Translate(double offsetX, double offsetY, MatrixOrder order)
		{
			switch (order)
			{
				case MatrixOrder.Prepend:
					_matrix.Translate(offsetX, offsetY);
					break;
				case MatrixOrder.Append:
					_matrix.TranslateAppend(offsetX, offsetY);
					break;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		public void Scale(double scaleX, double scaleY)
		{
			_matrix.Scale(scaleX, scaleY);
		}

		public void Scale(double scaleX, double scaleY, MatrixOrder order)
		{
			switch (order)
			{
				case MatrixOrder.Prepend:
					_matrix.Scale(scaleX, scaleY);
					break;
				case MatrixOrder.Append:
					_matrix.ScaleAppend(scaleX, scaleY);
					break;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		// ref: http://msdn.microsoft.com/en-us/library/381566b2(v=vs.110)
		public void Shear(double shearX, double shearY)
		{
			_matrix.Shear(shearX, shearY);
		}

		public void Shear(double shearX, double shearY, MatrixOrder order)
		{
			switch (order)
			{
				case MatrixOrder.Prepend:
					_matrix.Shear(shearX, shearY);
					break;
				case MatrixOrder.Append:
					_matrix.ShearAppend(shearX, shearY);
					break;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		public void Rotate(double angle)
		{
			// The angle is given in degrees and converted to radians, so 90 is passed on as about
			// 1.5708.
			_matrix.Rotate(AngleConverter.DegreesToRadians(angle));
		}

		public void Rotate(double angle, MatrixOrder order)
		{
			switch (order)
			{
				case MatrixOrder.Prepend:
					_matrix.Rotate(AngleConverter.DegreesToRadians(angle));
					break;
				case MatrixOrder.Append:
					_matrix.RotateAppend(AngleConverter.DegreesToRadians(angle));
					break;
				default:
					throw new InvalidEnumArgumentException();
			}
		}

		// ref: http://msdn.microsoft.com/en-us/library/6s7ch829
		public void RotateAt(double angle, PointF pt)
		{
			// Rotates by the angle in degrees about pt, passing the point's X and Y to the inner
			// matrix along with the converted angle.
			_matrix.RotateAt(AngleConverter.DegreesToRadians(angle), pt.X, pt.Y);
		}

		public void RotateAt(double angle, PointF pt, MatrixOrder order)
		{
			switch (order)
			{
				case MatrixOrder.Prepend:
					_matrix.RotateAt(AngleConverter.DegreesToRadians(angle), pt.X, pt.Y);
					break;
				case MatrixOrder.Append:
					_matrix.RotateAtAppend(AngleConverter.DegreesToRadians(angle), pt.X, pt.Y);
					break;
				default:
					throw new InvalidEnumArgumentException();
			}
		}
	}

	#endregion
}
