/// <summary>
/// Analyses a content stream for a single glyph description. It records colour use, transparency
/// from graphics-state resources, rendering intents, inline images, referenced XObjects and
/// glyph-metrics state. ProcessGlyph resets the per-run results, stores the content in source and
/// hands it to the base ProcessContent, which calls back into the protected overrides for each
/// operator or construct it meets. GetDecoder reads from source, so those overrides only work while
/// ProcessGlyph is running; source is cleared afterwards even if processing throws. Paint mode and
/// the track, inherit and collect switches are set by the caller before a run, and the results are
/// read back through the getters.
/// </summary>
internal sealed class ContentStreamProcessor : ContentProcessorBase {
    private Page2 page;
    private FontDecoderHandle fontHandle;
    private ContentSource source;
    private BoundValue glyphDescription;
    /// <summary>
    /// 0 means a Type 3 glyph whose metrics operator has not been seen yet, 1 means a metrics
    /// operator set the width, and 2 means metrics are not tracked or the operator was the default
    /// value; only 1 makes IsUncolored true.
    /// </summary>
    private int uncoloredState;
    private double glyphWidth;
    private PaintMode paintMode;
    private bool trackExtGState;
    private bool hasTransparency;
    private bool inheritGroup;
    private bool collectImages;
    /// <summary>
    /// Created on first use by ProcessXObject and emptied rather than discarded at the start of
    /// each ProcessGlyph, so it stays null until a qualifying XObject appears.
    /// </summary>
    private System.Collections.Generic.List<int> objectIds;
    private System.Collections.Generic.List<PixMap> collectedImages;
    private FlagBase grayColor;
    private FlagBase rgbColor;
    private FlagBase cmykColor;
    private System.Collections.Generic.Dictionary<string, ContentStreamProcessor.GlyphMap> glyphMaps;
    /// <summary>
    /// Starts at 28 and becomes int.MaxValue after the first excess, so the depth problem is
    /// reported once per instance; ProcessGlyph does not restore it.
    /// </summary>
    private int maxStateDepth;
    private BoundValue inlineImageValue;
    private BoundValue renderingIntentValue;
    /// <summary>
    /// Reused by every rendering-intent call with its Text overwritten, and released only by
    /// Dispose2 when disposing.
    /// </summary>
    private NameAtom intentName;
    public ContentStreamProcessor(Page2 page) {
        SetOperatorGroups(OperatorGroup.ContentAnalysis);
        SetCheckFlags(CheckFlags.ContentAnalysis);
        maxStateDepth = 28;
        this.page = page;
    }
    /// <summary>
    /// The NameAtom is released only on explicit disposal, but a valid font handle is synchronized
    /// and cleared on both the disposing and the finalizing path.
    /// </summary>
    protected override void Dispose2(bool disposing) {
        if (disposing && intentName != null) {
            intentName.Release();
            intentName = null;
        }
        if (!fontHandle.IsInvalid()) {
            fontHandle.Synchronize();
            fontHandle = default(FontDecoderHandle);
        }
        base.Dispose2(disposing);
    }
    protected override Page2 GetSource() {
        return page;
    }
    public Page2 GetDocument() {
        return page;
    }
    /// <summary>
    /// Creates the handle lazily on first request and keeps it for later calls until Dispose2; if
    /// creation yields an invalid handle, it throws instead of returning it.
    /// </summary>
    public FontDecoderHandle GetResources() {
        if (fontHandle.IsInvalid()) {
            fontHandle = FontDecoderHandle.Create();
            if (fontHandle.IsInvalid()) {
                throw WebAlvetor.ImageGlue.Internal.IGException.Create(StringTable.GetString(1990503564));
            }
        }
        return fontHandle;
    }
    public bool IsUncolored() {
        return uncoloredState == 1;
    }
    public double GetGlyphWidth() {
        return glyphWidth;
    }
    public PaintMode GetPaintMode() {
        return paintMode;
    }
    public void SetPaintMode(PaintMode value) {
        paintMode = value;
    }
    public bool GetTrackExtGState() {
        return trackExtGState;
    }
    public void SetTrackExtGState(bool value) {
        trackExtGState = value;
    }
    public bool HasTransparency() {
        return hasTransparency;
    }
    public bool GetInheritGroup() {
        return inheritGroup;
    }
    public void SetInheritGroup(bool value) {
        inheritGroup = value;
    }
    public bool GetCollectImages() {
        return collectImages;
    }
    public void SetCollectImages(bool value) {
        collectImages = value;
    }
    public System.Collections.Generic.List<int> GetObjectIds() {
        return objectIds;
    }
    public System.Collections.Generic.List<PixMap> GetCollectedImages() {
        return collectedImages;
    }
    public FlagBase GetGrayColor() {
        return grayColor;
    }
    public void SetGrayColor(FlagBase value) {
        grayColor = value;
    }
    public FlagBase GetRgbColor() {
        return rgbColor;
    }
    public void SetRgbColor(FlagBase value) {
        rgbColor = value;
    }
    public FlagBase GetCmykColor() {
        return cmykColor;
    }
    public void SetCmykColor(FlagBase value) {
        cmykColor = value;
    }
    public System.Collections.Generic.Dictionary<string, ContentStreamProcessor.GlyphMap> GetGlyphMaps() {
        return glyphMaps;
    }
    public void SetGlyphMaps(System.Collections.Generic.Dictionary<string, ContentStreamProcessor.GlyphMap> value) {
        glyphMaps = value;
    }
    /// <summary>
    /// source is non-null only inside ProcessGlyph, so calling this outside a run dereferences
    /// null.
    /// </summary>
    private ImageFormatDecoder GetDecoder() {
        return (ImageFormatDecoder)(object)source.GetDecoder();
    }
    public void ProcessGlyph(BoundValue glyph, ContentSource content) {
        glyphDescription = glyph;
        SetType3Glyph(glyph.Type == KnownNames.Type3GlyphDescription);
        // Type 3 glyphs start undetermined so that ProcessGlyphMetrics can decide; other glyphs
        // start at 2, which makes that method ignore them.
        uncoloredState = IsType3Glyph() ? 0 : 2;
        hasTransparency = false;
        if (objectIds != null) {
            objectIds.Clear();
        }
        if (collectedImages != null) {
            collectedImages.Clear();
        }
        try {
            // Assigned inside the try so that the finally always clears it, even when
            // ProcessContent throws.
            source = content;
            ProcessContent(content);
        } finally {
            source = null;
        }
    }
    protected override bool ProcessOperator(ContentSource content, ref ContentProcessorBase.OperatorInfo info) {
        string problem = null;
        switch (info.Operator) {
        case PdfOperator.SetStrokeGray:
        case PdfOperator.SetFillGray:
            // Gray is also skipped in ColorOnly mode, whereas RGB and CMYK are recorded in every
            // mode except None.
            if (paintMode != PaintMode.None && paintMode != PaintMode.ColorOnly) {
                GetDecoder().RecordColor(((GraphicsState2)(object)content).GetState(), grayColor);
            }
            break;
        case PdfOperator.SetStrokeRgb:
        case PdfOperator.SetFillRgb:
            if (paintMode != PaintMode.None) {
                GetDecoder().RecordColor(((GraphicsState2)(object)content).GetState(), rgbColor);
            }
            break;
        case PdfOperator.SetStrokeCmyk:
        case PdfOperator.SetFillCmyk:
            if (paintMode != PaintMode.None) {
                GetDecoder().RecordColor(((GraphicsState2)(object)content).GetState(), cmykColor);
            }
            break;
        case PdfOperator.SetGState:
            // Once transparency has been found, later graphics-state operators in the same run are
            // neither checked nor passed to OnExtGState.
            if (trackExtGState && !hasTransparency) {
                problem = CheckExtGState(content, info.Text);
                OnExtGState(content, info.Text, problem);
            }
            break;
        }
        // A reported problem counts as handled and skips the base processing of this operator.
        if (problem != null) {
            ReportProblem(content, problem, info.Operator, info.Text);
            return true;
        }
        return base.ProcessOperator(content, ref info);
    }
    /// <summary>
    /// Keeps the base result unless the state depth exceeds the limit; for example, a depth of 29
    /// against 28 replaces it with the depth problem and disables further checks.
    /// </summary>
    protected override string CheckOperatorLimit(bool closing, ProcessingContext context) {
        string problem = base.CheckOperatorLimit(closing, context);
        if (GetStateDepth() > maxStateDepth) {
            maxStateDepth = int.MaxValue;
            problem = StringTable.GetString(1990317986);
        }
        return problem;
    }
    protected override string ProcessRenderingIntent(string intent) {
        if (renderingIntentValue == null) {
            renderingIntentValue = ConfigTables.GetBoundValue(KnownNames.RenderingIntent);
        }
        long start, end;
        ParseContext context = source.GetPosition(out start, out end);
        if (intentName == null) {
            intentName = new NameAtom();
        }
        intentName.Text = intent;
        // The identifier combines the glyph key with the start offset, so each occurrence in the
        // stream gets a distinct record.
        GetDecoder().RecordResource(renderingIntentValue, string.Format(StringTable.GetString(1990318036), glyphDescription.Key, start), renderingIntentValue.Key, context, intentName, null, ((GraphicsState2)(object)source).GetState());
        return base.ProcessRenderingIntent(intent);
    }
    /// <summary>
    /// Records the inline image as a resource and then validates its colour space. The value is
    /// read from one key and, if that key is absent, from a second one; a non-name value or one of
    /// six accepted names passes, and any other name must resolve in the colour-space resources or
    /// a problem string is returned.
    /// </summary>
    protected override string ProcessInlineImage(AtomDictionary image) {
        if (inlineImageValue == null) {
            inlineImageValue = ConfigTables.GetBoundValue(KnownNames.InlineImage);
        }
        string colorSpace;
        WebAlvetor.IG.Atoms.Atom value;
        NameAtom name;
        ParseContext context;
        long start, end;
        context = source.GetPosition(out start, out end);
        GetDecoder().RecordResource(inlineImageValue, string.Format(StringTable.GetString(1990318036), glyphDescription.Key, start), inlineImageValue.Key, context, image, null, ((GraphicsState2)(object)source).GetState());
        value = Target().GetAtom(image[StringTable.GetString(1990504547)]);
        if (TokenReaderBase.IsEndAtom(value)) {
            value = Target().GetAtom(image[StringTable.GetString(1990524504)]);
        }
        name = value as NameAtom;
        if (name == null) {
            return null;
        }
        colorSpace = name.Text;
        if (colorSpace == StringTable.GetString(1990524513) || colorSpace == StringTable.GetString(1990524654) || colorSpace == StringTable.GetString(1990504531) || colorSpace == StringTable.GetString(1990318065) || colorSpace == StringTable.GetString(1990495103) || colorSpace == StringTable.GetString(1990318075)) {
            return null;
        }
        value = Target().GetAtom(NameToken.ColorSpace, colorSpace);
        if (TokenReaderBase.IsEndAtom(value)) {
            return StringTable.GetString(1990317582);
        }
        return null;
    }
    protected override string CollectImage(PixMap pixMap, bool skip) {
        // The matcher captures the image for the FindIndex predicate below, which compares object
        // numbers.
        ContentStreamProcessor.ImageMatcher matcher = new ContentStreamProcessor.ImageMatcher();
        matcher.image = pixMap;
        if (skip || !collectImages) {
            return null;
        }
        if (collectedImages == null || collectedImages.Count <= 0) {
            if (collectedImages == null) {
                collectedImages = new System.Collections.Generic.List<PixMap>();
            }
            collectedImages.Add(matcher.image);
            return null;
        }
        // Duplicates are detected by object number only; for example, images numbered 5, 7 and 5
        // leave the list holding 5 and 7.
        if (collectedImages.FindIndex(new System.Predicate<PixMap>(matcher.MatchesObjectNumber)) < 0) {
            collectedImages.Add(matcher.image);
        }
        return null;
    }
    /// <summary>
    /// Resolves the XObject in the decoder cache and does nothing if it is absent. When one
    /// dictionary entry is present, the group info gets zero and nulls; otherwise it takes
    /// priority, label and target from the current target cast to AttributeMatcher, and in both
    /// cases it is stamped with the current paint mode.
    /// </summary>
    protected override string ProcessXObject(ContentStream stream, ProcessingContext context, ContentProcessorBase.StreamKind kind) {
        int objectNumber = stream.ObjectNumber;
        CacheEntry entry = GetDecoder().ResolveObject(objectNumber, null);
        if (entry == null) {
            return null;
        }
        AttributeMatcher matcher;
        AtomDictionary dictionary = (AtomDictionary)(object)stream.Dictionary;
        if (!TokenReaderBase.IsEndAtom(Target().GetAtom(dictionary[StringTable.GetString(1990524530)]))) {
            GetDecoder().SetGroupInfo(entry, 0, null, null, paintMode);
        } else {
            matcher = (AttributeMatcher)(object)Target();
            GetDecoder().SetGroupInfo(entry, matcher.Priority(), matcher.Label(), matcher.Target(), paintMode);
        }
        // With inheritGroup false the owner equals the object itself, so nothing is collected;
        // only inherited groups owned by another object add that object's number, without
        // duplicates.
        int ownerNumber = !inheritGroup ? objectNumber : ((GraphicsState2)(object)source).GetState().Owner.ObjectNumber;
        if (objectNumber != ownerNumber) {
            if (objectIds == null) {
                objectIds = new System.Collections.Generic.List<int>();
                objectIds.Add(objectNumber);
            } else if (!objectIds.Contains(objectNumber)) {
                objectIds.Add(objectNumber);
            }
        }
        return null;
    }
    /// <summary>
    /// Acts only while the state is undetermined, so only the first metrics call of a run counts; a
    /// default operator marks the glyph as not uncolored, while any other operator marks it
    /// uncolored and keeps wx, for example 500 becomes the glyph width.
    /// </summary>
    protected override string ProcessGlyphMetrics(PdfOperator op, double wx, double wy, double llx, double lly, double urx, double ury) {
        if (uncoloredState != 0) {
            return null;
        }
        if (op == default(PdfOperator)) {
            uncoloredState = 2;
            return null;
        }
        uncoloredState = 1;
        glyphWidth = wx;
        return null;
    }
    /// <summary>
    /// Looks up the named graphics-state resource and flags transparency from its entries. A
    /// missing name operand is reported directly and returns null; a resource that is absent
    /// returns a problem string, and one that exists but is not a dictionary is ignored.
    /// </summary>
    private string CheckExtGState(ContentSource content, string operands) {
        WebAlvetor.IG.Atoms.Atom value;
        AtomDictionary state;
        NameAtom name;
        AtomValue alpha;
        int index;
        AtomList list;
        int count;
        string stateName;
        if (!content.TryGetName(out stateName)) {
            ReportMissingName(content, operands);
            return null;
        }
        ResourceResolver.ResourceName resourceName;
        value = Target().GetAtomWithInfo(NameToken.ExtGState, stateName, out resourceName);
        state = value as AtomDictionary;
        if (state == null) {
            if (!TokenReaderBase.IsEndAtom(value)) {
                return null;
            }
            return StringTable.GetString(1990317612);
        }
        value = Target().GetAtom(state[StringTable.GetString(1990524662)]);
        // A dictionary-valued entry means transparency regardless of the other entries.
        if (value is AtomDictionary) {
            hasTransparency = true;
            return null;
        }
        alpha = Target().GetAtom(state[StringTable.GetString(1990523951)]) as AtomValue;
        // An alpha such as 0.5 sets the flag; the second alpha key is consulted only when the
        // first is missing, not numeric or at least 1.
        if (alpha != null && alpha.RealValue < 1d) {
            hasTransparency = true;
        } else {
            alpha = Target().GetAtom(state[StringTable.GetString(1990523942)]) as AtomValue;
            if (alpha != null && alpha.RealValue < 1d) {
                hasTransparency = true;
            }
        }
        if (hasTransparency) {
            return null;
        }
        value = Target().GetAtom(state[StringTable.GetString(1990524615)]);
        if (value != null) {
            name = value as NameAtom;
            // A single name other than the one accepted name means transparency; if the value is
            // not a name, it is tried as a list.
            if (name != null && name.Text != StringTable.GetString(1990523952)) {
                hasTransparency = true;
            } else {
                list = value as AtomList;
                if (list != null) {
                    // Non-name items are skipped, and the first name in the list alone decides,
                    // breaking out either way.
                    for (index = 0, count = list.Count; index < count; index++) {
                        name = Target().GetAtom(list[index]) as NameAtom;
                        if (name != null) {
                            if (!(name.Text != StringTable.GetString(1990523952))) {
                                break;
                            }
                            hasTransparency = true;
                            break;
                        }
                    }
                }
            }
        }
        return null;
    }
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
    internal struct GlyphMap {
        public ObjectKey resource;
        public NumberList<uint> codes;
        public GlyphMap(ObjectKey key) {
            resource = key;
            codes = null;
        }
        /// <summary>
        /// Reads count 32-bit values at a 4-byte stride, for example offsets 0, 4 and 8 for a count
        /// of 3, and appends them as unsigned codes; codes is null after construction and must be
        /// assigned before this is called.
        /// </summary>
        public void ReadGlyphCodes(nint data, int count) {
            for (int index = 0; index < count; index++) {
                uint code = (uint)NativeMemory.ReadInt32(data, 4 * index);
                codes.Add(code);
            }
        }
    }
    /// <summary>
    /// Holds the image being collected so that its instance method can act as the Predicate passed
    /// to List.FindIndex.
    /// </summary>
    private sealed class ImageMatcher {
        public PixMap image;
        public ImageMatcher() {
        }
        internal bool MatchesObjectNumber(PixMap candidate) {
            return candidate.ObjectNumber == image.ObjectNumber;
        }
    }
}
