/*
 * Converts a stream of drawing callbacks (text runs, filled and stroked paths, images, clips,
 * colors, layers and fonts) into XPS page markup inside a System.IO.Packaging package. SaveTo
 * opens the package, and OpenPackage creates the fixed document sequence and fixed document. Each
 * drawing call builds an XmlElement2 and hands it to _AddElement. That method puts it in the open
 * layer, or in the current clip group, or writes it straight to the page XML writer. SetEncoding
 * closes a page and releases page state, and EndDocument embeds cached fonts, commits every writer
 * and disposes. Coordinates pass through m_flipMatrix, which scales by 96/72, flips y and shifts
 * by the media height and crop offsets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Xps.Packaging;
using WebAlvetor.IG.Atoms;

[SecuritySafeCritical]
internal sealed partial class XpsDocumentWriter : ChangeInfo, IDisposable
{
	/// <summary>
	/// Source of the input image flags; disposed at the end of Dispose.
	/// </summary>
	private PdfImageSupport.DisposableResource m_writer;
	private PdfImageSupport.ImageFlags m_inputFormat;
	private FormatKind m_engine;
	private bool m_disposed;
	private ColorPipeMapHandle m_pipeMap;
	private NativeHandle8 m_pipe;
	private PageRef m_page;
	private Package m_package;
	/// <summary>
	/// A fresh Guid per instance gives each writer its own URI, so two writers never collide when
	/// registered in PackageStore.
	/// </summary>
	private Uri m_packageUri = new Uri(string.Format(ManifestStrings.ResolveString(-42433238), Guid.NewGuid()));
	private XpsDocument m_packageDocument;
	private XpsResourceCache m_resources = new XpsResourceCache();
	private IXpsFixedDocumentSequenceWriter m_fixedDocumentSequenceWriter;
	private IXpsFixedDocumentWriter m_fixedDocumentWriter;
	private IXpsFixedPageWriter m_fixedPageWriter;
	private NodeStack m_rootStack = new NodeStack();
	private XpsResourceWriter m_documentWriter;
	/// <summary>
	/// JPEG/WMP quality from 0 to 100. SaveTo replaces the default of 75 with the caller's save
	/// options.
	/// </summary>
	private int m_compression = 75;
	/// <summary>
	/// Resolution scale factors, 1 until SaveTo reads them. They are applied to the registration
	/// matrix in _SetupMatrices.
	/// </summary>
	private double m_xRes = 1d;
	private double m_yRes = 1d;
	/// <summary>
	/// Layers opened by SetLayer. While one is open, GetCurrentContext and _AddElement target the
	/// top layer instead of the page.
	/// </summary>
	private Stack<PathRasterizer> m_storyStack = new Stack<PathRasterizer>();
	/// <summary>
	/// Finished layers keyed by level. _ApplyOpacity uses them as masks when an element's index
	/// matches a key.
	/// </summary>
	private SortedDictionary<int, PathRasterizer> m_stories = new SortedDictionary<int, PathRasterizer>();
	private AffineMatrix4 m_registrationMatrix = new AffineMatrix4();
	private AffineMatrix4 m_flipMatrix = new AffineMatrix4();
	/// <summary>
	/// Font cache keyed by PostScript name. A null value records a font that failed to load, so
	/// later requests for it fail without retrying.
	/// </summary>
	private Dictionary<string, FontDescriptor> m_fonts = new Dictionary<string, FontDescriptor>();
	/// <summary>
	/// Maps a SHA1 of image pixels to the first resource name seen with those pixels.
	/// ByteArrayComparer makes equal-content arrays match as keys.
	/// </summary>
	private Dictionary<byte[], string> m_imageHashs = new Dictionary<byte[], string>(new ByteArrayComparer());
	private bool m_forceLandscape;
	private bool m_useWmpNative;
	private Rect m_mediaRect;
	private Rect m_cropRect;
	private Rect m_trimRect;
	/// <summary>
	/// Crop box, then overwritten by the trim box and then the art box when present. AddLink
	/// compares clips against it.
	/// </summary>
	private XRect2 m_cropObject;
	private double m_xOffset;
	private double m_yOffset;

	#region Public Methods

	public XpsDocumentWriter(PdfImageSupport.DisposableResource writer)
	{
		m_writer = writer;
		// The input format flags decide color space resolution for images and colors later on.
		m_inputFormat = m_writer.Process(PdfImageSupport.ImageFlags.XpsDefault);
		m_engine = FormatKind.Xps;
	}

	public void Dispose()
	{
		// Guards against double disposal, because EndDocument calls Dispose and callers may call
		// it again.
		if (m_disposed) return;

		// IsSatisfied returning false means the map handle holds a value. The pipe handle is
		// cleared before the map it was resolved from is committed.
		if (!m_pipeMap.IsSatisfied())
		{
			m_pipe = default(NativeHandle8);
			m_pipeMap.Commit();
			m_pipeMap = default(ColorPipeMapHandle);
		}

		while (m_storyStack.Count > 0) m_storyStack.Pop().Dispose();
		_ClearStories();

		if (m_documentWriter != null) { m_documentWriter.Dispose(); m_documentWriter = null; }

		if (m_package != null) { m_package.Close(); m_package = null; }
		// Exceptions are ignored so disposal continues even if the URI was never registered.
		try { PackageStore.RemovePackage(GetPackageUri()); }
		catch { }

		// Null entries are failed fonts and have nothing to dispose.
		foreach (FontDescriptor font in m_fonts.Values) if (font != null) font.Dispose();
		m_fonts.Clear();

		_ReleasePage(m_page);
		m_page = null;

		if (m_writer != null) m_writer.Dispose();
		m_disposed = true;
	}

	FormatKind ChangeInfo.GetResult()
	{
		return m_engine;
	}

	void ChangeInfo.SaveTo(Document2 inputFormat, Stream stmOut)
	{
		// These settings must be read before any image is encoded, because _CreateEncoder consults
		// m_compression and m_useWmpNative.
		m_compression = inputFormat.SaveOptionsProperty.Quality;
		m_useWmpNative = inputFormat.GetInfoInt(0, ManifestStrings.ResolveString(-42433279)) != 0;
		LayoutHelpers.GetResolutionScale(inputFormat, out m_xRes, out m_yRes);
		// OpenOrCreate on the caller's stream; OpenPackage then wraps this package in an
		// XpsDocument.
		m_package = Package.Open(stmOut, FileMode.OpenOrCreate);
		OpenPackage();
	}

	[SecuritySafeCritical]
	void ChangeInfo.EndDocument()
	{
		// Fonts are embedded first so their content replacements are in the cache before CommitAll
		// writes the parts. After that, the document writer is committed before the sequence
		// writer, and the package document is closed last.
		_AddCachedFonts();
		m_resources.CommitAll();
		m_fixedDocumentWriter.Commit();
		m_fixedDocumentSequenceWriter.Commit();
		m_packageDocument.Close();
		Dispose();
	}

	[SecuritySafeCritical]
	void ChangeInfo.SetEncoding(LayoutState page)
	{
		// Link areas for the page are appended before the page element is closed.
		_WriteLinks();

		// Any group still open in the current context is finished and written, so no pending clip
		// is lost.
		ElementGroup annotGroup = GetCurrentContext().Finish();
		if (annotGroup != null) annotGroup.WriteElement(m_resources, m_fixedPageWriter.XmlWriter);

		// Ends the page's root element, which must happen before the page writer is committed.
		m_fixedPageWriter.XmlWriter.WriteEndElement();
		m_documentWriter.Commit2();
		// After this, operations that use m_documentWriter need a new writer for the next page.
		m_documentWriter = null;
		m_fixedPageWriter.Commit();
		m_resources.StopTracking();

		m_package.Flush();

		// The color pipe is resolved from the current page, so it is released with the page and
		// recreated lazily by _GetColorPipe.
		if (!m_pipeMap.IsSatisfied())
		{
			m_pipe = default(NativeHandle8);
			m_pipeMap.Commit();
			m_pipeMap = default(ColorPipeMapHandle);
		}

		_ReleasePage(m_page);
		m_page = null;

		_ClearStories();
	}

	[SecuritySafeCritical]
	bool ChangeInfo.IsSupported(ImageOptions text)
	{
		// An empty run with no index map draws nothing but still counts as handled.
		if (text.GetName().Length == 0 && text.GetIndexMapA().Length == 0) return true;

		// Without a font chosen through TryAddFrame there is no glyph resource to reference, so
		// the run is rejected.
		string s = GetCurrentContext().CurrentName();
		if (s == null) return false;

		TextPathElement2 box = new TextPathElement2(s, 1d);
		// A smoothed run rotates the text matrix by 90 degrees and marks the element closed.
		box.SetUnit(_TextMatrix(text.GetPixelBuffer(), text.IsSmoothed() ? 90 : 0));
		box.SetIsClosed(text.IsSmoothed());
		box.SetPoints(text.GetName());
		box.SetXs(text.GetWeightsA());
		box.SetOffsets(text.GetWeightsB());
		box.SetMargins(text.GetWeightsC());
		box.SetCounts(text.GetIndexMapA());
		box.SetRepeats(text.GetIndexMapB());
		box.SetOrigin(new Point(0, 0));
		box.SetInner(GetCurrentContext().CurrentAttribute());

		FontDescriptor d2;
		// Advance snapping runs only when the cached font loaded successfully and carries glyph
		// widths.
		if (m_fonts.TryGetValue(s, out d2) && d2 != null && d2.HasWidths())
		{
			_SnapTextMatrixIfNecessary(box, d2, text);
		}
		// When the fill is a solid color brush, the intensity goes into the color's alpha and the
		// element opacity stays 1. Otherwise the intensity becomes element opacity.
		double fp1 = text.Intensity;
		XmlElementSerializer p1 = box.GetInner() as XmlElementSerializer;
		if (p1 != null)
		{
			p1.GetNode().SetAlpha(fp1);
			fp1 = 1d;
		}
		_ApplyOpacity(box, fp1, text.Channel, false);
		_AddElement(box);
		// Makes sure the font part is referenced by the page; it runs after the element is added.
		m_resources.EnsureResourceWritten(m_fixedPageWriter, s);
		return true;
	}

	void ChangeInfo.AddResource(NativeTextRun gs)
	{
		LineStyle ff;
		XmlElementSerializer p1, p2;
		double fp1;
		PendingFontData geometry;
		// Requests a flattened device-space layout. A result with source 0 has no geometry and
		// produces nothing.
		NativeTextRun.LayoutRequest pt = new NativeTextRun.LayoutRequest(NativeTextRun.ColorSpace2.Device, LayoutOptions.Flattened, 0);
		geometry = gs.LayoutRun(pt);
		if (geometry.GetSource() == 0) return;

		ff = new LineStyle();
		// With a stroke style, pen settings are applied and the geometry is mapped by the style's
		// transform times the flip matrix. Without one, only the flip matrix is used.
		if (gs.Style() != null)
		{
			_ApplyStroke(gs.Style(), ff);
			ff.SetName(_PathData(geometry, _PageMatrix(gs.Style().GetColorSpace())));
		}
		else
		{
			ff.SetName(_PathData(geometry, m_flipMatrix));
		}
		if (gs.StartAnchor() != null) ff.SetHover(_BrushFromRect(gs.StartAnchor(), BrushTarget.Fill));
		if (gs.EndAnchor() != null) ff.SetPressed(_BrushFromRect(gs.EndAnchor(), BrushTarget.Stroke));

		// _ApplyBlend may replace the fill or stroke color and returns the opacity to use.
		fp1 = _ApplyBlend(ff, gs.Transform());
		p1 = ff.GetHover() as XmlElementSerializer;
		p2 = ff.GetPressed() as XmlElementSerializer;
		// The as-casts return the same references only when each brush is null or a solid color
		// brush. In that case the opacity is baked into both colors and element opacity becomes 1.
		if (object.ReferenceEquals(p1, ff.GetHover()) && object.ReferenceEquals(p2, ff.GetPressed()))
		{
			if (p1 != null)
			{
				p1.GetNode().SetAlpha(fp1);
			}
			if (p2 != null)
			{
				p2.GetNode().SetAlpha(fp1);
			}
			fp1 = 1d;
		}
		else
		{
			// With a non-color brush, such as an image brush, present, color alphas are reset to 1
			// and the opacity stays on the element.
			if (p1 != null)
			{
				p1.GetNode().SetAlpha(1d);
			}
			if (p2 != null)
			{
				p2.GetNode().SetAlpha(1d);
			}
		}

		// Rotation is passed as a layer index, so a matching stored layer masks this path instead
		// of opacity.
		_ApplyOpacity(ff, fp1, gs.Rotation(), true);
		_AddElement(ff);
	}

	[SecuritySafeCritical]
	void ChangeInfo.AddFilter(DeferredTag p)
	{
		string ynw;
		LineStyle box;
		PixelBuffer v = null;

		p.Reset();
		ynw = p.GetSpaceName();
		PdfImageSupport.ImageEncoderFactory.ColorSettings pqd;
		double fp1;
		ColorSpaceKind w;
		string tagFValue;
		bool fwb1;
		XmlElementSerializer mb;
		bool screened;
		int itmp1;
		BitmapEncoder be;

		// For names with this prefix, images are deduplicated by pixel content: a later image with
		// identical pixels reuses the first image's resource name.
		if (p.GetSpaceName().StartsWith(ManifestStrings.ResolveString(-42433054), StringComparison.Ordinal))
		{
			v = p.GetResources();
			byte[] bytes;
			using (SHA1 sha1 = SHA1.Create())
			{
				bytes = sha1.ComputeHash(v.ReadPixels());
			}
			string fd;
			if (!m_imageHashs.TryGetValue(bytes, out fd))
			{
				m_imageHashs.Add(bytes, ynw);
			}
			else
			{
				ynw = fd;
			}
			if (p.Shape != null)
			{
				// A masked variant keeps the name after its first 11 characters under a different
				// prefix, so it gets a resource separate from the unmasked image.
				ynw = ManifestStrings.ResolveString(-42433040) + ynw.Substring(11);
			}
		}
		else if (p.Shape != null)
		{
			ynw = ManifestStrings.ResolveString(-42045443) + ynw;
		}

		// If the resource already exists on the page, only its color kind is needed. Otherwise it
		// is resolved, encoded and added.
		if (m_resources.TryWriteResource(m_fixedPageWriter, ynw))
		{
			w = p.Descriptor.GetKind();
		}
		else
		{
			pqd = PdfImageSupport.ImageEncoderFactory.ResolveColorSpace(m_inputFormat, p.Descriptor, p);
			w = pqd.Space;
			// After a color conversion the cached buffer is dropped, so encoding reads
			// p.GetResources() afresh.
			if (pqd.Converted) v = null;

			fwb1 = PdfImageSupport.ImageEncoderFactory.IsSupportedFilterSet(p);
			// Images with a supported filter set get quality 100, which makes _CreateEncoder
			// choose a lossless encoder.
			itmp1 = fwb1 ? 100 : m_compression;

			XpsImageType primaryXpsImage;
			be = _EncodeBitmap(v ?? p.GetResources(), pqd.Resource, p.GetComponentCount(), p.GetBitsPerComponent(), ref w,
				p.GetSpaceName(), 96d, p.IsHidden, p.Shape != null, fwb1, itmp1, out primaryXpsImage);

			m_resources.AddBitmapImage(m_fixedPageWriter, ynw, primaryXpsImage, be);
		}

		tagFValue = string.Empty;
		// CMYK images need their ICC profile. A missing profile throws, and the profile's file
		// name is attached to the image brush.
		if (w == ColorSpaceKind.DeviceCMYK)
		{
			using (StreamContainer icc = p.Descriptor.OpenProfile())
			{
				if (icc == null) throw new InvalidOperationException(ManifestStrings.ResolveString(-42433062));
				tagFValue = icc.FileName;
				m_resources.AddColorContextStream(m_fixedPageWriter, icc.FileName, icc.Stream);
			}
		}

		// A masked image with a non-solid shape is screened: its brush is transformed per use and
		// not shared by name.
		screened = p.Shape != null && p.Shape.GetMode() != RectOptions.RectMode.Solid;
		box = _ImagePath(p.GetFilter(), p.GetComponentCount(), p.GetBitsPerComponent(), ynw, 96d, tagFValue, screened, 1d);
		if (p.Shape != null)
		{
			// The image brush moves into the shape slot and the fill becomes the mask's brush, so
			// the image shapes the fill.
			box.SetShape(box.GetHover());
			box.SetHover(_BrushFromRect(p.Shape, BrushTarget.Fill));

			fp1 = _ApplyBlend(box, p.Owner);
			mb = box.GetHover() as XmlElementSerializer;
			if (mb != null)
			{
				mb.GetNode().SetAlpha(fp1);
				fp1 = 1d;
			}
			_ApplyOpacity(box, fp1, 0, false);
		}
		else if (!p.IsEnabled)
		{
			// Images that are not enabled take their own opacity ratio and mask index.
			_ApplyOpacity(box, p.Ratio, p.Index, false);
		}
		_AddElement(box);
	}

	void ChangeInfo.AddLink(RuleSet e)
	{
		// A four-point clip is checked by bounding box. For example, with a crop box of 0..612 by
		// 0..792, a clip from (0,0) to (612,792) covers everything and is dropped.
		if (e.GetRules().Length == 4)
		{
			double bounds_x1 = e.GetRules()[0].GetX();
			double bounds_x2 = bounds_x1;
			double bounds_y1 = e.GetRules()[0].GetY();
			double bounds_y2 = bounds_y1;
			for (int fpi = 1; fpi < e.GetRules().Length; fpi++)
			{
				var s = e.GetRules()[fpi];
				if (s.GetX() < bounds_x1) bounds_x1 = s.GetX();
				if (s.GetX() > bounds_x2) bounds_x2 = s.GetX();
				if (s.GetY() < bounds_y1) bounds_y1 = s.GetY();
				if (s.GetY() > bounds_y2) bounds_y2 = s.GetY();
			}
			// A clip that covers the whole page needs no element
			if (bounds_x1 <= m_cropObject.Left && bounds_x2 >= m_cropObject.Right &&
				bounds_y1 <= m_cropObject.Bottom && bounds_y2 >= m_cropObject.Top)
			{
				return;
			}
		}

		string ff3 = _PathData(e, m_flipMatrix);
		// An empty path produces no group, so later elements are not clipped.
		if (string.IsNullOrEmpty(ff3)) return;
		ElementGroup box = new ElementGroup();
		box.SetDestination(ff3);
		// Later elements nest under this group through _AddElement until RestoreState ends the
		// scope.
		GetCurrentContext().PushNode(box);
	}

	void ChangeInfo.SaveState()
	{
		GetCurrentContext().BeginScope();
	}

	[SecuritySafeCritical]
	void ChangeInfo.RestoreState()
	{
		// EndScope returns the group closed by this restore, if any, and it is written directly to
		// the page.
		ElementGroup annotGroup = GetCurrentContext().EndScope();
		if (annotGroup != null) annotGroup.WriteElement(m_resources, m_fixedPageWriter.XmlWriter);
	}

	[SecuritySafeCritical]
	bool ChangeInfo.TryAddFrame(FontDescriptor cache)
	{
		// PostScript name missing, Type3 fonts, and OpenType fonts without a stream or failing
		// IsItalic are rejected and disposed.
		if (cache.GetPostScriptName() == null ||
			cache.GetFontType() == FontDescriptor.FontFileType.Type3 ||
			(cache.GetFontType() == FontDescriptor.FontFileType.OpenType && (cache.GetStream() == null || !cache.IsItalic())))
		{
			cache.Dispose();
			return false;
		}

		FontDescriptor d2;
		// On first sight of a name the font is loaded. A success caches it and registers a page
		// font resource, while a failure caches null.
		if (!m_fonts.TryGetValue(cache.GetPostScriptName(), out d2))
		{
			if (cache.TryLoadEmbeddedFile() || cache.TryLoadDescriptor())
			{
				d2 = cache;
				m_resources.AddFont(m_fixedPageWriter, cache.GetPostScriptName());
			}
			m_fonts.Add(cache.GetPostScriptName(), d2);
		}
		// A duplicate descriptor is disposed in favor of the cached one. A cached null means this
		// font can never be used.
		if (!object.ReferenceEquals(d2, cache))
		{
			cache.Dispose();
			if (d2 == null) return false;
		}

		// Sets the current font name that IsSupported uses for glyph runs.
		GetCurrentContext().SetName(cache.GetPostScriptName());
		return true;
	}

	void ChangeInfo.SetPage(PathSegment2 bitmap)
	{
		// Shifts placement by Column and by Row minus the value used as height. For example,
		// Column 10, Row 50 and height 20 translate by (10, 30).
		bitmap.GetFilter().Translate(bitmap.Column, bitmap.Row - bitmap.GetBitsPerComponent());
		_WriteBitmap(bitmap, false, true, 0d);
	}

	void ChangeInfo.SetBlendMode(ImageColor text)
	{
		XmlElementSerializer p1 = new XmlElementSerializer(_ColorFromImageColor(text));
		// Only labeled colors (CMYK and ICC ones) are shared resources, and each label is added to
		// the document writer once.
		if (p1.GetNode().GetLabel() != null)
		{
			p1.SetLabel(p1.GetNode().GetLabel());
			if (!m_documentWriter.Contains(p1.GetLabel()))
			{
				m_documentWriter.AddPage(m_resources, p1);
			}
		}

		// A color can become both fill and stroke when both flags are set.
		if ((text.GetSource() & EventKind.Fill) == EventKind.Fill)
		{
			GetCurrentContext().PushAttribute(p1);
		}
		if ((text.GetSource() & EventKind.Stroke) == EventKind.Stroke)
		{
			GetCurrentContext().PushSubAttribute(p1);
		}
	}

	void ChangeInfo.SetLayer(CellOptions e)
	{
		// Opens a layer; elements now collect in it until SetStroke pops it.
		m_storyStack.Push(new PathRasterizer(e, this));
	}

	void ChangeInfo.SetStroke(StrokeParameters e)
	{
		if (m_storyStack.Count > 0)
		{
			bool restack = true;
			PathRasterizer sw = m_storyStack.Pop();
			try
			{
				// A layer with a non-negative level becomes a stored mask, but only if that level
				// is free and the layer has children.
				if (sw.GetRenderContext().GetLevel() >= 0)
				{
					if (!m_stories.ContainsKey(sw.GetRenderContext().GetLevel()) && sw.GetRootContainer().GetChildren().Count > 0)
					{
						sw.Render(e);
						m_stories.Add(sw.GetRenderContext().GetLevel(), sw);
						restack = false;
						// The return still runs the finally block, where restack is false, so the
						// stored layer survives.
						return;
					}
				}
				else
				{
					// A negative level means the layer is composited straight into the root canvas
					// with blend, opacity and optional mask.
					_ApplyOpacity(sw.GetRootContainer(), _ApplyBlend(sw.FindSingleLeaf(), e), e.GetOrder(), true);
					_AddToRoot(sw.GetRootContainer());
				}
			}
			finally
			{
				// Layers that were not stored are disposed here, including duplicate-level and
				// empty ones.
				if (restack) sw.Dispose();
			}
		}
	}

	#endregion
	#region Private Methods

	private void _ClearStories()
	{
		foreach (PathRasterizer item in m_stories.Values)
		{
			item.Dispose();
		}
		m_stories.Clear();
	}

	internal void OpenPackage()
	{
		// Runs once per package. Registering in PackageStore first lets XpsDocument open the
		// package by its URI.
		if (m_package != null && m_packageDocument == null)
		{
			PackageStore.AddPackage(GetPackageUri(), m_package);
			m_packageDocument = new XpsDocument(m_package,
				CompressionOption.Normal,
				GetPackageUri().AbsoluteUri);
			m_fixedDocumentSequenceWriter = m_packageDocument.AddFixedDocumentSequence();
			m_fixedDocumentWriter = m_fixedDocumentSequenceWriter.AddFixedDocument();
		}
	}

	private void _AddCachedFonts()
	{
		foreach (FontDescriptor item in m_fonts.Values)
		{
			if (item != null) _AddCachedFont(item);
		}
	}

	private void _AddCachedFont(FontDescriptor cache)
	{
		// Fonts already loaded, or usable OpenType with a stream, supply their own bytes. Others
		// fall back to the file path when it exists: a subset if one loads, otherwise the whole
		// file.
		if (cache.IsLoaded() || (cache.GetFontType() == FontDescriptor.FontFileType.OpenType && cache.GetStream() != null && cache.IsItalic()))
		{
			m_resources.ReplaceContent(cache.GetPostScriptName(), cache.GetStream());
		}
		else
		{
			if (cache.GetEncodingName() != null && File.Exists(cache.GetEncodingName()))
			{
				if (cache.TryLoadSubsetFile())
				{
					m_resources.ReplaceContent(cache.GetPostScriptName(), cache.GetStream());
				}
				else
				{
					using (FileStream stm = new FileStream(cache.GetEncodingName(), FileMode.Open, FileAccess.Read))
					{
						m_resources.ReplaceContent(cache.GetPostScriptName(), stm);
					}
				}
			}
		}
	}

	private void _ReadLayout()
	{
		// Each box is normalized and may be null. A missing media box falls back to a default
		// built from a resource string.
		XRect2 layoutMedia = LayoutHelpers.NormalizeBounds(m_page.MediaBox);
		XRect2 layoutCrop = LayoutHelpers.NormalizeBounds(m_page.CropBox);
		XRect2 layoutTrim = LayoutHelpers.NormalizeBounds(m_page.TrimBox);
		XRect2 layoutArt = LayoutHelpers.NormalizeBounds(m_page.ArtBox);

		if (layoutMedia == null) layoutMedia = new XRect2(ManifestStrings.ResolveString(-42427894));

		_RectFromBox(layoutMedia, layoutMedia.Height, ref m_mediaRect);
		// The crop rectangle starts as the media rectangle, because _RectFromBox leaves it
		// unchanged when the crop box is missing or empty.
		m_cropRect = m_mediaRect;
		_RectFromBox(layoutCrop, layoutMedia.Height, ref m_cropRect);

		// The reference box starts as the crop box or the media box. A trim box then overrides it,
		// and an art box overrides that.
		m_cropObject = new XRect2(layoutCrop == null ? layoutMedia.Text : layoutCrop.Text);
		if (layoutTrim != null) m_cropObject.CopyFrom(layoutTrim);
		if (layoutArt != null) m_cropObject.CopyFrom(layoutArt);
		_RectFromBox(m_cropObject, layoutMedia.Height, ref m_trimRect);
	}

	private void _SetupMatrices(AffineTransform ctm)
	{
		// Registration applies the page transform times the resolution scale.
		m_registrationMatrix = new AffineMatrix4(ctm.Values);
		m_registrationMatrix.ScaleBasis(m_xRes, m_yRes);
		m_flipMatrix = new AffineMatrix4(m_registrationMatrix);
		// 1.3333 is 96/72, points to pixels. The y axis is then flipped and shifted down by the
		// media height so y grows downward.
		m_flipMatrix.ScaleAxes(1.3333333333333333, 1.3333333333333333);
		m_flipMatrix.ScaleAxes(1d, -1d);
		m_flipMatrix.Translate(0d, m_mediaRect.Height);

		// When crop and media sizes differ, the flip matrix is shifted so the crop origin lands at
		// 0,0. In landscape the x and y roles swap.
		if (m_mediaRect.Size != m_cropRect.Size)
		{
			if (m_forceLandscape)
			{
				m_xOffset = m_cropRect.Y + 1.3333333333333333 * m_page.MediaBox.Left;
				m_yOffset = m_cropRect.X - 1.3333333333333333 * m_page.MediaBox.Bottom;
			}
			else
			{
				m_xOffset = m_cropRect.X - 1.3333333333333333 * m_page.MediaBox.Left;
				m_yOffset = m_cropRect.Y + 1.3333333333333333 * m_page.MediaBox.Bottom;
			}
			m_flipMatrix.Translate(-m_xOffset, -m_yOffset);
		}
	}

	private bool _RectFromBox(XRect2 box, double pageHeight, ref Rect rect)
	{
		if (box != null && box.Width > 0d && box.Height > 0d)
		{
			double unit = m_page.GetUserUnit();
			double width = box.Width * unit;
			double height = box.Height * unit;
			double w = m_forceLandscape ? height : width;
			double h = m_forceLandscape ? width : height;
			// Example: a box with Left 0, Top 792, size 612 by 792, unit 1 and page height 792
			// gives Rect(0, 0, 816, 1056).
			rect = new Rect(_ToPixels(box.Left * unit), _ToPixels(pageHeight - box.Top * unit), _ToPixels(w), _ToPixels(h));
			return true;
		}
		return false;
	}

	private void _WriteLinks()
	{
		int fpi;
		List<XRect2> rects = new List<XRect2>();
		LineStyle box;
		List<string> targets = new List<string>();
		try
		{
			// Collects annotations of one subtype whose action yields a non-empty target string.
			// Any exception stops collection but keeps links already found.
			foreach (Annotation2 ff1 in m_page.GetFormFields())
			{
				if (ff1 == null || ff1.Subtype != ManifestStrings.ResolveString(-42070748))
				{
					continue;
				}
				Atom action = ff1.ResolveAtom(Atom.GetChild(ff1.Content, ManifestStrings.ResolveString(-42067397)));
				string s = Atom.GetTextValue(ff1.ResolveAtom(Atom.GetChild(action, ManifestStrings.ResolveString(-42070235))));
				if (!string.IsNullOrEmpty(s))
				{
					rects.Add(ff1.Rect);
					targets.Add(s);
				}
			}
		}
		catch
		{
		}
		for (fpi = 0; fpi < rects.Count; fpi++)
		{
			box = new LineStyle();
			box.SetSubject(targets[fpi]);
			// Outlines the link rectangle from its transformed top-left corner using its width and
			// height in pixels.
			box.SetName(ManifestStrings.ResolveString(-42427880) + InvariantConverter.PointToString(_TransformPoint(rects[fpi].Left, rects[fpi].Top)) + ManifestStrings.ResolveString(-42427882) + InvariantConverter.DoubleToString(_ToPixels(rects[fpi].Width)) + ManifestStrings.ResolveString(-42427796) + InvariantConverter.DoubleToString(_ToPixels(rects[fpi].Height)) + ManifestStrings.ResolveString(-42427882) + InvariantConverter.DoubleToString(-_ToPixels(rects[fpi].Width)) + ManifestStrings.ResolveString(-42421413));
			// A fully transparent fill, so the link area draws nothing visible.
			box.SetHover(new XmlElementSerializer(Color32.FromBytes(0, 0, 0, 0)));
			_AddElement(box);
		}
	}

	private Rect _RectIntersect(Rect a, Rect b)
	{
		Rect _returnValue = new Rect(a.TopLeft, a.Size);
		// Rect.Intersect gives Rect.Empty when the rectangles do not overlap.
		_returnValue.Intersect(b);
		return _returnValue;
	}

	private double _ToYPosition(double d)
	{
		return m_mediaRect.Height - d;
	}

	private double _ToPixels(double p)
	{
		// Points to pixels. For example, 72 becomes 96 and 612 becomes 816.
		return p * 96d / 72d;
	}

	private Point _TransformPoint(double x, double y)
	{
		// Row-vector convention: x' = M11·x + M21·y + Dx and y' = M12·x + M22·y + Dy.
		return new Point(m_flipMatrix.M11 * x + m_flipMatrix.M21 * y + m_flipMatrix.Dx, m_flipMatrix.M12 * x + m_flipMatrix.M22 * y + m_flipMatrix.Dy);
	}

	private Point _TransformPoint(double x, double y, AffineMatrix4 mat)
	{
		return new Point(mat.M11 * x + mat.M21 * y + mat.Dx, mat.M12 * x + mat.M22 * y + mat.Dy);
	}

	private void _AddElement(XmlElement2 box)
	{
		// Priority order is the open layer, then the current clip group, then direct output to the
		// page.
		if (m_storyStack.Count > 0)
		{
			m_storyStack.Peek().AddChild(box);
			return;
		}
		if (GetCurrentContext().CurrentNode() != null)
		{
			GetCurrentContext().CurrentNode().GetChildren().Add(box);
			return;
		}
		box.WriteElement(m_resources, m_fixedPageWriter.XmlWriter);
	}

	private void _AddToRoot(XmlElement2 box)
	{
		// Skips layers and targets only the root canvas; SetStroke uses this for composited
		// layers.
		if (m_rootStack.CurrentNode() != null)
		{
			m_rootStack.CurrentNode().GetChildren().Add(box);
			return;
		}
		box.WriteElement(m_resources, m_fixedPageWriter.XmlWriter);
	}

	private AffineMatrix4 _PageMatrix(AffineTransform ctm)
	{
		if (ctm != null)
		{
			AffineMatrix4 mat = new AffineMatrix4(ctm.Values);
			mat.Multiply(m_flipMatrix);
			return mat;
		}
		// A null result means identity to _MapPoint, while _ImagePath and _ApplyBlend callers see
		// null.
		return null;
	}

	private AffineMatrix4 _TextMatrix(AffineTransform ctm, double angle)
	{
		AffineMatrix4 mat;
		if (ctm == null)
		{
			// Without a transform, glyphs still need y flipped, because the flip matrix inverts y
			// again.
			mat = new AffineMatrix4(1d, 0d, 0d, -1d, 0d, 0d);
		}
		else
		{
			mat = new AffineMatrix4(ctm.Values);
			mat.ScaleBasis(1d, -1d);
		}
		// Degrees to radians: 0.0174533 is π/180, so 90 becomes π/2.
		if (angle != 0d) mat.RotateBack(angle * 0.017453292519943295);
		mat.Multiply(m_flipMatrix);
		return mat;
	}

	private static void _SnapTextMatrixIfNecessary(TextPathElement2 gs, FontDescriptor cache, ImageOptions box)
	{
		int i1, i3, i4, fpi;
		double f1, fp1;
		string s4;
		double f3;
		int[] fpmet = cache.GetGlyphIndices();
		if (fpmet == null) return;
		if (gs.GetPoints().Length != gs.GetXs().Length) return;
		fpi = gs.GetPoints().Length;
		if (fpi <= 0) return;
		// Character and word spacing converted into glyph units by dividing by the font scale and
		// multiplying by 1000.
		double fn_1 = box.GetMarginLeft() / box.GetPixelBuffer().Values[0] * 1000d;
		double fn_2 = box.GetMarginTop() / box.GetPixelBuffer().Values[0] * 1000d;
		// Large character spacing is handled only for runs of spaces alone, and large word spacing
		// only for runs without spaces. Other cases leave advances untouched.
		if (fn_1 > 10 || fn_1 < -10)
		{
			s4 = gs.GetPoints();
			for (i1 = 0; i1 < s4.Length; i1++) if (s4[i1] != ' ') return;
		}
		if (fn_2 > 10 || fn_2 < -10)
		{
			s4 = gs.GetPoints();
			for (i1 = 0; i1 < s4.Length; i1++) if (s4[i1] == ' ') return;
		}
		int offsetCount = gs.GetOffsets() == null ? 0 : gs.GetOffsets().Length;
		double[] fpwidths = new double[fpi];
		for (i1 = 0; i1 < fpi; i1++)
		{
			char ff5 = gs.GetPoints()[i1];
			// A character outside the width table, or with a negative width, cancels snapping for
			// the whole run.
			f3 = ff5 < fpmet.Length ? fpmet[ff5] : -1;
			if (f3 < 0) return;
			f3 += ff5 == ' ' ? fn_2 : fn_1;
			fpwidths[i1] = f3 / 10d;
		}
		f1 = 0;
		fp1 = 0;
		i4 = 0;
		for (i1 = 0; i1 < fpi + 1; i1++)
		{
			double f2 = i1 < offsetCount ? gs.GetOffsets()[i1] : 0d;
			// Runs split at glyphs with a non-zero offset and at the end. Each run's advances
			// become font widths scaled so the run keeps its total. For example, widths 50 and 50
			// with advances 60 and 40 become 50 and 50.
			if (f2 > 0.01 || f2 < -0.01 || i1 == fpi)
			{
				if (fp1 > 0.01)
				{
					double f4 = f1 / fp1; // ratio between actual and fpwidths[]
					// The bound i1 includes the last glyph of each run.
					for (i3 = i4; i3 < i1; i3++) gs.GetXs()[i3] = f4 * fpwidths[i3];
					f1 = fp1 = 0;
					i4 = i1;
				}
			}
			if (i1 < fpi)
			{
				f1 += gs.GetXs()[i1];
				fp1 += fpwidths[i1];
			}
		}
	}

	private void _ApplyOpacity(XmlElement2 box, double opacity, int index, bool fill)
	{
		PathRasterizer sw = null;
		// A stored layer at this index masks the element and replaces opacity entirely.
		if (index >= 0 && m_stories.TryGetValue(index, out sw))
		{
			box.SetShape(sw.CreateDrawing(fill));
			return;
		}
		if (opacity != 1d) box.SetScale(opacity);
	}

	private void _ApplyStroke(ShadingData shading, LineStyle style)
	{
		AffineMatrix4 mat = new AffineMatrix4(shading.GetColorSpace().Values);
		mat.Multiply(m_registrationMatrix);
		int count, i;
		double phase, dash;
		// The pen width scales by the square root of the absolute determinant. For example,
		// determinant 4 gives scale 2, so width 1 becomes 2·96/72 ≈ 2.67 pixels.
		double scale = Math.Sqrt(Math.Abs(mat.M11 * mat.M22 - mat.M12 * mat.M21));
		style.SetWidth(_ToPixels(shading.GetStartX() * scale));
		style.SetMiterLimit(shading.GetStartY());
		style.SetArrowCap(_CapFromExtend(shading.GetExtendFlags()));
		style.SetEndCap(_CapFromExtend(shading.GetExtendFlags()));
		style.SetJoin(_JoinFromCap(shading.GetGradientType()));
		if (shading.GetCoefficients().Length != 0)
		{
			count = shading.GetCoefficients().Length;
			// Dash lengths are relative to the pen width. An odd count is padded by repeating the
			// first entry, so [3] at width 1 becomes [3, 3].
			style.SetDashes(new double[count + count % 2]);
			for (i = 0; i < count; i++)
			{
				dash = shading.GetCoefficients()[i];
				style.GetDashes()[i] = shading.GetStartX() != 0d ? dash / shading.GetStartX() : dash;
			}
			if (count < style.GetDashes().Length)
			{
				style.GetDashes()[count] = style.GetDashes()[0];
			}
			// Zero width gives an infinite or NaN phase, which becomes 0.
			phase = shading.GetDomainStart() / shading.GetStartX();
			style.SetDashPhase(double.IsInfinity(phase) || double.IsNaN(phase) ? 0d : phase);
			style.SetStartCap(_CapFromExtend(shading.GetExtendFlags()));
			return;
		}
		// Hairlines without dashes get a 1,0 pattern with phase -2.
		if (style.GetWidth() < 0.1)
		{
			style.SetDashes(new double[] { 1d, 0d });
			style.SetDashPhase(-2d);
		}
	}

	private LineStyle.CapStyle _CapFromExtend(NativeTextRun.ExtendMode mode)
	{
		switch (mode)
		{
			case NativeTextRun.ExtendMode.Butt:
				return LineStyle.CapStyle.Flat;
			case NativeTextRun.ExtendMode.Round:
				return LineStyle.CapStyle.Round;
			case NativeTextRun.ExtendMode.Square:
				return LineStyle.CapStyle.Square;
			default:
				// Unmapped cap values throw instead of defaulting.
				throw new InvalidOperationException(ManifestStrings.ResolveString(-42427782));
		}
	}

	private LineStyle.JoinStyle _JoinFromCap(NativeTextRun.CapStyle join)
	{
		switch (join)
		{
			case NativeTextRun.CapStyle.Bevel:
				return LineStyle.JoinStyle.Bevel;
			case NativeTextRun.CapStyle.Miter:
				return LineStyle.JoinStyle.Miter;
			case NativeTextRun.CapStyle.Round:
				return LineStyle.JoinStyle.Round;
			default:
				throw new InvalidOperationException(ManifestStrings.ResolveString(-42427834));
		}
	}

	private string _PathData(RuleSet clip, AffineMatrix4 mat)
	{
		int i, j;
		int count = clip.GetRules().Length;
		if (count <= 0) return string.Empty;

		string[] points = new string[count];
		RuleSet.PointType[] kinds = new RuleSet.PointType[count];
		bool[] closes = new bool[count];
		int run;
		string first;
		string second;
		bool collapse;
		for (i = 0; i < clip.GetRules().Length; i++)
		{
			Point pt = _MapPoint(clip.GetRules()[i].GetX(), clip.GetRules()[i].GetY(), mat);
			points[i] = InvariantConverter.PointToString(pt);
			kinds[i] = clip.GetEntries()[i] & RuleSet.PointType.TypeMask;
			closes[i] = (clip.GetEntries()[i] & RuleSet.PointType.ClosePath) != 0;
		}

		run = 0;
		first = null;
		second = null;
		collapse = true;
		for (i = 0; i < count; i++)
		{
			// Tracks each subpath from MoveTo. A closed subpath whose lines touch at most two
			// distinct points collapses to a move to the first point plus one line, with the close
			// removed.
			if (kinds[i] == RuleSet.PointType.MoveTo)
			{
				run = 1;
				first = points[i];
				second = null;
				collapse = true;
			}
			else if (kinds[i] == RuleSet.PointType.LineTo)
			{
				if (collapse)
				{
					run++;
					if (points[i] != first)
					{
						if (second == null) second = points[i];
						if (points[i] != second) collapse = false;
					}
				}
			}
			else if (kinds[i] == RuleSet.PointType.CurveTo)
			{
				collapse = false;
				// Curves consume three points, so the close flag checked afterwards is the curve's
				// last point.
				i += 2;
			}
			if (collapse && closes[i] && first != null)
			{
				for (j = 0; j < run; j++) points[i - j] = null;
				// Example: M A L B L A closed becomes M A followed by a line to B, not closed.
				points[i - run + 1] = first;
				points[i] = second != null ? second : first;
				closes[i] = false;
			}
		}

		StringBuilder sb = new StringBuilder();
		// A prefix is written when the clip is not enabled.
		if (!clip.IsEnabled) sb.Append(ManifestStrings.ResolveString(-42421388));
		for (i = 0; i < count; i++)
		{
			if (points[i] != null)
			{
				if (kinds[i] == RuleSet.PointType.MoveTo)
				{
					if (sb.Length > 0) sb.Append(' ');
					sb.Append(ManifestStrings.ResolveString(-42421438)).Append(points[i]);
				}
				else if (kinds[i] == RuleSet.PointType.LineTo)
				{
					sb.Append(ManifestStrings.ResolveString(-42421335)).Append(points[i]);
				}
				else if (kinds[i] == RuleSet.PointType.CurveTo)
				{
					sb.Append(ManifestStrings.ResolveString(-42421316)).Append(points[i]).Append(' ').Append(points[i + 1]).Append(' ').Append(points[i + 2]);
					i += 2;
				}
				if (closes[i]) sb.Append(ManifestStrings.ResolveString(-42421413));
			}
		}
		return sb.ToString();
	}

	private string _PathData(PendingFontData data, AffineMatrix4 mat)
	{
		if (data.GetData().Length != data.GetGlyphs().Length) return string.Empty;

		StringBuilder sb = new StringBuilder();
		if (!data.IsCompressed()) sb.Append(ManifestStrings.ResolveString(-42421388));
		int segments = 0;
		for (int i = 0; i < data.GetGlyphs().Length; i++)
		{
			// The low 7 bits give the segment kind and bit 128 marks subpath close.
			RuleSet.PointType kind = (RuleSet.PointType)(data.GetData()[i] & 127);
			if (kind == RuleSet.PointType.MoveTo)
			{
				Point p1 = _MapPoint(data.GetGlyphs()[i].GetX(), data.GetGlyphs()[i].GetY(), mat);
				if (sb.Length > 0) sb.Append(' ');
				sb.Append(ManifestStrings.ResolveString(-42421438)).Append(InvariantConverter.PointToString(p1));
				segments = 0;
			}
			else if (kind == RuleSet.PointType.LineTo)
			{
				Point p2 = _MapPoint(data.GetGlyphs()[i].GetX(), data.GetGlyphs()[i].GetY(), mat);
				sb.Append(ManifestStrings.ResolveString(-42421335)).Append(InvariantConverter.PointToString(p2));
				segments++;
			}
			else if (kind == RuleSet.PointType.CurveTo)
			{
				Point c1 = _MapPoint(data.GetGlyphs()[i].GetX(), data.GetGlyphs()[i].GetY(), mat);
				Point c2 = _MapPoint(data.GetGlyphs()[i + 1].GetX(), data.GetGlyphs()[i + 1].GetY(), mat);
				Point c3 = _MapPoint(data.GetGlyphs()[i + 2].GetX(), data.GetGlyphs()[i + 2].GetY(), mat);
				sb.Append(ManifestStrings.ResolveString(-42421316)).Append(InvariantConverter.PointToString(c1)).Append(' ').Append(InvariantConverter.PointToString(c2)).Append(' ').Append(InvariantConverter.PointToString(c3));
				i += 2;
				segments += 2;
			}
			if ((data.GetData()[i] & 128) != 0)
			{
				// Lines count 1 and curves count 2, so a close is written only after more than one
				// segment. A lone line stays open.
				if (segments > 1) sb.Append(ManifestStrings.ResolveString(-42421413));
				segments = 0;
			}
		}
		return sb.ToString();
	}

	private Point _MapPoint(double x, double y, AffineMatrix4 mat)
	{
		if (mat != null) return _TransformPoint(x, y, mat);
		return new Point(x, y);
	}

	private RectElementBase _BrushFromRect(RectOptions options, BrushTarget target)
	{
		if (options.GetMode() == RectOptions.RectMode.Solid)
		{
			// Solid mode uses the brush set by SetBlendMode for fill or stroke; any other target
			// throws.
			if (target == BrushTarget.Fill) return GetCurrentContext().CurrentAttribute();
			if (target == BrushTarget.Stroke) return GetCurrentContext().CurrentSubAttribute();
			throw new InvalidOperationException(ManifestStrings.ResolveString(-42427741));
		}
		if (options.GetMode() == RectOptions.RectMode.Image && options.GetContext() != null)
		{
			double width = options.GetContext().GetComponentCount();
			double height = options.GetContext().GetBitsPerComponent();
			// The image is written unplaced, and its brush is shared by name across later uses on
			// this page.
			options.GetContext().GetResources().Reordered = true;
			_WriteBitmap(options.GetContext(), false, false, 1d);
			KeyedAttributeWriter brush;
			XmlElement2 existing;
			if (!m_documentWriter.TryGetPage(options.GetContext().GetSpaceName(), out existing))
			{
				Rect viewbox = new Rect(0d, 0d, width, height);
				// The viewport sits at the image's Column and Row in pixels, with y flipped
				// against the media height.
				Rect viewport = new Rect(_ToPixels(options.GetContext().Column), _ToYPosition(_ToPixels(options.GetContext().Row)), _ToPixels(width), _ToPixels(height));
				brush = new KeyedAttributeWriter(options.GetContext().GetSpaceName(), viewbox, viewport);
				brush.SetLabel(options.GetContext().GetSpaceName());
				m_documentWriter.AddPage(m_resources, brush);
			}
			else
			{
				brush = existing as KeyedAttributeWriter;
			}
			return brush;
		}
		return null;
	}

	private double _ApplyBlend(LineStyle style, StrokeParameters state)
	{
		// Normal blending, no style or no solid color brush keeps the state's own opacity.
		if (state.GetOwner() == BlendMode.Normal || style == null) return state.GetScale();

		double opacity;
		double[] rgb, values;
		ProgressProvider pipe;
		ColorValue3 color;
		double luminance;
		int index;
		double d;
		XmlElementSerializer brush = (style.GetHover() ?? style.GetPressed()) as XmlElementSerializer;
		if (brush == null) return state.GetScale();

		color = brush.GetNode();
		opacity = state.GetScale();
		pipe = new ProgressProvider(_GetColorPipe);
		luminance = color.Chroma(pipe);
		rgb = color.ToRgb(pipe);
		// Builds an scRGB color with alpha 1 followed by channels that approximate the blend over
		// an unknown backdrop. The opacity returned goes with that color.
		values = new double[rgb.Length + 1];
		values[0] = 1d;
		values[1] = rgb[0];
		values[2] = rgb[1];
		values[3] = rgb[2];
		switch (state.GetOwner())
		{
			case BlendMode.Multiply:
			case BlendMode.Darken:
				// Example: luminance 0.25 gives opacity 0.75. A channel of 0.5 gives d = 0.25 and
				// a value of 0.25/1.5 ≈ 0.167.
				opacity = 1d - luminance;
				if (opacity > 0d)
				{
					index = 1;
					foreach (double c in rgb)
					{
						d = opacity - (1d - c);
						values[index++] = d <= 0d ? 0d : d / (2d * opacity);
					}
				}
				break;
			case BlendMode.Screen:
			case BlendMode.Lighten:
				opacity = luminance;
				if (opacity > 0d)
				{
					index = 1;
					foreach (double c in rgb)
					{
						d = opacity + c;
						values[index++] = d > 1d ? 1d : d / (2d * opacity);
					}
				}
				break;
			case BlendMode.ColorBurn:
				{
					double[] burn = new double[] { rgb[0] <= 0.5 ? 1d : 1d / rgb[0] - 1d, rgb[1] <= 0.5 ? 1d : 1d / rgb[1] - 1d, rgb[2] <= 0.5 ? 1d : 1d / rgb[2] - 1d };
					opacity = ColorValue3.Chroma(burn);
					if (opacity > 0d)
					{
						index = 1;
						foreach (double c in burn)
						{
							d = opacity - c;
							values[index] = d / (2d * opacity);
							if (values[index] > 1d) values[index] = 1d;
							else if (values[index] < 0d) values[index] = 0d;
							index++;
						}
					}
					break;
				}
			case BlendMode.ColorDodge:
				{
					double[] dodge = new double[] { rgb[0] >= 0.5 ? 1d : rgb[0] / (1d - rgb[0]), rgb[1] >= 0.5 ? 1d : rgb[1] / (1d - rgb[1]), rgb[2] >= 0.5 ? 1d : rgb[2] / (1d - rgb[2]) };
					opacity = ColorValue3.Chroma(dodge);
					if (opacity > 0d)
					{
						index = 1;
						foreach (double c in dodge)
						{
							d = opacity - c;
							values[index++] = d <= 0d ? 1d : 1d - d / (2d * opacity);
						}
					}
					break;
				}
			case BlendMode.SoftLight:
				opacity = 0.5;
				break;
			case BlendMode.HardLight:
				if (luminance <= 0.5)
				{
					opacity = Math.Max(0d, Math.Min(1d, 1d - 2d * luminance));
					if (opacity > 0d)
					{
						index = 1;
						foreach (double c in rgb)
						{
							d = opacity - (1d - c);
							values[index++] = d <= 0d ? 0d : d / (2d * opacity);
						}
					}
				}
				else
				{
					opacity = Math.Max(0d, Math.Min(1d, 1d - 2d * (luminance + 1d)));
					if (opacity > 0d)
					{
						index = 1;
						foreach (double c in rgb)
						{
							d = -(opacity / 2d + opacity * c + 2d * c + 2d);
							values[index++] = d <= 0d ? 0d : d / opacity;
						}
					}
				}
				break;
			case BlendMode.Difference:
				opacity = 0.5;
				break;
			case BlendMode.Exclusion:
				opacity = Math.Min(1d, 2d * luminance);
				if (opacity > 0d)
				{
					index = 1;
					foreach (double c in rgb)
					{
						d = opacity + c;
						values[index++] = d > 1d ? 1d : d / (2d * opacity);
					}
				}
				break;
			case BlendMode.Overlay:
				opacity = 0.5;
				break;
			case BlendMode.Hue:
				{
					// Hue, Saturation, Color and Luminosity only adjust the color, and the opacity
					// stays the state's scale.
					ColorValue3 adjusted = color.ReduceChroma(pipe, 0d).AdjustLuminance(pipe, 0.5);
					index = 1;
					foreach (double c in adjusted.ToRgb(pipe)) values[index++] = c;
					break;
				}
			case BlendMode.Saturation:
				{
					ColorValue3 adjusted = color.ReduceChroma(pipe, color.Spread(pipe)).AdjustLuminance(pipe, 0.5);
					index = 1;
					foreach (double c in adjusted.ToRgb(pipe)) values[index++] = c;
					break;
				}
			case BlendMode.Color:
				{
					ColorValue3 adjusted = color.AdjustLuminance(pipe, 0.5);
					index = 1;
					foreach (double c in adjusted.ToRgb(pipe)) values[index++] = c;
					break;
				}
			case BlendMode.Luminosity:
				{
					ColorValue3 adjusted = color.AdjustLuminance(pipe, luminance);
					index = 1;
					foreach (double c in adjusted.ToRgb(pipe)) values[index++] = c;
					break;
				}
			default:
				opacity = 0.5;
				break;
		}

		brush = new XmlElementSerializer(ColorValue3.Create(values, null, ColorValue3.ColorSpaceKind.scRGB));
		// The new color replaces the fill when there is one, otherwise the stroke.
		if (style.GetHover() != null)
		{
			style.SetHover(brush);
		}
		else
		{
			style.SetPressed(brush);
		}
		return opacity;
	}

	private void _WriteBitmap(PathSegment2 bitmap, bool usePng, bool draw, double bleed)
	{
		// Each name is encoded once per page resource set, at quality 100.
		if (!m_resources.TryWriteResource(m_fixedPageWriter, bitmap.GetSpaceName()))
		{
			ColorSpaceKind space = bitmap.GetColorSpace();
			XpsImageType imageType;
			BitmapEncoder be = _EncodeBitmap(bitmap.GetResources(), bitmap.CreateDecodeSource(), bitmap.GetComponentCount(), bitmap.GetBitsPerComponent(), ref space, bitmap.GetSpaceName(), 96d, usePng, false, PdfImageSupport.ImageEncoderFactory.IsSupportedFilterSet(bitmap), 100, out imageType);
			m_resources.AddBitmapImage(m_fixedPageWriter, bitmap.GetSpaceName(), imageType, be);
		}
		if (draw)
		{
			XmlElement2 box = _ImagePath(bitmap.GetFilter(), bitmap.GetComponentCount(), bitmap.GetBitsPerComponent(), bitmap.GetSpaceName(), 96d, string.Empty, false, bleed);
			_AddElement(box);
		}
	}

	private BitmapEncoder _EncodeBitmap(PixelBuffer pixels, PixelBuffer2 decode, int width, int height, ref ColorSpaceKind space, string name, double dpi, bool usePng, bool toRgb, bool lossless, int quality, out XpsImageType imageType)
	{
		BitmapSource source;
		bool packed = pixels.Packed;
		byte[] data;
		// Reordered buffers supply reordered pixels; BrushFromRect sets that flag before writing.
		PdfImageSupport.ImageParameters parameters = new PdfImageSupport.ImageParameters(width, height, dpi, space, packed, lossless, decode, pixels.Reordered ? pixels.ReadReordered() : pixels.ReadPixels(), pixels.GetStride());
		source = PathGeometryAdapter2.CreateBitmapSource(in parameters);
		if (toRgb)
		{
			PixelFormat format;
			int stride;
			// The RGB path rebuilds the bitmap from extracted pixels. It reports DeviceRGB through
			// the ref parameter so callers see the new space.
			data = PathRasterizer.ExtractPixels(source, out format, out stride);
			source = BitmapSource.Create(width, height, dpi, dpi, format, null, data, stride);
			space = ColorSpaceKind.DeviceRGB;
			packed = true;
		}
		BitmapEncoder be = _CreateEncoder(usePng, source.Palette, quality, space, packed, out imageType);
		be.Frames.Add(BitmapFrame.Create(source));
		return be;
	}

	private LineStyle _ImagePath(AffineTransform ctm, double width, double height, string name, double dpi, string iccName, bool screened, double bleed)
	{
		double w = width;
		double h = height;
		LineStyle box = new LineStyle();
		AffineMatrix4 mat = _PageMatrix(ctm);
		Point p1 = new Point(0d, 0d);
		// Corners are extended by the bleed on the right and bottom, and the path runs p1, p2, p4,
		// p3 so it traces the rectangle's edge.
		Point p2 = new Point(w + bleed, 0d);
		Point p3 = new Point(0d, h + bleed);
		Point p4 = new Point(w + bleed, h + bleed);
		// A screened image has its corners mapped into page space, and the transform goes on the
		// brush rather than the path.
		if (screened && mat != null)
		{
			p1 = _TransformPoint(p1.X, p1.Y, mat);
			p2 = _TransformPoint(p2.X, p2.Y, mat);
			p3 = _TransformPoint(p3.X, p3.Y, mat);
			p4 = _TransformPoint(p4.X, p4.Y, mat);
		}
		box.SetName(ManifestStrings.ResolveString(-42421438) + InvariantConverter.PointToString(p1) + ManifestStrings.ResolveString(-42421335) + InvariantConverter.PointToString(p2) + ManifestStrings.ResolveString(-42421335) + InvariantConverter.PointToString(p4) + ManifestStrings.ResolveString(-42421335) + InvariantConverter.PointToString(p3) + ManifestStrings.ResolveString(-42421413));

		XmlElement2 brush;
		// A screened brush is always new and never registered. An unscreened one is reused by name
		// when the document writer already has it.
		if (screened || !m_documentWriter.TryGetPage(name, out brush))
		{
			Rect viewbox = new Rect(0d, 0d, w, h);
			// The viewport grows by twice the bleed in each dimension.
			Rect viewport = new Rect(0d, 0d, w + bleed + bleed, h + bleed + bleed);
			KeyedAttributeWriter image = new KeyedAttributeWriter(name, viewbox, viewport);
			if (iccName.Length > 0)
			{
				image.SetSecondKeyName(iccName);
			}
			if (!screened)
			{
				image.SetLabel(name);
				m_documentWriter.AddPage(m_resources, image);
			}
			brush = image;
		}
		box.SetHover((RectElementBase)brush);
		if (!screened)
		{
			box.SetOpacity(mat);
		}
		else if (!(box.GetHover() is XmlElementSerializer))
		{
			box.GetHover().SetLinkTarget(mat);
		}
		return box;
	}

	private BitmapEncoder _CreateEncoder(bool usePng, BitmapPalette palette, int quality, ColorSpaceKind space, bool packed, out XpsImageType imageType)
	{
		if (usePng)
		{
			imageType = XpsImageType.PngImageType;
			return new PngBitmapEncoder();
		}
		if (palette != null)
		{
			imageType = XpsImageType.TiffImageType;
			return new TiffBitmapEncoder();
		}
		// RGB and gray choose JPEG for unpacked data below 100, PNG at 100 or when WMP is off, and
		// otherwise fall to WMP. Other spaces go straight to WMP.
		if (space == ColorSpaceKind.DeviceRGB || space == ColorSpaceKind.DeviceGray)
		{
			if (!packed && quality < 100)
			{
				JpegBitmapEncoder jpeg = new JpegBitmapEncoder();
				jpeg.QualityLevel = quality;
				imageType = XpsImageType.JpegImageType;
				return jpeg;
			}
			if (quality >= 100)
			{
				imageType = XpsImageType.PngImageType;
				return new PngBitmapEncoder();
			}
			if (!m_useWmpNative)
			{
				imageType = XpsImageType.PngImageType;
				return new PngBitmapEncoder();
			}
		}
		WmpBitmapEncoder wmp = new WmpBitmapEncoder();
		if (quality >= 100)
		{
			wmp.Lossless = true;
		}
		else
		{
			// Maps quality to an inverted WMP level. For example, 75 gives 255 − 190 = 65, 0 gives
			// 255, and 99 gives 4.
			wmp.QualityLevel = (byte)(255 - (quality * 254 + 49) / 100);
		}
		imageType = XpsImageType.WdpImageType;
		return wmp;
	}

	private ColorValue3 _ColorFromImageColor(ImageColor text)
	{
		ColorValue3 color;
		double[] numbers;
		int i;
		// Image-specific flags are cleared because this resolves a fill or stroke color, not an
		// image.
		PdfImageSupport.ImageEncoderFactory.ColorSettings pqd = PdfImageSupport.ImageEncoderFactory.ResolveColorSpace(m_inputFormat & ~PdfImageSupport.ImageFlags.ImageSpecific, text.GetColorSpaceMap(), null);
		switch (pqd.Space)
		{
			case ColorSpaceKind.DeviceCMYK:
				color = _IccColor(text, ColorValue3.ColorSpaceKind.CMYK);
				// The cache key becomes the label, so SetBlendMode shares identical colors as one
				// resource.
				color.SetLabel(color.ToCacheKey());
				break;
			case ColorSpaceKind.DeviceRGB:
				{
					double[] c = text.GetComponents();
					numbers = new double[c.Length + 1];
					i = 0;
					// Alpha comes first, and channels are scaled from 0..1 to 0..255.
					numbers[i++] = text.GetColorValues().ComponentX * 255d;
					foreach (double component in c)
					{
						numbers[i++] = component * 255d;
					}
					color = ColorValue3.Create(numbers);
					break;
				}
			case ColorSpaceKind.DeviceGray:
				{
					double[] c = text.GetComponents();
					numbers = new double[4];
					numbers[0] = text.GetColorValues().ComponentX * 255d;
					numbers[1] = c[0] * 255d;
					// Gray is replicated into all three channels.
					numbers[2] = numbers[1];
					numbers[3] = numbers[1];
					color = ColorValue3.Create(numbers);
					break;
				}
			case ColorSpaceKind.ICCBased:
				color = _IccColor(text, ColorValue3.ColorSpaceKind.NChannel);
				color.SetLabel(color.ToCacheKey());
				break;
			default:
				throw new InvalidOperationException(ManifestStrings.ResolveString(-42427775) + pqd.Space.ToString());
		}
		return color;
	}

	// Supports up to the maximum number of channels in NChannel color space
	private ColorValue3 _IccColor(ImageColor text, ColorValue3.ColorSpaceKind kind)
	{
		int i;
		string icc;

		using (StreamContainer prof = text.GetColorSpaceMap().OpenProfile())
		{
			// A color without a profile throws. The profile is added to the page as a color
			// context and referenced by file name.
			if (prof == null) throw new InvalidOperationException(ManifestStrings.ResolveString(-42427663) + text.GetColorSpaceMap().GetKind().ToString());
			m_resources.AddColorContextStream(m_fixedPageWriter, prof.FileName, prof.Stream);
			icc = prof.FileName;
		}

		double[] c = text.GetComponents();
		// At least three channels, padded with zeros. For example, one component 0.4 gives [alpha,
		// 0.4, 0, 0].
		int numC = c.Length > 3 ? c.Length : 3;

		double[] numbers = new double[numC + 1];
		numbers[0] = text.GetColorValues().ComponentX; // alpha first
		for (i = 1; i <= numC; i++)
		{
			if (i - 1 < c.Length) numbers[i] = c[i - 1];
			else numbers[i] = 0d;
		}
		return ColorValue3.Create(numbers, icc, kind);
	}

	private void _ReleasePage(PageRef page)
	{
		if (page != null)
		{
			// The handle is cleared before Dispose so disposing the wrapper does not touch it.
			page.Handle = default(NativeThingHandle);
			page.Dispose();
		}
	}

	private NativeHandle8 _GetColorPipe()
	{
		// A cached pipe is reused. Otherwise one is created lazily from the current page, and a
		// failed map creation returns the default handle.
		if (!m_pipe.IsSatisfied())
			return m_pipe;

		if (m_pipeMap.IsSatisfied() && m_page != null)
		{
			m_pipeMap = ColorPipeMapHandle.Create();
			if (m_pipeMap.IsSatisfied()) return default(NativeHandle8);
			string txt_id = RecolorOperation.BuildProfileKey(null, null, null, null, 1, 0);
			m_pipe = m_page.ResolveObject(m_pipeMap, txt_id, ColorOptions.CmykName, ColorOptions.GrayName);
		}
		return m_pipe;
	}

	#endregion

	public Package GetPackage()
	{
		return m_package;
	}

	public Uri GetPackageUri()
	{
		return m_packageUri;
	}

	public XpsDocument GetXpsDocument()
	{
		return m_packageDocument;
	}

	public XpsResourceCache GetPartWriter()
	{
		return m_resources;
	}

	public IXpsFixedDocumentSequenceWriter GetSequenceWriter()
	{
		return m_fixedDocumentSequenceWriter;
	}

	public IXpsFixedDocumentWriter GetDocumentWriter()
	{
		return m_fixedDocumentWriter;
	}

	public IXpsFixedPageWriter GetPageWriter()
	{
		return m_fixedPageWriter;
	}

	public NodeStack GetCurrentContext()
	{
		// While a layer is open its element tree is the context, so clips and colors apply inside
		// the layer.
		if (m_storyStack.Count > 0) return m_storyStack.Peek().GetElementTree();
		return m_rootStack;
	}

	public NodeStack GetRootCanvas()
	{
		return m_rootStack;
	}

	public XpsResourceWriter GetImageStore()
	{
		return m_documentWriter;
	}

	public bool GetIsRotated()
	{
		return m_forceLandscape;
	}

	public Rect GetPageBounds()
	{
		return m_mediaRect;
	}

	public Rect GetContentBounds()
	{
		return m_cropRect;
	}

	public Rect GetClipBounds()
	{
		return m_trimRect;
	}

	public XRect2 GetMediaBox()
	{
		// Returns the crop, trim or art box chosen by _ReadLayout.
		return m_cropObject;
	}
}
