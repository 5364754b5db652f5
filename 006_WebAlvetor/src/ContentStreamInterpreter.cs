/*
 * Runs a content stream for one element through the base interpreter and records facts along the
 * way. It notes whether a Type3 glyph paints, whether an ExtGState brings transparency, which
 * image and form XObjects appear, and, per proof profile, a set of values gathered from native
 * code for shown text. ProcessElement resets the per-element state and holds the parser only while
 * ProcessOperators runs, so handlers that read _parser or GetActionResolver work only inside that
 * call. Several handlers hand the base interpreter null to continue or a resolved message string.
 * The font decoder handle is created on first use and committed on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;

internal sealed class ContentStreamInterpreter : ContentInterpreter
{
	private PageRef _documentContext;
	private FontDecoderHandle _fontSet;
	private ContentStreamParserBase _parser;
	private ColorSpaceBase2 _element;
	/// <summary>
	/// 0 while a Type3 glyph has not yet met a glyph-metrics operator, 1 after a nonzero metrics
	/// operator, and 2 after operator 0 or for any other element.
	/// </summary>
	private int _paintState;
	private double _strokeWidth;
	private FontFlags _renderMode;
	private bool _extGStateEnabled;
	private bool _hasTransparency;
	private bool _trackingOrder;
	private bool _collectingItems;
	private List<int> _indexList;
	private List<PixMap> _collectedItems;
	private FlaggedBase _grayTransform;
	private FlaggedBase _rgbTransform;
	private FlaggedBase _cmykTransform;
	private Dictionary<string, CacheEntry> _patternCache;
	private int _maxSavedStates;
	private ColorSpaceBase2 _inlineImageKind;
	private ColorSpaceBase2 _renderingIntentKind;
	private NameAtom _nameAtom;

	public ContentStreamInterpreter(PageRef a)
	{
		SetProcessFlags((ProcessFlag)183);
		SetRenderFlags((RenderFlag)2072);
		_maxSavedStates = 28;
		_documentContext = a;
	}

	protected override void Dispose(bool a)
	{
		if (a && _nameAtom != null)
		{
			_nameAtom.Release();
			_nameAtom = null;
		}

		// IsSatisfied returning true is treated throughout as having no handle, so a live handle
		// is committed and cleared whether or not disposing is set.
		if (!_fontSet.IsSatisfied())
		{
			_fontSet.Commit();
			_fontSet = default(FontDecoderHandle);
		}
		base.Dispose(a);
	}

	protected override PageRef CreateTokenizer()
	{
		return _documentContext;
	}

	public PageRef GetDocumentContext()
	{
		return _documentContext;
	}
	/// <summary>
	/// Created lazily; if the new handle still reports IsSatisfied, creation is taken as failed and
	/// an IGException is thrown.
	/// </summary>
	public FontDecoderHandle GetFontSet()
	{
		if (_fontSet.IsSatisfied())
		{
			_fontSet = FontDecoderHandle.Create();
			if (_fontSet.IsSatisfied())
			{
				throw IGException.Create(ManifestStrings.ResolveString(-42058334));
			}
		}
		return _fontSet;
	}
	public bool IsPainting()
	{
		return _paintState == 1;
	}
	public double GetStrokeWidth()
	{
		return _strokeWidth;
	}
	public FontFlags GetRenderMode()
	{
		return _renderMode;
	}

	public void SetRenderMode(FontFlags a)
	{
		_renderMode = a;
	}

	public bool IsExtGStateEnabled()
	{
		return _extGStateEnabled;
	}

	public void SetExtGStateEnabled(bool a)
	{
		_extGStateEnabled = a;
	}

	public bool HasTransparency()
	{
		return _hasTransparency;
	}

	public bool IsTrackingOrder()
	{
		return _trackingOrder;
	}

	public void SetTrackingOrder(bool a)
	{
		_trackingOrder = a;
	}
	public bool IsCollectingItems()
	{
		return _collectingItems;
	}

	public void SetCollectingItems(bool a)
	{
		_collectingItems = a;
	}
	public List<int> GetIndexList()
	{
		return _indexList;
	}
	public List<PixMap> GetCollectedItems()
	{
		return _collectedItems;
	}
	public FlaggedBase GetGrayTransform()
	{
		return _grayTransform;
	}

	public void SetGrayTransform(FlaggedBase a)
	{
		_grayTransform = a;
	}
	public FlaggedBase GetRgbTransform()
	{
		return _rgbTransform;
	}

	public void SetRgbTransform(FlaggedBase a)
	{
		_rgbTransform = a;
	}
	public FlaggedBase GetCmykTransform()
	{
		return _cmykTransform;
	}

	public void SetCmykTransform(FlaggedBase a)
	{
		_cmykTransform = a;
	}
	public Dictionary<string, ContentStreamInterpreter.CacheEntry> GetPatternCache()
	{
		return _patternCache;
	}

	public void SetPatternCache(Dictionary<string, ContentStreamInterpreter.CacheEntry> a)
	{
		_patternCache = a;
	}

	private ActionResolver GetActionResolver()
	{
		return (ActionResolver)_parser.GetListener();
	}

	public void ProcessElement(ColorSpaceBase2 a, ContentStreamParserBase b)
	{
		_element = a;

		SetInType3Glyph(a.ValueType == PdfObjectKind.Type3GlyphDescription);

		// Type3 glyph descriptions start undecided (0) until HandleGlyphMetrics sets them; other
		// elements start at 2, so their metrics operators are ignored.
		_paintState = IsInType3Glyph() ? 0 : 2;
		_hasTransparency = false;

		// The lists are cleared rather than replaced, so a list obtained earlier from GetIndexList
		// or GetCollectedItems is emptied too.
		if (_indexList != null)
		{
			_indexList.Clear();
		}
		if (_collectedItems != null)
		{
			_collectedItems.Clear();
		}

		try
		{
			_parser = b;

			ProcessOperators(b);
		}
		finally
		{
			_parser = null;
		}
	}

	protected override bool HandleOperator(ContentStreamParserBase a, ref ContentInterpreter.OperatorToken b)
	{
		String replace = null;

		switch (b.Operator)
		{
			case ContentOperator.SetStrokeGray:
			case ContentOperator.SetFillGray:
				// Gray operators are checked unless the render mode is 0 or 1; the RGB and CMYK
				// operators below are skipped only for mode 0.
				if (_renderMode != 0 && _renderMode != (FontFlags)1)
				{
					GetActionResolver().SetAnnotationAt(((IOptionsProvider)a).GetOptions(), _grayTransform);
				}
				break;
			case ContentOperator.SetStrokeRgb:
			case ContentOperator.SetFillRgb:
				if (_renderMode != 0)
				{
					GetActionResolver().SetAnnotationAt(((IOptionsProvider)a).GetOptions(), _rgbTransform);
				}
				break;
			case ContentOperator.SetStrokeCmyk:
			case ContentOperator.SetFillCmyk:
				if (_renderMode != 0)
				{
					GetActionResolver().SetAnnotationAt(((IOptionsProvider)a).GetOptions(), _cmykTransform);
				}
				break;
			case ContentOperator.SetGState:
				// Once a gs operator has shown transparency, later gs operators are no longer
				// inspected for this element.
				if (_extGStateEnabled && !_hasTransparency)
				{
					replace = HandleGState(a, b.OperatorText);
					RecordValue(a, b.OperatorText, replace);
				}
				break;
		}

		// A message from the gs check becomes a warning, and the operator counts as handled, so
		// the base handler is skipped.
		if (replace != null)
		{
			AddWarning(a, replace, b.Operator, b.OperatorText);
			return true;
		}

		return base.HandleOperator(a, ref b);
	}

	protected override String SaveGraphicsState(bool a, ColorOptions b)
	{
		String r = base.SaveGraphicsState(a, b);
		// Reported once per interpreter: with the limit of 28, the 29th nested save returns the
		// message and the limit becomes int.MaxValue, so deeper saves return the base result;
		// ProcessElement does not reset it.
		if (GetSavedStateCount() > _maxSavedStates)
		{
			_maxSavedStates = int.MaxValue;
			r = ManifestStrings.ResolveString(-42252660);
		}
		return r;
	}

	protected override String HandleRenderingIntent(String a)
	{
		if (_renderingIntentKind == null)
		{
			_renderingIntentKind = FormulaBuilder.Find(PdfObjectKind.RenderingIntent);
		}

		long pdfWriterOffset;
		long length;
		IndirectObject target = _parser.ReadStreamData(out pdfWriterOffset, out length);

		if (_nameAtom == null)
		{
			_nameAtom = new NameAtom();
		}
		_nameAtom.Text = a;

		GetActionResolver().ValidateOperands(_renderingIntentKind, string.Format(ManifestStrings.ResolveString(-42252550), _element.Name, pdfWriterOffset), _renderingIntentKind.Name,
			target, _nameAtom, null, ((IOptionsProvider)_parser).GetOptions());
		return base.HandleRenderingIntent(a);
	}

	protected override String HandleInlineImageDictionary(DictAtom a)
	{
		if (_inlineImageKind == null)
		{
			_inlineImageKind = FormulaBuilder.Find(PdfObjectKind.InlineImage);
		}

		long pdfWriterOffset;
		long length;
		IndirectObject target = _parser.ReadStreamData(out pdfWriterOffset, out length);

		GetActionResolver().ValidateOperands(_inlineImageKind, string.Format(ManifestStrings.ResolveString(-42252550), _element.Name, pdfWriterOffset), _inlineImageKind.Name,
			target,
			a, null, ((IOptionsProvider)_parser).GetOptions());

		// The value under one key is used, falling back to a second key when the first is null or
		// a reference; a result that is not a name gives no message.
		Atom wrapper = GetResources().GetResource(a[ManifestStrings.ResolveString(-42065587)]);
		if (PdfLexerBase.IsNullOrReferenceAtom(wrapper))
		{
			wrapper = GetResources().GetResource(a[ManifestStrings.ResolveString(-42045578)]);
		}

		NameAtom imageFilter = wrapper as NameAtom;
		if (imageFilter == null)
		{
			return null;
		}
		string filter = imageFilter.Text;

		if (filter == ManifestStrings.ResolveString(-42045617) ||
			filter == ManifestStrings.ResolveString(-42045504) ||
			filter == ManifestStrings.ResolveString(-42065539) ||
			filter == ManifestStrings.ResolveString(-42252577) ||
			filter == ManifestStrings.ResolveString(-42067375) ||
			filter == ManifestStrings.ResolveString(-42252587))
		{
			return null;
		}

		// Any other name must be found as a ColorSpace resource; a null or reference result
		// returns the message.
		wrapper = GetResources().GetResource(PdfResourceKind.ColorSpace, filter);
		if (PdfLexerBase.IsNullOrReferenceAtom(wrapper))
		{
			return ManifestStrings.ResolveString(-42252512);
		}

		return null;
	}

	protected override String HandleImageXObject(PixMap a, bool b)
	{
		if (b || !_collectingItems)
		{
			return null;
		}

		// The first item is added without a search; later items are added only if no collected
		// item has the same ObjectId.
		if (_collectedItems == null || _collectedItems.Count <= 0)
		{
			if (_collectedItems == null)
			{
				_collectedItems = new List<PixMap>();
			}
			_collectedItems.Add(a);
			return null;
		}

		if (_collectedItems.FindIndex(item => item.ObjectId == a.ObjectId) < 0)
		{
			_collectedItems.Add(a);
		}

		return null;
	}

	protected override String HandleFormXObject(StreamObject a, ColorOptions b, ContentInterpreter.FormContext c)
	{
		int originalAtomIndex = a.ObjectId;

		OperationQueue queue = GetActionResolver().Resolve(originalAtomIndex, null);
		if (queue == null)
		{
			return null;
		}

		DictAtom keys = (DictAtom)a.Content;
		// When the form's dictionary has a value under this key, the record gets index 0 and no
		// name or parent; otherwise it takes them from the current resources, which are cast to
		// ResolverBase.
		if (!PdfLexerBase.IsNullOrReferenceAtom(GetResources().GetResource(keys[ManifestStrings.ResolveString(-42045604)])))
		{
			GetActionResolver().AddXObjectRecord(queue, 0, null, null, _renderMode);
		}
		else
		{
			ResolverBase resolver = (ResolverBase)GetResources();
			GetActionResolver().AddXObjectRecord(queue, resolver.Index(), resolver.Name(), resolver.Parent(), _renderMode);
		}

		// Without order tracking, now equals the form's own id, so nothing is added; with
		// tracking, the form id is listed once when it differs from the id of the options' source
		// object.
		int now = !_trackingOrder ? originalAtomIndex : ((IOptionsProvider)_parser).GetOptions().Source.ObjectId;

		if (originalAtomIndex != now)
		{
			if (_indexList == null)
			{
				_indexList = new List<int>();
				_indexList.Add(originalAtomIndex);
			}
			else
			{
				if (!_indexList.Contains(originalAtomIndex))
				{
					_indexList.Add(originalAtomIndex);
				}
			}
		}

		return null;
	}

	protected override String HandleShowText(String a)
	{
		// Text is only inspected when there is a pattern cache, non-empty text, a proof profile
		// and a nonzero algorithm; otherwise the base handler runs directly.
		if (_patternCache == null || a.Length <= 0)
		{
			return base.HandleShowText(a);
		}

		ColorOptions state = GetGraphicsState();

		if (state.GetProofProfile() == null || state.GetAlgorithm() == 0)
		{
			return base.HandleShowText(a);
		}

		FontDecoderHandle fontSet = GetFontSet();

		CacheEntry entry;

		AtomReference reference = state.GetProofProfile();
		if (_patternCache.TryGetValue(reference.GetKey(), out entry))
		{
			reference = entry.Reference;
		}
		else
		{
			entry = new CacheEntry(reference);

			// On a cache miss, the dictionary comes from the reference's source content when a
			// source exists, and from its atom otherwise.
			DictAtom dict = (reference.GetSource() != null ? reference.GetSource().Content : reference.GetAtom()) as DictAtom;

			if (dict != null)
			{
				NameAtom wrapper = GetResources().GetResource(dict[ManifestStrings.ResolveString(-42070989)]) as NameAtom;
				// When this key holds the matching name, the search moves to the first dictionary
				// in the array under another key; an empty or missing array ends it.
				if (wrapper != null && wrapper.Text == ManifestStrings.ResolveString(-42022510))
				{
					ArrayAtom listValue = GetResources().GetResource(dict[ManifestStrings.ResolveString(-42031242)]) as ArrayAtom;
					dict = listValue == null || listValue.Count <= 0 ? null : GetResources().GetResource(listValue[0]) as DictAtom;
				}
			}

			if (dict != null)
			{
				dict = GetResources().GetResource(dict[ManifestStrings.ResolveString(-42073340)]) as DictAtom;
			}

			if (dict != null)
			{
				if (!PdfLexerBase.IsNullOrReferenceAtom(GetResources().GetResource(dict[ManifestStrings.ResolveString(-42024701)])) ||
					!PdfLexerBase.IsNullOrReferenceAtom(GetResources().GetResource(dict[ManifestStrings.ResolveString(-42024571)])) ||
					!PdfLexerBase.IsNullOrReferenceAtom(GetResources().GetResource(dict[ManifestStrings.ResolveString(-42024555)])))
				{
					// Values are collected only when one of these three keys has a non-null,
					// non-reference value; otherwise the entry stores the decision to skip.
					entry.Values = new SortedRangeSet<uint>();
				}
			}

			// The entry is stored even with null Values, so later texts with the same key skip the
			// native read.
			_patternCache.Add(reference.GetKey(), entry);
		}

		if (entry.Values == null)
		{
			return base.HandleShowText(a);
		}

		IntPtr zero = IntPtr.Zero;

		try
		{
			// ReadBuffer returns a native buffer and a count of 32-bit values; the finally block
			// frees the buffer however the append ends.
			_documentContext.ReadBuffer(fontSet, reference.GetKeyBytes(), reference.GetSource(), reference.GetAtom(), a, out zero, out var num);
			// Keeps the interpreter reachable until the native read has returned.
			GC.KeepAlive(this);
			if (zero != IntPtr.Zero && num > 0)
			{
				if (entry.Reference == null)
				{
					entry = new CacheEntry(reference);
					_patternCache.Add(reference.GetKey(), entry);
				}
				// CacheEntry is a struct, but Values is a shared reference, so appending through
				// this copy updates the set held in the cache.
				entry.AppendFromNative(zero, num);
			}
		}
		finally
		{
			if (zero != IntPtr.Zero)
			{
				NativeThingHandle.FreeData(zero);
			}
		}

		return base.HandleShowText(a);
	}

	protected override String HandleGlyphMetrics(ContentOperator a, double b, double c, double d, double e, double f, double g)
	{
		// Only the first metrics operator of a Type3 glyph counts: operator 0 marks the glyph as
		// not painting, and any other operator marks it as painting with b as the stroke width.
		if (_paintState != 0)
		{
			return null;
		}

		if (a == 0)
		{
			_paintState = 2;
		}
		else
		{
			_paintState = 1;
			_strokeWidth = b;
		}

		return null;
	}

	private String HandleGState(ContentStreamParserBase a, String b)
	{
		// A missing name operand is recorded as an error and gives no message.
		if (!a.TryReadName(out var c))
		{
			RecordError(a, b);
			return null;
		}

		Atom d = GetResources().GetResource(PdfResourceKind.ExtGState, c, out _);
		DictAtom propertyDict = d as DictAtom;
		// A resource that is neither a dictionary nor null or a reference is ignored; a missing
		// one returns the message.
		if (propertyDict == null)
		{
			if (!PdfLexerBase.IsNullOrReferenceAtom(d))
			{
				return null;
			}
			return ManifestStrings.ResolveString(-42252542);
		}

		d = GetResources().GetResource(propertyDict[ManifestStrings.ResolveString(-42045480)]);
		if (d is DictAtom)
		{
			_hasTransparency = true;
			return null;
		}

		NumberAtom opacity = GetResources().GetResource(propertyDict[ManifestStrings.ResolveString(-42046207)]) as NumberAtom;

		// The second number is checked only when the first is missing or at least 1; for example,
		// 0.5 under either key sets the flag.
		if (opacity != null && opacity.RealValue < 1)
		{
			_hasTransparency = true;
		}
		else
		{
			opacity = GetResources().GetResource(propertyDict[ManifestStrings.ResolveString(-42046200)]) as NumberAtom;
			if (opacity != null && opacity.RealValue < 1)
			{
				_hasTransparency = true;
			}
		}

		if (_hasTransparency)
		{
			return null;
		}

		d = GetResources().GetResource(propertyDict[ManifestStrings.ResolveString(-42045463)]);
		if (d != null)
		{
			NameAtom wrapper = d as NameAtom;
			if (wrapper != null && wrapper.Text != ManifestStrings.ResolveString(-42046178))
			{
				_hasTransparency = true;
			}
			else
			{
				// For an array, only its first name entry decides; entries that are not names are
				// passed over.
				ArrayAtom list = d as ArrayAtom;
				if (list != null)
				{
					for (int i = 0, iSize = list.Count; i < iSize; i++)
					{
						wrapper = GetResources().GetResource(list[i]) as NameAtom;
						if (wrapper != null)
						{
							if (wrapper.Text != ManifestStrings.ResolveString(-42046178))
							{
								_hasTransparency = true;
							}
							break;
						}
					}
				}
			}
		}
		return null;
	}


	/// <summary>
	/// Cached result per proof profile key; Values null means no values are gathered for that
	/// profile.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct CacheEntry
	{
		public AtomReference Reference;

		public SortedRangeSet<uint> Values;

		public CacheEntry(AtomReference a)
		{
			Reference = a;
			Values = null;
		}

		public void AppendFromNative(IntPtr a, int b)
		{
			for (int i = 0; i < b; i++)
			{
				// Reads b consecutive 32-bit integers at a 4-byte stride, so b = 3 reads offsets
				// 0, 4 and 8, each stored as a uint.
				uint c = (uint)NativeInterop.ReadInt32At(a, 4 * i);
				Values.InsertValue(c);
			}
		}
	}
}
