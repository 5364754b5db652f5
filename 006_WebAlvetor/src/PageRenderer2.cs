/*
 * Draws paths and text onto the pages and form objects of a Document2. It also answers the
 * page-geometry, anti-aliasing and resource-naming queries of IGraphicsState. Create and
 * CreateForSize capture the page rectangle and resolution, and turn the document's anti-aliasing
 * options into the cap, join and dash styles. Font, graphic-state, image and gradient lookups are
 * cached in the shared ObjectIndexMap, so each resource becomes one object and gets one name per
 * content object (contentId). Text goes through DrawText with a TextRenderSession whose native
 * callbacks write operators to a DrawingRecorder and collect used characters, which FlushGlyphs
 * later pushes to the native font. DrawPath parses the current page's content stream back into
 * geometry, following the transform stack, and replays it into an IStateStack.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

internal sealed partial class PageRenderer2 : IGraphicsState, IDisposable
{
	internal readonly Document2 document;
	/// <summary>
	/// Supplied by the caller and never replaced. It holds the font-size, graphic-state, encoding
	/// and image caches that the Get* methods fill lazily.
	/// </summary>
	private readonly ObjectIndexMap indexMap;

	/// <summary>
	/// Object id of the page or form being drawn into, and the key for per-object resource names in
	/// index entries. OpenCurrentObject creates a new object when this is zero.
	/// </summary>
	private int contentId;
	/// <summary>
	/// Object id that SetObjectEntry and WriteStream write to. CloseCurrentObject zeroes it after a
	/// page, so the next OpenCurrentObject obtains a fresh stream through FrameRect.
	/// </summary>
	private int streamId;

	private double resolutionX;
	private double resolutionY;
	private double pageTop;
	private double pageLeft;
	private double pageBottom;

	/// <summary>
	/// Copy of the page rectangle with its origin at the bottom-left corner (X = Left, Y = Bottom).
	/// GetCurrentTransform returns it.
	/// </summary>
	private RectangleD bounds;
	/// <summary>
	/// These three keep their default enum values unless Create finds the matching anti-aliasing
	/// option switched off.
	/// </summary>
	private InterpolationKind capStyle;
	private LineJoinStyle joinStyle;
	private DashStyle dashStyle;

	/// <summary>
	/// Created on first use by GetGlyphEncoder and released by Dispose. A renderer that never
	/// encodes text has nothing to release.
	/// </summary>
	private PdfNameCache nameCache;

	/// <summary>
	/// When set, TryClose flushes it and HasPendingOperations inspects its recorder depth. When
	/// null, both report nothing to do.
	/// </summary>
	internal GraphicsCanvas widget;
	internal bool isOpen;

	private ColorValue backgroundColor = ColorValue.CreateFull();

	private PageRenderer2()
	{ }

	/// <summary>
	/// The last argument starts streamId. Create passes 0, so the first OpenCurrentObject on a page
	/// asks the document for a new stream.
	/// </summary>
	private PageRenderer2(Document2 tag, ObjectIndexMap cs, int rptToUse, int rptMaskMasterToUse)
	{
		document = tag;
		indexMap = cs;
		this.contentId = rptToUse;
		this.streamId = rptMaskMasterToUse;
	}

	public static PageRenderer2 Create(Document2 tag, ObjectIndexMap cs, int rptToUse, double _intrinsicResX, double _intrinsicResY)
	{
		PageRenderer2 drawingContext = new PageRenderer2(tag, cs, rptToUse, 0);

		// The getters read the fields set here, so bounds and resolution must be filled before the
		// renderer is handed out.
		drawingContext.ApplyBounds(_intrinsicResX, _intrinsicResY);

		// Set default settings
		if (!drawingContext.document.PdfOptionsProperty.ImageAntiAliasing)
			drawingContext.capStyle = InterpolationKind.Raw;
		// The Set*Style methods write the document options and leave these fields alone. The
		// getters therefore keep returning what was derived here at creation.
		if (!drawingContext.document.PdfOptionsProperty.PolygonAntiAliasing)
			drawingContext.joinStyle = LineJoinStyle.HonorAndPreserve;
		if (!drawingContext.document.PdfOptionsProperty.TextAntiAliasing)
			drawingContext.dashStyle = DashStyle.DefaultColorSpace;

		return drawingContext;
	}

	/// <summary>
	/// Builds a standalone one-page document sized for an image of the given pixel size, with 96 as
	/// the default resolution. Pixels become points by multiplying by 72 / resolution: 960 x 480
	/// pixels at 96 give a 720 x 360 point page.
	/// </summary>
	public static PageRenderer2 CreateForSize(double imageWidth, double imageHeight, double? intrinsicResX = null, double? intrinsicResY = null)
	{
		// Create an isolated context
		Document2 pgdTag = new Document2();

		// Setup for image coordinates
		double rx = intrinsicResX ?? 96.0;
		double ry = intrinsicResY ?? 96.0;
		pgdTag.PageSize.SetEdges(0, 0, imageWidth * (72 / rx), imageHeight * (72 / ry));

		// The new page becomes current, so Create receives its id as contentId and draws straight
		// into it.
		pgdTag.CurrentPage = pgdTag.AddPage();
		return Create(pgdTag, new ObjectIndexMap(pgdTag), pgdTag.CurrentPage, rx, ry);
	}

	/// <summary>
	/// Snapshots the document's current page rectangle and the resolution. Calling it again after
	/// PageSize changes refreshes every page-geometry getter.
	/// </summary>
	public void ApplyBounds(double intrinsicResX, double intrinsicResY)
	{
		XRect2 pageRect = document.PageSize;
		this.resolutionX = intrinsicResX;
		this.resolutionY = intrinsicResY;
		this.pageTop = pageRect.Top;
		this.pageLeft = pageRect.Left;
		this.pageBottom = pageRect.Bottom;
		this.bounds.X = pageRect.Left;
		this.bounds.Y = pageRect.Bottom;
		this.bounds.Width = pageRect.Width;
		this.bounds.Height = pageRect.Height;
	}

	/// <summary>
	/// Returns false without doing anything when no widget is attached. Otherwise it flushes the
	/// widget with FlushKind.Close before returning true.
	/// </summary>
	public bool TryClose()
	{
		if (this.widget == null)
			return false;

		this.widget.FlushFrames(FlushKind.Close, null);

		return true;
	}

	/// <summary>
	/// True only while a widget exists and its recorder reports a depth above zero.
	/// </summary>
	public bool HasPendingOperations()
	{
		return this.widget != null
			&& this.widget.GetRecorder().GetDepth() > 0;
	}

	public PageRef GetCurrentPageObject()
	{
		// The cast yields null when the current page object is not a PageRef, and callers of this
		// method receive that null.
		return this.document.IndirectObjectStore[this.document.CurrentPage] as PageRef;
	}

	public LayoutTemplate GetTextMatrix() { return default(LayoutTemplate); }

	public PageSelector GetColorSpace() { return PageSelector.User; }

	public double GetResolutionX() { return this.resolutionX; }

	/// <summary>
	/// Returns the vertical resolution; GetPageMatrix uses it for the Y pixel-to-point scale.
	/// </summary>
	public double GetTopMargin() { return this.resolutionY; }

	public double GetRightMargin() { return this.bounds.Width; }

	public double GetBottomMargin() { return this.bounds.Height; }

	public double GetHorizontalScale() { return this.pageTop; }

	public double GetLeftMargin() { return this.pageLeft; }

	public double GetLineSpacing() { return this.pageBottom; }

	public RectangleD GetCurrentTransform() { return this.bounds; }

	public ColorValue GetBackgroundColor()
	{
		return this.backgroundColor;
	}

	public void SetBackgroundColor(ColorValue value)
	{
		this.backgroundColor = value;
	}

	public InterpolationKind GetCapStyle()
	{
		return this.capStyle;
	}

	public LineJoinStyle GetJoinStyle()
	{
		return this.joinStyle;
	}

	public DashStyle GetDashStyle()
	{
		return this.dashStyle;
	}

	public PdfNameCache GetGlyphEncoder()
	{
		// Created lazily so that Dispose only has scratch state to release when text encoding
		// actually ran.
		return this.nameCache ??= new PdfNameCache();
	}

	public void Dispose()
	{
		// Releases the scratch text-style state held in the cache, if the cache was ever created.
		if (this.nameCache != null)
			this.nameCache.Scratch.Release();
	}

	public int GetColorIndex(PageSelector a)
	{
		// Only the PageSelector value 0 is handled. Any other selector reports 0 here, while the
		// two setters below throw for it.
		if (a != 0)
			return 0;
		return this.document.PageCount;
	}

	public void SetColorIndex(PageSelector a, int b)
	{
		if (a != 0)
			throw new ArgumentException(ManifestStrings.ResolveString(-42185812));

		// The index is zero-based and PageNumber is one-based: b = 0 selects page 1.
		this.document.PageNumber = b + 1;
	}

	public void SetColorValue(PageSelector a, int b)
	{
		if (a != 0)
			throw new ArgumentException(ManifestStrings.ResolveString(-42185812));

		// Inserts a page at one-based position b + 1 and makes it the current page, so b = 2 adds
		// the page at position 3.
		this.document.CurrentPage = this.document.AddPage(b + 1);
	}

	public void SetCapStyle(InterpolationKind a)
	{
		this.document.PdfOptionsProperty.ImageAntiAliasing = a != InterpolationKind.Raw;
	}

	public void SetJoinStyle(LineJoinStyle a)
	{
		// Either of the two Honor values switches polygon anti-aliasing off; every other join
		// style switches it on.
		this.document.PdfOptionsProperty.PolygonAntiAliasing = a != LineJoinStyle.HonorAndPreserve && a != LineJoinStyle.Honor;
	}

	public void SetDashStyle(DashStyle a)
	{
		// DefaultColorSpace or DefaultSourceSpace switch text anti-aliasing off; any other value
		// switches it on.
		this.document.PdfOptionsProperty.TextAntiAliasing = a != DashStyle.DefaultColorSpace && a != DashStyle.DefaultSourceSpace;
	}

	public int GetGlyphWidth(FontSizeKey a)
	{
		// A miss, or a dictionary not yet created, resolves the id through DrawingRecorder once
		// and caches it. Keys compare by exact double value, so 12 and 12.0001 get separate
		// entries.
		if (this.indexMap.PrimarySizes == null
			|| !this.indexMap.PrimarySizes.TryGetValue(a, out int fontId))
		{
			fontId = DrawingRecorder.ResolveFontId(this, a);
			this.indexMap.PrimarySizes ??= new SortedDictionary<FontSizeKey, int>();
			this.indexMap.PrimarySizes.Add(a, fontId);
		}

		return fontId;
	}

	public int GetGlyphHeight(FontSizeKey a)
	{
		// Same lazy cache as GetGlyphWidth, kept in SecondarySizes and filled through
		// ResolveGraphicStateId.
		if (this.indexMap.SecondarySizes == null
			|| !this.indexMap.SecondarySizes.TryGetValue(a, out int stateId))
		{
			stateId = DrawingRecorder.ResolveGraphicStateId(this, a);
			this.indexMap.SecondarySizes ??= new SortedDictionary<FontSizeKey, int>();
			this.indexMap.SecondarySizes.Add(a, stateId);
		}

		return stateId;
	}

	public int FlushGlyphs(GlyphKey a)
	{
		// A ResourceId of zero means the font has not been registered with the native document
		// yet. Resolve fills it on first flush.
		if (a.Info.ResourceId == 0)
			a.Info.Resolve(this.document.nativeDocument, a.FontKey);

		int currentTextFile = a.Info.ResourceId;

		// Characters are pushed only for fonts flagged Native and Embed that have collected
		// characters. Clearing the set afterwards means later flushes send only newly used
		// characters.
		if (currentTextFile != 0
			&& a.Info.NeedsUnicodeMap()
			&& !CollectionHelpers.IsNullOrEmpty(a.Info.UsedChars))
		{
			int n = a.Info.UsedChars.Count;

			// Writing string in chunks instead of repeatedly writing single char saves a *lot* of time
			if ( n < 2048 ) {
				char[] cc = new char[n + 1];
				a.Info.UsedChars.CopyTo(cc);
				cc[n] = '\0';
				this.document.nativeDocument.SetCharValues(currentTextFile, ManifestStrings.ResolveString(-42185853), cc, n);
			}
			else
			{
				// Large sets go in blocks of up to 2048 characters, flushed whenever the builder
				// is full. 5000 characters go out as 2048, 2048 and 904, and the final call is
				// never empty because the set holds at least 2048.
				System.Text.StringBuilder sb = new System.Text.StringBuilder(2048);
				foreach (var c in a.Info.UsedChars)
				{
					if (sb.Length >= sb.Capacity)
					{
						this.document.nativeDocument.SetBuilderValue(currentTextFile, ManifestStrings.ResolveString(-42185853), sb);
						sb.Clear();
					}
					sb.Append(c);
				}
				this.document.nativeDocument.SetBuilderValue(currentTextFile, ManifestStrings.ResolveString(-42185853), sb);
			}
			a.Info.UsedChars.Clear();
		}

		// Keeps the document reachable until after the native calls above, so it cannot be
		// finalized while native code is still using it.
		GC.KeepAlive(this.document);
		return currentTextFile;
	}

	public FontEncodingInfo GetEncodingInfo(FontHandle fontObj)
	{
		// One FontEncodingInfo per font handle, shared across calls so used-character sets
		// accumulate. Without the option string the encoding stays Latin.
		if (!this.indexMap.FontEncodings.TryGetValue(fontObj, out FontEncodingInfo o))
		{
			TextEncoding encoding = TextEncoding.Latin;

			string enc = fontObj.GetStringOption(LookupKeys2.LookupKey027, 0);
			if (enc != null)
			{
				foreach (TextEncoding item in ImageGlueHelpers.EnumerateLanguages(enc))
				{
					// Any nonzero language in the option string switches the whole font to
					// Unicode; the first one found ends the scan.
					if (item != 0)
					{
						encoding = TextEncoding.Unicode;
						break;
					}
				}
			}

			o = new FontEncodingInfo(encoding);

			// Embeddable fonts are marked native and embedded, and that pair of flags is what
			// NeedsUnicodeMap tests for.
			if (fontObj.IsEmbeddable())
				o.Flags |= RenderFlags.Native | RenderFlags.Embed;

			this.indexMap.FontEncodings.Add(fontObj, o);
		}

		return o;
	}

	/// <summary>
	/// The image object is created once per lookup key, and its resource name once per content
	/// object. When AddImageObject returns 0, null is returned and nothing is cached, so the next
	/// call tries again.
	/// </summary>
	public string GetFontResourceName(LookupKey image, Func<ManagedImage> createImage)
	{
		ObjectIndexMap.IndexEntry entry = this.indexMap.FindEntry(image);
		if (entry == null)
		{
			int objectId = this.document.AddImageObject(createImage(), true, true, true);

			if (objectId == 0)
				return null;

			// Give the new image a 1x1 initial area in user space
			FormXObject form = this.document.IndirectObjectStore[objectId] as FormXObject;
			if (form != null)
				form.Matrix = new AffineTransform(form.BoundingBox, XRect2.FromEdges(0, 0, 1, 1));

			entry = this.indexMap.GetOrAddEntry(image, objectId);
		}

		string pulldownName = null;
		// The name is registered in the resources of the object at contentId, against the object
		// found at the entry's UseCount. Caching by contentId lets the same image get separate
		// names on different pages or forms.
		entry.PrimaryStrings.TryGetValue(this.contentId, out pulldownName);
		if (pulldownName == null)
		{
			pulldownName = this.document.IndirectObjectStore.Catalog.FindOrCreateKey(this.document.IndirectObjectStore[this.contentId], this.document.IndirectObjectStore[entry.UseCount], ManifestStrings.ResolveString(-42185838),
				ManifestStrings.ResolveString(-42064151), ManifestStrings.ResolveString(-42070719));
			entry.PrimaryStrings[this.contentId] = pulldownName;
		}

		return pulldownName;
	}

	/// <summary>
	/// Same caching as GetFontResourceName, but the object comes from ReadObjectAt, and names live
	/// in SecondaryStrings under the same resource category as the overload below.
	/// </summary>
	public string GetXObjectName(LookupKey image, Func<ManagedImage> createImageMask)
	{
		ObjectIndexMap.IndexEntry entry = this.indexMap.FindEntry(image);
		if (entry == null)
		{
			int objectId = this.document.ReadObjectAt(createImageMask());
			if (objectId == 0)
				return null;

			entry = this.indexMap.GetOrAddEntry(image, objectId);
		}

		string xobjectName = null;
		entry.SecondaryStrings.TryGetValue(this.contentId, out xobjectName);
		if (xobjectName == null)
		{
			xobjectName = this.document.IndirectObjectStore.Catalog.FindOrCreateKey(this.document.IndirectObjectStore[this.contentId], this.document.IndirectObjectStore[entry.UseCount], ManifestStrings.ResolveString(-42185838),
				ManifestStrings.ResolveString(-42067327), ManifestStrings.ResolveString(-42071027));
			entry.SecondaryStrings[this.contentId] = xobjectName;
		}

		return xobjectName;
	}

	public string GetXObjectName(ObjectCloner image)
	{
		// Only the three listed types get a name; anything else returns null without touching the
		// cache.
		if (image is not ConnectorState and not StyleKey and not GlyphState)
			return null;

		ObjectIndexMap.IndexEntry entry = this.indexMap.FindEntry(image);
		if (entry == null)
		{
			int objectId = this.BuildGradientKey(image);
			if (objectId == 0)
				return null;

			entry = this.indexMap.GetOrAddEntry(image, objectId);
		}

		string xobjectName = null;
		entry.SecondaryStrings.TryGetValue(this.contentId, out xobjectName);
		if (xobjectName == null)
		{
			xobjectName = this.document.IndirectObjectStore.Catalog.FindOrCreateKey(this.document.IndirectObjectStore[this.contentId], this.document.IndirectObjectStore[entry.UseCount], ManifestStrings.ResolveString(-42185838),
				ManifestStrings.ResolveString(-42067327), ManifestStrings.ResolveString(-42071027));
			entry.SecondaryStrings[this.contentId] = xobjectName;
		}

		return xobjectName;
	}

	/// <summary>
	/// Builds an axial two-color shading as three chained objects. The first holds both colors, the
	/// second embeds the first's id with the color model and axis, and the third embeds the
	/// second's id; the third's id is returned.
	/// </summary>
	public int BuildGradientKey(ObjectCloner image)
	{
		if (image is not ConnectorState theImage)
			throw new NotSupportedException();

		// The unit segment from (0,0) to (1,0), with zero height, is mapped through the image
		// transform to give the gradient axis in user space.
		RectangleD area = new RectangleD( 0, 0, 1, 0);
		area = theImage.Transform.Multiply(area);

		// Exactly two anchors are required, and both must share a color model, because one color
		// model is written for the whole shading.
		if (theImage.Anchors.Length != 2)
			throw new ArgumentException(ManifestStrings.ResolveString(-42185757));

		ColorValue first = theImage.Anchors[0];
		ColorValue second = theImage.Anchors[1];
		if (first.GetModel() != second.GetModel())
			throw new ArgumentException(ManifestStrings.ResolveString(-42185762));

		int parent1Object = this.document.AddObject($"{ManifestStrings.ResolveString(-42186739)}{Formatter.Format(first)}{ManifestStrings.ResolveString(-42186637)}{Formatter.Format(second)}{ManifestStrings.ResolveString(-42186675)}");
		int maskShobj = this.document.AddObject($"{ManifestStrings.ResolveString(-42186661)}{Formatter.Format(first.GetModel())}{ManifestStrings.ResolveString(-42186563)}{Formatter.FormatBounds(area)}{ManifestStrings.ResolveString(-42186622)}{parent1Object}{ManifestStrings.ResolveString(-42186607)}");
		int stencilRpt = this.document.AddObject($"{ManifestStrings.ResolveString(-42186525)}{maskShobj}{ManifestStrings.ResolveString(-42186544)}");

		return stencilRpt;
	}

	/// <summary>
	/// Flushes any widget, then finishes the object being drawn. A page keeps its contentId but
	/// loses its stream id, so reopening starts a new stream; a form is decoded and contentId reset
	/// to zero.
	/// </summary>
	public void CloseCurrentObject()
	{
		this.TryClose();
		this.isOpen = false;

		if (this.contentId != 0)
		{
			if (this.document.IndirectObjectStore[this.contentId] is PageRef)
			{
				this.document.SetInfo(this.contentId, ManifestStrings.ResolveString(-42186451), ManifestStrings.ResolveString(-42027907));
				this.streamId = 0;
			}
			else
			{
				(this.document.IndirectObjectStore[this.contentId] as FormXObject).Decode();
				this.contentId = 0;
			}
			this.indexMap.RemoveKey(this.contentId);
		}
	}

	public void OpenCurrentObject()
	{
		// A zero contentId creates a fresh object that serves as both content and stream target. A
		// page whose stream was closed becomes current again and gets a new stream through
		// FrameRect.
		this.isOpen = true;

		if (this.contentId == 0)
		{
			this.contentId = this.document.AddObject(ManifestStrings.ResolveString(-42186435));
			this.streamId = this.contentId;
			return;
		}

		if (this.streamId == 0)
		{
			this.document.CurrentPage = this.contentId;
			this.streamId = this.document.FrameRect();
			this.document.SetInfo(this.streamId, ManifestStrings.ResolveString(-42186374), string.Empty);
		}
	}

	public byte[] GetEncodedBytes(string q, int hpt, byte bLen2)
	{
		// Encodes through the shared name cache, tied to the current content object.
		return this.GetGlyphEncoder().WriteBytes(this.document, this.contentId, q, hpt, bLen2);
	}

	public int DrawText<FontT>(string q, in FontT _font, double scaledHeight, double scaledWidthOfSpace,
		double x0, double y0, double cht,
		double characterSpacing, in RenderState imageAngleIn, TextRenderSession provider)
		where FontT : IStyledRun<FontT, HandleHolder>
	{
		FontEncodingInfo o = provider.GetInfo();
		HandleHolder fc = _font.Core;

		// The scratch state is reused from call to call, so every flag and value the native call
		// depends on is set again on each call.
		TextStyleHandle style = this.GetGlyphEncoder().Scratch.GetOrCreateState();
		style.SetDouble1(scaledWidthOfSpace);

		TextStyle fs = _font.GetStyleMask();
		style.SetFlag5((fs & TextStyle.Bold) != 0);
		style.SetFlag4((fs & TextStyle.Italic) != 0);
		style.SetFlag1(_font.IsSelected());
		style.SetFlag2(_font.IsLocked());

		// The gap between the height and the space width shifts the baseline: height 12 and space
		// width 10 move y0 up by 2 and are also stored in the style. A gap near the minimum leaves
		// both untouched.
		double cj = scaledHeight - scaledWidthOfSpace;
		if (!MathUtil.IsNearMinimum(cj))
		{
			style.SetDouble5(cj);
			y0 += cj;
		}

		bool clip = false;
		style.SetDouble10(imageAngleIn.Width);
		style.SetDouble11(imageAngleIn.Height);
		// A nonzero Dpi or Quality makes the recorder emit a first operator before the native call
		// and a matching second operator after it, bracketing the text.
		if (!MathUtil.IsNearMinimum(imageAngleIn.Dpi) || !MathUtil.IsNearMinimum(imageAngleIn.Quality))
		{
			style.SetDouble3(imageAngleIn.Dpi);
			style.SetDouble4(imageAngleIn.Quality);

			provider.Writer.EmitFirstOperator();
			clip = true;
		}

		_ = o.Encoding;

		// The provider's callbacks receive the generated operators and the used characters during
		// this call, and the native result is returned unchanged.
		int result = this.document.nativeDocument.FormatString(q, fc.Handle, o.Encoding.ToString(),
			(o.Flags & RenderFlags.Native) == RenderFlags.Native,
			(o.Flags & RenderFlags.Embed) == RenderFlags.Embed,
			false,
			false, style, 0, provider.CurrentIndex, x0, y0, cht, characterSpacing, provider.OperationCallback, IntPtr.Zero, provider.CharacterCallback, IntPtr.Zero);

		GC.KeepAlive(this.document);

		if (clip)
			provider.Writer.EmitSecondOperator();

		return result;
	}

	/// <summary>
	/// Returns the width and height of the string in scaled units; an empty string measures (0, 0).
	/// </summary>
	public Point2D3 MeasureText<FontT>(string q, in FontT _font, double scaledHeight, double scaledWidthOfSpace,
		in RenderState imageAngleIn)
		where FontT : IStyledRun<FontT, HandleHolder>
	{
		Point2D3 f = new Point2D3(0, 0);

		// Ignore empty strings
		if (q.Length > 0)
		{
			int textWidth = 0;
			HandleHolder fc = _font.Core;
			textWidth = fc.Handle.GetTextWidth(q);

			TextStyle fs = _font.GetStyleMask();

			double boldExtra = 0.0;
			double slantExtra = 0.0;

			// Bold widens the text by 3% of the height. Synthetic slant adds 15% scaled by ascender
			// / emHeight, and an emHeight of zero makes that term divide by zero.
			if ((fs & TextStyle.Bold) != 0)
				boldExtra = 0.03;
			if (_font.IsVisible())
				slantExtra = 0.15;

			int ascender = fc.Handle.Ascender();
			int descender = fc.Handle.Descender();
			int emHeight = fc.Handle.EmHeight();

			fc.Handle.LineSpacing();

			// Width scales the advance, given in thousandths, by scaledHeight, and height scales
			// ascender minus descender per em by scaledWidthOfSpace. Advance 5000 with bold at
			// height 10 gives 10 × (5 + 0.03) = 50.3. Ascender 800, descender −200, em 1000 at 10
			// gives a height of 10.
			f = new Point2D3(scaledHeight * ((((double)textWidth) / 1000) + boldExtra + (slantExtra * ascender / emHeight)),
				scaledWidthOfSpace * (ascender - descender) / emHeight);
		}

		return f;
	}

	/// <summary>
	/// Writes the key and value to the stream object, not to contentId, so it has no effect on a
	/// page until OpenCurrentObject has created its stream.
	/// </summary>
	public void SetObjectEntry(string a, string b)
	{
		this.document.SetInfo(this.streamId, a, b);
	}

	public void WriteStream(string q, int hpt, IList<ArraySlice<byte>> bLen)
	{
		this.GetGlyphEncoder().WriteElements(this.document, this.streamId, q, hpt, bLen);
	}

	/// <summary>
	/// Builds the matrix that maps the page's points back to image pixels. It flips Y, shifts by
	/// the media box top so the origin moves to the top edge, and scales by resolution / 72.
	/// </summary>
	internal AffineMatrix2 GetPageMatrix()
	{
		PageRef page = this.document.IndirectObjectStore[this.document.CurrentPage] as PageRef;
		AffineMatrix2 matrix = AffineMatrix2.Identity;

		matrix.ScaleAll(1.0, -1.0);                // Flip for Cartesian
		matrix.Translate(0.0, page.MediaBox.Top);  // flip again for topdown points
		matrix.ScaleAll(((this.GetResolutionX() / 72.0)),
			((this.GetTopMargin() / 72.0)));  // Image pixels => points

		return matrix;
	}

	public void DrawPath<ContextT, PathT>(ref ContextT gc, ref PathT path)
		where PathT: IStateStack<ContextT>
	{
		// Any pending widget output is flushed first, so the content bytes read below include
		// everything drawn so far.
		this.TryClose();

		PageRef page = this.document.IndirectObjectStore[this.document.CurrentPage] as PageRef;
		page.CountObjects(true);
		page.Flatten();

		ArrayAtom contentAtoms = ArrayAtom.FromBytes(page.GetContentBytes());
		DrawPath(ref gc, ref path, this.GetPageMatrix(), contentAtoms);
	}

	/// <summary>
	/// Works in two passes. The first collects verbs and already-transformed points from the
	/// operator tokens; the second replays them into the path. Operators that are not handled are
	/// gathered in the comments set and otherwise ignored.
	/// </summary>
	public static void DrawPath<ContextT, PathT>(ref ContextT gc, ref PathT path, AffineMatrix2 xform, ArrayAtom pgsConstraints)
		where PathT : IStateStack<ContextT>
	{
		var comments = new HashSet<string>();
		IList<Tuple<string, int>> tokens = OperatorAtom.GetTokens(pgsConstraints);
		Point2D ptLastPoint;
		// The last transformed point, which the "v" case reuses as its first control point. It
		// stays at the origin if "v" comes before any point.
		Point2D ptCurrent = default;

		Stack<AffineMatrix2> xfStack = new Stack<AffineMatrix2>();
		// The bottom of the stack is the caller's transform. "Q" never pops it, so extra restores
		// leave the base transform in place.
		xfStack.Push(xform);

		List<GeometryPath.PathVerb> pathVerbs = new List<GeometryPath.PathVerb>();
		List<Point2D> pathPoints = new List<Point2D>();

		foreach (var line in tokens)
		{
			Atom[] values;

			string type = ((OperatorAtom)pgsConstraints[line.Item2]).Text;
			values = OperatorAtom.FindOperands(pgsConstraints, line.Item2);

			if (type != null)
			{

				switch (type)
				{
					case "m":       // Move to (PDF operator 'm')
						{
							pathVerbs.Add(GeometryPath.PathVerb.MoveTo);

							// Each point is transformed when it is parsed, so a later transform
							// change leaves points already collected unchanged.
							ptLastPoint = new Point2D(Atom.GetRealValue(values[0]), Atom.GetRealValue(values[1]));
							xfStack.Peek().TransformPointF(ptLastPoint, out ptCurrent);
							pathPoints.Add(ptCurrent);
							break;
						}

					case "l":       // Line to (PDF operator 'l')
						{
							pathVerbs.Add(GeometryPath.PathVerb.LineTo);

							ptLastPoint = new Point2D(Atom.GetRealValue(values[0]), Atom.GetRealValue(values[1]));
							xfStack.Peek().TransformPointF(ptLastPoint, out ptCurrent);
							pathPoints.Add(ptCurrent);
							break;
						}

					case var _ when type == ManifestStrings.ResolveString(-42046341):				// Rectangle
						{
							// A rectangle becomes four verbs and four points, with the close flag
							// on the last LineTo. x 0, y 0, width 10, height 5 give (0,0), (10,0),
							// (10,5) and (0,5).
							double x = Atom.GetRealValue(values[0]), y = Atom.GetRealValue(values[1]), width = Atom.GetRealValue(values[2]), height = Atom.GetRealValue(values[3]);

							pathVerbs.Add(GeometryPath.PathVerb.MoveTo);
							ptLastPoint = new Point2D(x, y);
							xfStack.Peek().TransformPointF(ptLastPoint, out ptCurrent);
							pathPoints.Add(ptCurrent);

							pathVerbs.Add(GeometryPath.PathVerb.LineTo);
							ptLastPoint = new Point2D(x + width, y);
							xfStack.Peek().TransformPointF(ptLastPoint, out ptCurrent);
							pathPoints.Add(ptCurrent);

							pathVerbs.Add(GeometryPath.PathVerb.LineTo);
							ptLastPoint = new Point2D(x + width, y + height);
							xfStack.Peek().TransformPointF(ptLastPoint, out ptCurrent);
							pathPoints.Add(ptCurrent);

							pathVerbs.Add(GeometryPath.PathVerb.LineTo | GeometryPath.PathVerb.ClosePath);
							ptLastPoint = new Point2D(x, y + height);
							xfStack.Peek().TransformPointF(ptLastPoint, out ptCurrent);
							pathPoints.Add(ptCurrent);
							break;
						}

					case "c":				// Curve (PDF operator 'c')
						{
							// One CurveTo verb with three points; the replay pass reads exactly
							// three points for it.
							pathVerbs.Add(GeometryPath.PathVerb.CurveTo);

							ptLastPoint = new Point2D(Atom.GetRealValue(values[0]), Atom.GetRealValue(values[1]));
							xfStack.Peek().TransformPointF(ptLastPoint, out ptCurrent);
							pathPoints.Add(ptCurrent);

							ptLastPoint = new Point2D(Atom.GetRealValue(values[2]), Atom.GetRealValue(values[3]));
							xfStack.Peek().TransformPointF(ptLastPoint, out ptCurrent);
							pathPoints.Add(ptCurrent);

							ptLastPoint = new Point2D(Atom.GetRealValue(values[4]), Atom.GetRealValue(values[5]));
							xfStack.Peek().TransformPointF(ptLastPoint, out ptCurrent);
							pathPoints.Add(ptCurrent);
							break;
						}

					case "v":		// Curve starting at the current point (PDF operator 'v')
						{
							pathVerbs.Add(GeometryPath.PathVerb.CurveTo);

							// The current point, already transformed, stands in as the first
							// control point.
							pathPoints.Add(ptCurrent);

							ptLastPoint = new Point2D(Atom.GetRealValue(values[0]), Atom.GetRealValue(values[1]));
							xfStack.Peek().TransformPointF(ptLastPoint, out ptCurrent);
							pathPoints.Add(ptCurrent);

							ptLastPoint = new Point2D(Atom.GetRealValue(values[2]), Atom.GetRealValue(values[3]));
							xfStack.Peek().TransformPointF(ptLastPoint, out ptCurrent);
							pathPoints.Add(ptCurrent);
							break;
						}

					case "y":		// Curve ending at the final point (PDF operator 'y')
						{
							pathVerbs.Add(GeometryPath.PathVerb.CurveTo);

							ptLastPoint = new Point2D(Atom.GetRealValue(values[0]), Atom.GetRealValue(values[1]));
							xfStack.Peek().TransformPointF(ptLastPoint, out ptCurrent);
							pathPoints.Add(ptCurrent);

							ptLastPoint = new Point2D(Atom.GetRealValue(values[2]), Atom.GetRealValue(values[3]));
							xfStack.Peek().TransformPointF(ptLastPoint, out ptCurrent);
							pathPoints.Add(ptCurrent);

							// The end point is added a second time as the second control point, so
							// the verb still carries three points.
							pathPoints.Add(ptCurrent);
							break;
						}

					case "b":
					case "h":
					case "s":
					case var _ when type == ManifestStrings.ResolveString(-42061341):				// Close path
						{
							// Closing only flags the last verb and adds no point. A close with no
							// verbs yet is ignored.
							if (pathVerbs.Count > 0)
							{
								var t = pathVerbs;
								int i = pathVerbs.Count - 1;
								t[i] = t[i] | GeometryPath.PathVerb.ClosePath;
							}
							break;
						}

					case "B":
					case "F":
					case "S":
					case "f":
					case "n":
					case var _ when type == ManifestStrings.ResolveString(-42046375):
					case var _ when type == ManifestStrings.ResolveString(-42061320):				// End of path
						{
							// Each path end adds a MoveTo to a dummy origin point. In the replay,
							// a MoveTo followed by another MoveTo or by nothing is skipped, so
							// this dummy never reaches the output: m l S m l S emits two subpaths.
							pathVerbs.Add(GeometryPath.PathVerb.MoveTo);
							pathPoints.Add(new Point2D(0, 0));
							break;
						}

					case var _ when type == ManifestStrings.ResolveString(-42046428):				// Matrix that modifies the current transformation matrix.
						{
							AffineMatrix2 xform2 = new AffineMatrix2(Atom.GetRealValue(values[0]),
												Atom.GetRealValue(values[1]),
												Atom.GetRealValue(values[2]),
												Atom.GetRealValue(values[3]),
												Atom.GetRealValue(values[4]),
												Atom.GetRealValue(values[5]));
							// The top transform is replaced by itself combined with the new
							// matrix, so only points parsed afterwards are affected.
							AffineMatrix2 xform1 = xfStack.Pop();
							xform1.AppendMatrix(ref xform2);
							xfStack.Push(xform1);
							break;
						}

					case "q":       // Save graphic state (PDF operator 'q')
						{
							// Saves the state by duplicating the top transform; a later "Q"
							// discards any changes made after this point.
							xfStack.Push(xfStack.Peek());
							break;
						}

					case "Q":       // Restore graphic state (PDF operator 'Q')
						{
							if (xfStack.Count > 1)
								xfStack.Pop();
							break;
						}

					default:
						comments.Add(type);
						break;
				}
			}
			else
				comments.Add(type);
		}

		// Index into pathPoints, advanced in step with the first pass: one point per MoveTo or
		// LineTo, three per CurveTo.
		int ds = 0;
		for (int index = 0; index < pathVerbs.Count; index++)
		{
			GeometryPath.PathVerb verb = pathVerbs[index];
			bool closesSubPath = (verb & GeometryPath.PathVerb.ClosePath) != 0;
			GeometryPath.PathVerb t = verb & GeometryPath.PathVerb.TypeMask;

			switch (t)
			{
				case GeometryPath.PathVerb.MoveTo:
					{
						// Moves are pushed only when a drawing verb follows, which drops runs of
						// consecutive moves and the trailing dummy move.
						if (((index < pathVerbs.Count - 1) ? pathVerbs[index + 1] & GeometryPath.PathVerb.TypeMask : GeometryPath.PathVerb.MoveTo) != GeometryPath.PathVerb.MoveTo)
							path.Push(ref gc, pathPoints[ds]);
						ds++;
						break;
					}
				case GeometryPath.PathVerb.LineTo:
					{
						// A LineTo carrying the close flag goes through TryPop, which ends the
						// subpath; other lines go through TryPush.
						if (closesSubPath)
							path.TryPop(ref gc, pathPoints[ds++]);
						else
							path.TryPush(ref gc, pathPoints[ds++]);
						break;
					}

				case GeometryPath.PathVerb.CurveTo:
					{
						// The three curve points travel in Origin, XAxis and YAxis in that order,
						// and the close flag picks TryReplace over TryMerge.
						AffineMatrix curve;
						curve.Origin = pathPoints[ds++];
						curve.XAxis = pathPoints[ds++];
						curve.YAxis = pathPoints[ds++];

						if (closesSubPath)
							path.TryReplace(ref gc, ref curve);
						else
							path.TryMerge(ref gc, ref curve);
						break;
					}
			}
		}
	}


	/// <summary>
	/// Capable of being a key in a dictionary or any other key-based data structure efficiently
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	internal partial struct FontSizeKey : IComparable<FontSizeKey>, IEquatable<FontSizeKey>
	{
		/// <summary>
		/// The single double value is the whole key. SortedDictionary orders keys with CompareTo,
		/// and the typed Equals uses double.Equals, so NaN equals NaN here but not under the object
		/// overload's ==.
		/// </summary>
		public double Value;

		public FontSizeKey(double a)
		{
			this.Value = a;
		}

		public override bool Equals(object obj)
		{
			if (obj is FontSizeKey other)
				return this.Value == other.Value;
			return false;
		}

		public override int GetHashCode()
		{
			return this.Value.GetHashCode();
		}

		public int CompareTo(FontSizeKey a)
		{
			return this.Value.CompareTo(a.Value);
		}

		public bool Equals(FontSizeKey a)
		{
			return this.Value.Equals(a.Value);
		}
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	internal struct ScratchHolder
	{
		private TextStyleHandle state;

		/// <summary>
		/// A new handle is created whenever IsSatisfied reports true; otherwise the existing one is
		/// reused.
		/// </summary>
		public TextStyleHandle GetOrCreateState()
		{
			if (this.state.IsSatisfied())
				this.state = TextStyleHandle.Create();
			return this.state;
		}

		public void Release()
		{
			// Commits the handle and resets it to a default value only when IsSatisfied is false,
			// so calling this twice commits once.
			if (!this.state.IsSatisfied())
			{
				this.state.Commit();
				this.state = new TextStyleHandle();
			}
		}
	}

	internal sealed class FontEncodingInfo
	{
		public TextEncoding Encoding;
		public RenderFlags Flags;
		/// <summary>
		/// Zero until Resolve registers the font with the native document. FlushGlyphs checks it
		/// before resolving.
		/// </summary>
		public int ResourceId;
		/// <summary>
		/// Null until the character callback first reports text. Being a SortedSet, it drops
		/// duplicates and keeps characters in ascending order for FlushGlyphs.
		/// </summary>
		public SortedSet<char> UsedChars;

		public FontEncodingInfo(TextEncoding encoding)
		{
			this.Encoding = encoding;
			this.ResourceId = 0;
		}

		public bool NeedsUnicodeMap()
		{
			// True only when both Native and Embed are set; either one alone gives false.
			return (this.Flags & (RenderFlags.Native | RenderFlags.Embed)) == (RenderFlags.Native | RenderFlags.Embed);
		}

		public void Resolve(NativeHandle5 nativeDocument, FontHandle font)
		{
			string actualFontId = Encoding.ToString();

			// Native fonts are embedded, passing the Outline and Embed bits; other fonts are added
			// with only the Outline bit. Either way the returned id becomes ResourceId.
			if ((Flags & RenderFlags.Native) != 0)
			{
				ResourceId = nativeDocument.EmbedFont(font, null, actualFontId,
					(Flags & RenderFlags.Outline) != 0, (Flags & RenderFlags.Embed) != 0, false);
			}
			else
			{
				ResourceId = nativeDocument.AddFont(font, null, actualFontId, (Flags & RenderFlags.Outline) != 0);
			}
		}
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
	internal struct GlyphKey : IEquatable<GlyphKey>
	{
		public FontHandle FontKey;
		public FontEncodingInfo Info;

		public GlyphKey(FontHandle a, FontEncodingInfo b)
		{
			this.FontKey = a;
			this.Info = b;
		}

		public bool Equals(GlyphKey a)
		{
			// Equality looks only at FontKey; the attached encoding info plays no part.
			return this.FontKey.Equals(a.FontKey);
		}
	}

	[Flags]
	internal enum RenderFlags : int
	{
		None = 0,
		Outline = 1,
		/// <summary>
		/// Bit flags that combine: Native | Embed = 6 is the pair NeedsUnicodeMap checks for.
		/// </summary>
		Native = 2,
		Embed = 4,
	}

	/// <summary>
	/// Captures relevant session state information for drawing a string.
	/// </summary>
	internal sealed class TextRenderSession : IDisposable
	{
		public PageRenderer2 Owner;

		public DrawingRecorder Writer;

		/// <summary>
		/// Native callbacks handed to FormatString in DrawText. Holding them in fields keeps the
		/// delegates referenced for as long as the session holds them.
		/// </summary>
		public NativeThingHandle.dje_zPDCBHR9W8J8PXPA_ejd OperationCallback;

		public NativeHandle5.EventCallback CharacterCallback;

		public ViewState Drawing;

		public FontHandle FontRef;

		public FontEncodingInfo CachedInfo;

		public int CurrentIndex;

		public TextRenderSession(PageRenderer2 a, DrawingRecorder b)
		{
			this.Owner = a;
			this.Writer = b;
		}

		public void Dispose()
		{
			this.OperationCallback = null;
			this.CharacterCallback = null;
		}

		public void EnsureCallbacks()
		{
			// Both delegates are created together, and only when OperationCallback is null, so
			// repeated calls keep reusing the same pair.
			if (this.OperationCallback == null)
			{
				this.CharacterCallback = new NativeHandle5.EventCallback(this.HandleCharacters);
				this.OperationCallback = new NativeThingHandle.dje_zPDCBHR9W8J8PXPA_ejd(this.HandleOperation);
			}
		}

		public void Bind(ViewState a, FontHandle b, int c)
		{
			this.Drawing = a;
			// The cached encoding info is dropped only when the font changes. Binding the same
			// font again keeps it, so GetInfo does not look it up again.
			if (this.FontRef != b)
			{
				this.CachedInfo = null;
				this.FontRef = b;
			}
			this.CurrentIndex = c;
		}

		public FontEncodingInfo GetInfo()
		{
			if (this.CachedInfo == null)
				this.CachedInfo = this.Owner.GetEncodingInfo(this.FontRef);
			return this.CachedInfo;
		}

		private int HandleOperation(IntPtr ptr, long offset, int b, IntPtr bag)
		{
			// Code 0 copies the native output bytes to the recorder. Code 1 writes the font
			// selection and returns 1. Other codes return 0 and do nothing.
			switch (b)
			{
				case 0:
					this.Writer.WriteBytesFrom(ptr, offset);
					return 0;

				case 1:
					this.CachedInfo ??= this.Owner.GetEncodingInfo(this.FontRef);

					// The layer index operand is written only when it differs from what the
					// drawing state last recorded. Updating the state afterwards avoids repeating
					// it for later strings at the same index.
					if (this.Drawing.Layers.Index != this.CurrentIndex)
					{
						this.Writer.WriteIntOperand(this.CurrentIndex);
						this.Drawing.Layers.Index = this.CurrentIndex;
					}

					this.Writer.WriteShadingReference(new GlyphKey(this.FontRef, this.CachedInfo));

					return 1;

				default:
					return 0;
			}
		}

		private void HandleCharacters(IntPtr chars, int count, int flags,
			IntPtr context)
		{
			// A zero or negative count means there are no characters to record.
			if (count <= 0)
			{
				return;
			}

			this.CachedInfo ??= this.Owner.GetEncodingInfo(this.FontRef);

			this.CachedInfo.UsedChars ??= new SortedSet<char>();

			for (int i = 0; i < count; i++)
			{
				// Characters are read as 16-bit units, two bytes apart, and added to the shared
				// encoding info so FlushGlyphs can later send them to the font.
				char ch = NativeInterop.ReadCharAt(chars, i * 2);
				this.CachedInfo.UsedChars.Add(ch);
			}
		}
	}
}
