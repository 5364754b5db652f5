/*
 * Interprets a page's content operators (path painting, clipping, images, shadings, text runs,
 * form XObjects and soft masks) and encodes them as records through one PackedBitWriter backed by
 * a MemoryStream. Path geometry collects in the LayerStack `path` until a change of transform,
 * scale or state makes FlushPath encode it, register it for duplicate detection and append a
 * DrawCommand to committedStream. Glyphs collect in fillBuffer and strokeBuffer in the same way.
 * Clip paths wait as PendingOperation entries until CommitPendingOps turns them into commands.
 * Call ResolveContents, then RenderPage, for each page; CopyOutputBuffer, WriteHeader and
 * WriteObjectHeader then frame the output, and every encoder shares objectCounter, which is
 * decremented when a duplicate record is found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using WebAlvetor.IG.Atoms;
using WebAlvetor.ImageGlue.Internal;

#pragma warning disable CS1591

internal sealed partial class ChartAxisMapper : ContentInterpreter
{
    #region implementation

    #region fields

    /// <summary>
    /// Glyph shaping and layout cache bound to the page. ResolveContents reinitialises it for each
    /// page's parser, HandleShowText asks it to shape runs and encode glyph layouts, and
    /// Dispose(true) disposes it.
    /// </summary>
    private GlyphLayoutCache documentCache;
    /// <summary>
    /// Handle created once in the constructor and passed to every PixMap.Describe call. The
    /// constructor throws when IsSatisfied is already true right after Create. Dispose commits and
    /// clears it only while IsSatisfied is false.
    /// </summary>
    private ColorPipeMapHandle sessionLock;

    /// <summary>
    /// Decoded images keyed by ObjectId for normal drawing. A default entry (null imageData)
    /// records an image that failed, so later uses go straight to the base handler without decoding
    /// it again.
    /// </summary>
    private SortedDictionary<int, ImageEntry> imageEntries;
    /// <summary>
    /// Plays the role of imageEntries while usingSecondaryCache is set. HandleImageXObject also
    /// stores here soft-mask images that had to be encoded at their own size.
    /// </summary>
    private SortedDictionary<int, ImageEntry> imageEntriesSecondary;
    /// <summary>
    /// Soft-mask bitmaps keyed by the mask's ObjectId, so several images that share one mask encode
    /// it only once.
    /// </summary>
    private SortedDictionary<int, ImageData> imageDataByObject;
    /// <summary>
    /// Rasterised shadings. A key holding only a handle stores either the single result or, through
    /// regions, the list of sized regions rendered for that shading. A key that also has a region
    /// holds that region's bitmap.
    /// </summary>
    private SortedDictionary<CacheKey, CachedRender> cachedRenders;
    /// <summary>
    /// Per-form results keyed by ObjectId. A stored FormState whose formObject kind is not positive
    /// marks a form that produced nothing, and it is skipped next time.
    /// </summary>
    private SortedDictionary<int, FormState> formStates;
    /// <summary>
    /// Form results recorded while usingSecondaryCache is set.
    /// </summary>
    private SortedDictionary<int, FormState> formStatesSecondary;
    /// <summary>
    /// Soft-mask dictionaries keyed by handle. A null value records that the mask was checked and
    /// cannot be used, so HandleSoftMask treats it as no mask.
    /// </summary>
    private SortedDictionary<nint, FormCommand> commandsByHandle;
    /// <summary>
    /// Every encoded record goes through this one writer. CopyOutputBuffer casts its base stream
    /// back to a MemoryStream, and WriteHeader adds its position to the total length.
    /// </summary>
    private PackedBitWriter pdfWriter;
    /// <summary>
    /// Sum of the sizes of records kept by RegisterStreamObject and RegisterPathObject. A record
    /// found to duplicate an earlier one adds nothing.
    /// </summary>
    private long totalBytes;
    /// <summary>
    /// Duplicate-detection buckets for bitmap records, keyed by GetLow. Each list holds the
    /// distinct records seen under that key.
    /// </summary>
    private SortedDictionary<uint, List<CompactId>> streamObjects;
    /// <summary>
    /// Buckets for records encoded by BuildPathObject.
    /// </summary>
    private SortedDictionary<uint, List<RecordPointer>> textObjects;
    /// <summary>
    /// Buckets for glyph records from fillBuffer and strokeBuffer.
    /// </summary>
    private SortedDictionary<uint, List<RecordPointer>> formObjects;
    /// <summary>
    /// Buckets for encoded content streams, covering the page, forms, soft masks and combined text
    /// clips.
    /// </summary>
    private SortedDictionary<uint, List<RecordPointer>> pathObjects;
    /// <summary>
    /// When set to Aliased or AntiAliased, forces that fill kind for every bitmap. Any other value
    /// lets each image's smoothed flag decide.
    /// </summary>
    private Colour interpolationMode;
    /// <summary>
    /// Passed to SetQuality of every BitmapEncoder2 made by CreateImageInfo. It stays -1 until
    /// SetFontIndex is called.
    /// </summary>
    private int fontIndex;
    private bool skipImageDecode;
    /// <summary>
    /// Id of the last encoded record. Each encode increments it first, so the first id is 1. A
    /// record found to be a duplicate gives its id back by decrementing. As a ushort it wraps after
    /// 65535.
    /// </summary>
    private ushort objectCounter;

    // page level
    private int byteOffset;
    /// <summary>
    /// PageMetrics.Resolution for the current page. Both mappers use it to multiply page units into
    /// device units.
    /// </summary>
    private int renderScale;
    /// <summary>
    /// Crop width and height converted with ToDeviceUnits. RenderShading uses them as the visible
    /// area when a shading has no better bound.
    /// </summary>
    private int pageWidthPx;
    private int pageHeightPx;
    /// <summary>
    /// Maps user-space coordinates for the main path and for records. RenderPage builds it as a
    /// FlippedAxisMapper for each page.
    /// </summary>
    private CoordinateMapper coordinateMapper;
    /// <summary>
    /// LinearAxisMapper used for glyph buffers and text metrics. Its MapMatrix is installed as the
    /// transformer of both text buffers.
    /// </summary>
    private CoordinateMapper deviceMapper;
    /// <summary>
    /// Current path point in the user space of baseTransform. RenderPage starts it at the mapper's
    /// zero width and height.
    /// </summary>
    private PointD currentPoint;
    /// <summary>
    /// Pairs written by EmitPoint when a path is both filled and stroked: first the last stage
    /// value, then the mapped start point. AddPendingPoints turns each pair into a closing stage
    /// and a frame, with pendingCount as the fill index.
    /// </summary>
    private List<PointD> pendingPoints;
    private int pendingCount;
    private double[] dashArray;
    /// <summary>
    /// Clip entries in the order they were set. SaveGraphicsState stores the list length in the new
    /// state, so ClearPendingOps and CommitPendingOps can tell which entries belong to the current
    /// state.
    /// </summary>
    private List<PendingOperation> pendingOps;
    /// <summary>
    /// Set when painted content used a color with R below 255, an interpolated bitmap, or a form
    /// that needed it. RunFormContent saves it around a form and stores the form's own value in
    /// FormState.needsTransparency.
    /// </summary>
    private bool hasPendingShading;
    /// <summary>
    /// Set when painted content used any bitmap or a color with G, B or A below 255. It is kept
    /// around forms like hasPendingShading and stored as needsShading.
    /// </summary>
    private bool hasPendingStroke;
    /// <summary>
    /// Selects the secondary image and form caches and adds flag 4 to raster requests.
    /// HandleSoftMask sets it while one kind of mask group runs.
    /// </summary>
    private bool usingSecondaryCache;
    private PageRef document;
    /// <summary>
    /// Stream that receives output for the current graphics state. While no soft mask is open it is
    /// the same object as committedStream.
    /// </summary>
    private ContentStream currentStream;
    /// <summary>
    /// Stream that CreateStreamObject appends to by default. A separate instance exists while a
    /// soft mask is active; FlushCurrentStream then encodes it and draws it into currentStream
    /// under the mask.
    /// </summary>
    private ContentStream committedStream;
    /// <summary>
    /// Counter for generated labels. RunFormContent saves it, restarts it at 0 inside each form and
    /// then restores it.
    /// </summary>
    private int nameCounter;
    /// <summary>
    /// Geometry waiting to be encoded. FlushPath encodes it with baseTransform and lineWidth and
    /// then resets it.
    /// </summary>
    private LayerStack path;
    /// <summary>
    /// Transform shared by every shape in path; it is null when the transform IsClipped.
    /// PrepareSegment flushes path when an incoming shape needs a different transform.
    /// </summary>
    private AffineMatrix3 baseTransform;
    /// <summary>
    /// Scale of the shapes in path. CreateStreamObject writes a value below 1 into the stroke
    /// parameters of the draw command.
    /// </summary>
    private double lineWidth;
    /// <summary>
    /// Makes the next FlushPath create a flagged command regardless of the state's transparency. It
    /// is set after interpolated images and transparent shadings.
    /// </summary>
    private bool pendingFlush;
    /// <summary>
    /// Glyph records for filled text. fillPending says the same glyphs also belong to a text clip
    /// and must be kept for FinishTextObject.
    /// </summary>
    private PathEncoder fillBuffer;
    private bool fillPending;
    /// <summary>
    /// True from a text object's first non-clip show until its end, so FinishTextObject only clears
    /// the flag instead of building a clip.
    /// </summary>
    private bool skipNextClose;
    /// <summary>
    /// Glyph records for text that only clips. FlushStrokeBuffer encodes them without drawing them.
    /// </summary>
    private PathEncoder strokeBuffer;
    /// <summary>
    /// Encoded glyph records that together form the clip of the current text object.
    /// </summary>
    private List<RecordPointer> pendingFormObjects;
    /// <summary>
    /// Shared expression nodes used for page wrapper actions and label bindings.
    /// </summary>
    private RenderResources resources;

    #endregion
    #region constructor and finalizer

    /// <summary>
    /// Creates an interpreter bound to one page. Caches, buffers and the record writer live as long
    /// as the object; RenderPage rebinds the page and resets per-page state each time it runs.
    /// </summary>
    public ChartAxisMapper(PageRef a)
        : base(new ColorResolver())
    {
        SetProcessFlags((ProcessFlag)47);
        SetRenderFlags((RenderFlag)447);
        SetResources(new NameResolver(a));

        document = a;

        documentCache = new GlyphLayoutCache(a);
        sessionLock = ColorPipeMapHandle.Create();
        // Throws a resolved message when the handle reports IsSatisfied right after Create.
        // Dispose relies on the same test.
        if (sessionLock.IsSatisfied()) throw IGException.Create(ManifestStrings.ResolveString(-42058646));

        imageEntries = new SortedDictionary<int, ImageEntry>();
        imageEntriesSecondary = new SortedDictionary<int, ImageEntry>();
        imageDataByObject = new SortedDictionary<int, ImageData>();

        PointerComparer b = PointerComparer.Create();
        // Shadings are ordered by pointer handle first and region second, using the same
        // PointerComparer as commandsByHandle.
        cachedRenders = new SortedDictionary<CacheKey, CachedRender>(new CacheKey.CacheKeyComparer(b));
        formStates = new SortedDictionary<int, FormState>();
        formStatesSecondary = new SortedDictionary<int, FormState>();
        commandsByHandle = new SortedDictionary<nint, FormCommand>(b);
        // The writer must sit on a MemoryStream, because both CopyOutputBuffer overloads cast the
        // base stream to one and copy its buffer.
        pdfWriter = new PackedBitWriter(new MemoryStream());
        fontIndex = -1;

        pendingPoints = new List<PointD>();
        dashArray = new double[32];
        pendingOps = new List<PendingOperation>();

        // Both fields start as one object, which means no soft mask is active.
        committedStream = currentStream = new ContentStream();
        path = new LayerStack();
        fillBuffer = new PathEncoder();
        strokeBuffer = new PathEncoder();
        pendingFormObjects = new List<RecordPointer>();
        resources = new RenderResources(false);
    }

    /// <summary>
    /// Disposes the glyph cache only when called with true. In both cases the handle is committed
    /// while it is not satisfied and is then replaced with its default value.
    /// </summary>
    protected override void Dispose(bool a)
    {
        if (a && documentCache != null) documentCache.Dispose();

        if (!sessionLock.IsSatisfied())
        {
            sessionLock.Commit();
            sessionLock = default(ColorPipeMapHandle);
        }

        base.Dispose(a);
    }
    #endregion
    #region internal methods

    /// <summary>
    /// Gives the base interpreter the page bound by the constructor or by the last RenderPage.
    /// </summary>
    protected override PageRef CreateTokenizer()
    {
        return document;
    }
    /// <summary>
    /// Number of bytes written so far to the in-memory record buffer.
    /// </summary>
    public long GetOutputLength()
    {
        return pdfWriter.GetPosition();
    }
    /// <summary>
    /// Bytes of distinct records; duplicates dropped by the register methods are not counted.
    /// </summary>
    public long GetTotalBytes()
    {
        return totalBytes;
    }
    #endregion
    #region public methods

    public Colour GetInterpolationMode()
    {
        return interpolationMode;
    }

    public void SetInterpolationMode(Colour a)
    {
        interpolationMode = a;
    }

    public int GetFontIndex()
    {
        return fontIndex;
    }

    public void SetFontIndex(int a)
    {
        fontIndex = a;
    }

    public bool IsSkipImageDecode()
    {
        return skipImageDecode;
    }

    public void SetSkipImageDecode(bool a)
    {
        skipImageDecode = a;
    }

    public ushort GetObjectCounter()
    {
        return objectCounter;
    }

    public void SetObjectCounter(ushort a)
    {
        objectCounter = a;
    }

    public PageRef GetDocument()
    {
        return document;
    }

    /// <summary>
    /// Sum of the group counts added by WriteStreamContent. WriteHeader and WriteObjectHeader add
    /// it to the weight value.
    /// </summary>
    public int GetByteOffset()
    {
        return byteOffset;
    }

    public StopToken GetColorResources()
    {
        return resources.stopToken;
    }

    //

    private ColorResolver GetCurrentState()
    {
        // These three casts assume every state is a ColorResolver; the constructor and RenderPage
        // both hand the base one.
        return (ColorResolver)GetGraphicsState();
    }

    private ColorResolver GetPreviousState()
    {
        return (ColorResolver)PeekSavedState();
    }

    private ColorResolver GetDefaultState()
    {
        return (ColorResolver)GetActiveGraphicsState();
    }

    /// <summary>
    /// Every bitmap encoder gets the same fontIndex quality.
    /// </summary>
    private BitmapEncoder2 CreateImageInfo()
    {
        BitmapEncoder2 a = new BitmapEncoder2();
        a.SetQuality(fontIndex);
        return a;
    }

    //

    public void FlushOutput()
    {
        // Completes any partly written byte in the record writer.
        pdfWriter.FinishByte();
    }

    /// <summary>
    /// Encodes stream b as a record under a new id and registers it for duplicates. It then empties
    /// b so b can collect the next batch, and appends to a a command that draws the record with
    /// transform e.
    /// </summary>
    private DrawCommand AppendStream(ContentStream a, ContentStream b, ref TransformState e)
    {
        ContentStream p = b;
        PackedBitWriter r = pdfWriter;
        ChartAxisMapper s = this;
        // The counter is incremented first, so ids start at 1; RegisterPathObject may give the id
        // back if the record is a duplicate.
        ushort m = (ushort)(objectCounter + 1);
        s.objectCounter = m;
        RecordPointer g = p.CreateObject(r, m);
        RegisterPathObject(ref pathObjects, ref g);
        b.Reset();

        DrawCommand i = new DrawCommand();

        i.SetTransform(g);
        i.SetFill(e);
        i.ResetStroke();

        a.Append(i);

        return i;
    }
    //

    public void CommitPending()
    {
        // Materialises every pending clip of the current state, including the newest one.
        CommitPendingOps(true);
    }
    /// <summary>
    /// Turns the trailing clip entries of the current state that have no draw command yet into
    /// commands on committedStream. With a false the newest entry is left alone, which lets
    /// PaintWithMode reuse it for its fill geometry. The run ends at the newest entry that already
    /// has a command. FlushPendingState runs afterwards in every case.
    /// </summary>
    public void CommitPendingOps(bool a)
    {
        int m = GetDefaultState().GetComponentIndex();
        int i = a ? pendingOps.Count : pendingOps.Count - 1;
        // Nothing to build when the current state owns no entries in range or the last one in
        // range is already materialised.
        if (i <= m || pendingOps[i - 1].stream != null)
        {
            FlushPendingState();
            return;
        }

        //

        int e = i;
        // Walks back to just after the last materialised entry, never below the state's first
        // entry m. Example: m = 2, entries 2 and 3 done, 4 and 5 not, i = 6; the loop stops at e =
        // 3, steps forward to 4, and entries 4 and 5 are built.
        do
        {
            e--;
            if (pendingOps[e].stream != null)
            {
                e++;
                break;
            }
        }
        while (e > m);

        //

        AffineMatrix3 r;
        double s;
        PointD t = default;
        LayerStack g = null;
        PaintAction p = null;
        for (; e < i; e++)
        {
            PendingOperation b = pendingOps[e];

            // A clip that has only a path is encoded by filling that path with the default color
            // into a scratch LayerStack, which is reused for each such entry.
            if (b.streamObject.GetKind() <= 0)
            {
                if (g == null)
                {
                    g = new LayerStack();
                    // The static cachedJob holds the delegate, so later calls reuse one instance.
                    p = GraphicsHelper.cachedJob ?? (GraphicsHelper.cachedJob = new PaintAction(GraphicsHelper.instance.FillDefaultColor));
                }
                else
                {
                    g.Reset();
                }

                r = b.matrix;
                var v = new DrawContext(1)
                {
                    transform = r,
                    path = g,
                };
                s = 1;

                PaintPath(PaintMode.Fill, b.path, ref t, false, ref v, ref r, ref s, p);

                if (!g.IsEmpty())
                {
                    // Only a non-empty result replaces the empty streamObject; an empty path keeps
                    // kind 0 and gets an empty command below.
                    b.streamObject = BuildPathObject(g, r, out b.transfer);
                }
            }

            if (b.streamObject.GetKind() <= 0)
            {
                // A clip that produced no geometry still gets a command, so later passes see it as
                // done.
                b.stream = new DrawCommand();
            }
            else
            {
                b.stream = CreateStreamObject(b.streamObject, 1, false, true, ref b.transfer);
                // 65535 leaves the clip's range open. ClearPendingOps lowers it to the command
                // count of checkpoint when the owning state ends.
                b.stream.SetIndex(65535);
                b.checkpoint = committedStream;
            }
        }

        FlushPendingState();
    }

    //

    private void FlushCurrentStream()
    {
        // Encodes committedStream and draws it into currentStream when a soft mask keeps them
        // apart. Pending path and glyphs are flushed first so they join the batch; an empty batch
        // adds nothing. FlushPendingState runs before the batch is appended, so the mask command
        // comes before the drawing it masks.
        if (committedStream == currentStream) return;
        FlushPath();
        FlushFillBuffer();
        if (committedStream.commands.ItemCount() <= 0) return;
        FlushPendingState();

        TransformState e = default;
        e.Reset();
        DrawCommand b = AppendStream(currentStream, committedStream, ref e);

        ColorResolver l = GetCurrentState();
        // For a transparency mask with a labelled color space, the mask index is set to 0. The
        // drawing command gets a resolved prefix plus the next nameCounter value as its label (the
        // third label ends in 3), and a variable pushed in the primary block ties it to the mask's
        // label.
        if (l.GetHasTransparency())
        {
            if (l.GetColorSpace() != null)
            {
                if (l.GetColorSpace().GetLabel() != null)
                {
                    l.GetColorSpace().SetIndex(0);

                    b.SetFlagged(true);
                    b.SetLabel(ManifestStrings.ResolveString(-42058675) + (++nameCounter).ToString());

                    currentStream.commands.GetPrimaryBlock().PushVariable(ref resources, b.GetLabel(), l.GetColorSpace().GetLabel());
                }
            }
        }
    }
    //

    private void FlushPendingState()
    {
        // Materialises the current state's soft mask as a command on currentStream. The mask's
        // collected content is encoded once and the stored record is reused afterwards. It returns
        // early when the state already has a command or the mask has no content.
        ColorResolver a = GetCurrentState();

        if (a.GetColorSpace() != null) return; // already

        FormCommand b;
        ImageData e;
        RecordPointer g;
        AffineMatrix3 i;
        bool p;

        //

        if (a.GetTag() is DictAtom l)
        {
            // Dictionary masks come from commandsByHandle; a missing or null entry means
            // HandleSoftMask found nothing usable.
            if (!commandsByHandle.TryGetValue(l.GetHandle(), out b) || b == null)
            {
                return; // nothing loaded or flushed
            }
            if (b.pendingStream == null && b.GetStoredObject().GetKind() <= 0)
            {
                return; // nothing loaded or flushed
            }

            if (b.GetStoredObject().GetKind() > 0)
            {
                g = b.GetStoredObject();
            }
            else
            {
                // The pending stream is encoded under a new id, stored on the FormCommand and
                // dropped, so the next use reuses the record.
                g = b.pendingStream.CreateObject(pdfWriter, ++objectCounter);
                RegisterPathObject(ref pathObjects, ref g);
                b.SetStoredObject(g);
                b.pendingStream = null;
            }

            i = b.FormMatrix;
            p = b.HasPendingShading();
        }
        else
        {
            // Bitmap masks carry a pending stream built by HandleSoftMask. They always count as
            // needing transparency and have no form matrix.
            e = a.GetTag() as ImageData;
            if (e == null || (e.pendingStream == null && e.storedObject.GetKind() <= 0))
            {
                return; // nothing loaded or flushed
            }

            if (e.storedObject.GetKind() > 0)
            {
                g = e.storedObject;
            }
            else
            {
                g = e.pendingStream.CreateObject(pdfWriter, ++objectCounter);
                RegisterPathObject(ref pathObjects, ref g);
                e.storedObject = g;
                e.pendingStream = null;
            }

            i = null;
            p = true;
        }

        //

        if (a.GetTagRegion() != null)
        {
            // The tag region is combined with the form matrix when both exist; either one alone is
            // used as it is.
            i = (i == null) ? a.GetTagRegion() : new AffineMatrix3(a.GetTagRegion(), i);
        }

        coordinateMapper.MapMatrix(i, out TransformState f5);
        // Appended to currentStream rather than committedStream, so it sits before the batch that
        // FlushCurrentStream will add.
        a.SetColorSpace(CreateStreamObject(g, 1, p, false, ref f5));
        a.SetHasTransparency(p);
        // Open-ended range. For masks without transparency, PopGraphicsState or HandleSoftMask
        // later sets the real end index.
        a.GetColorSpace().SetIndex(65535);

        if (a.GetHasTransparency())
        {
            a.GetColorSpace().SetLabel(ManifestStrings.ResolveString(-42058675) + (++nameCounter).ToString());
        }
    }

    //

    public void FlushPath()
    {
        // Encodes path with every pending clip committed.
        FlushPath(true, out _);
    }
    /// <summary>
    /// Encodes path and draws it into committedStream, returning the record and its mapped
    /// transform. An empty path returns defaults and writes nothing. Pending clips are committed
    /// first so they come before the drawing; a is passed on to CommitPendingOps. Afterwards path
    /// is empty and pendingFlush is cleared.
    /// </summary>
    private RecordPointer FlushPath(bool a, out TransformState b)
    {
        if (path.IsEmpty())
        {
            b = default;
            return default;
        }

        CommitPendingOps(a);

        // Closing pairs deferred by EmitPoint are applied before encoding, so fills are closed.
        AddPendingPoints();

        RecordPointer e = BuildPathObject(path, baseTransform, out b);
        if (pendingFlush)
        {
            CreateStreamObject(e, lineWidth, true, true, ref b);
        }
        else
        {
            CreateStreamObject(e, lineWidth, ref b);
        }
        path.Reset();
        pendingFlush = false;
        return e;
    }

    /// <summary>
    /// Encodes a layer stack under a new id and registers it in textObjects. It then maps transform
    /// b, together with the affine map returned by the encoder, into the state e used by the draw
    /// command.
    /// </summary>
    private RecordPointer BuildPathObject(LayerStack a, AffineMatrix3 b, out TransformState e)
    {
        LayerStack p = a;
        PackedBitWriter r = pdfWriter;
        ChartAxisMapper s = this;
        s.objectCounter++;
        RecordPointer i = p.Encode(r, objectCounter, out AffineMap g);
        RegisterPathObject(ref textObjects, ref i);

        coordinateMapper.MapMatrix(b, ref g, out e);
        return i;
    }
    //

    private DrawCommand CreateStreamObject(RecordPointer a, double b, ref TransformState e)
    {
        return CreateStreamObject(a, b, GetCurrentState().GetHasTransparency(), true, ref e);
    }
    /// <summary>
    /// Builds one draw command for record a. e sets its flag, and g picks committedStream (true) or
    /// currentStream (false). A scale below 1 is written into the stroke parameters; 1 or more
    /// leaves the stroke reset. Example: b = 0.5 gives stroke params (1, 1, 1, 0.5, 0, 0, 0, 0).
    /// </summary>
    private DrawCommand CreateStreamObject(RecordPointer a, double b, bool e, bool g, ref TransformState i)
    {
        DrawCommand m = new DrawCommand();

        m.SetFlagged(e);
        m.SetTransform(a);
        m.SetFill(i);
        if (b < 1)
        {
            m.SetStrokeParams(1, 1, 1, b, 0, 0, 0, 0);
        }
        else
        {
            m.ResetStroke();
        }

        if (g)
        {
            committedStream.Append(m);
        }
        else
        {
            currentStream.Append(m);
        }

        return m;
    }
    //

    private void AddPendingPoints()
    {
        // For each pair (k, k+1), adds a stage to the second point and pushes a frame starting at
        // the first, with pendingCount as the fill index. An odd trailing item is ignored, and the
        // list is then cleared.
        if (pendingPoints.Count <= 0) return;

        for (int a = 0; a + 1 < pendingPoints.Count; a += 2)
        {
            path.AddStage().SetPoint(pendingPoints[a + 1]);
            path.PushFrameFull(pendingCount, 0, 0, pendingPoints[a]);
        }

        pendingPoints.Clear();
        pendingCount = 0;
    }
    //

    public void FlushFillBuffer()
    {
        // Encodes the filled glyph buffer as a record drawn with the identity transform. Pending
        // clips are committed first so they come before it. When the glyphs also form a text clip,
        // the record is kept in pendingFormObjects. An empty buffer only clears fillPending.
        if (fillBuffer.IsEmpty())
        {
            fillPending = false;
            return;
        }

        CommitPending();

        RecordPointer a = fillBuffer.Encode(pdfWriter, ++objectCounter);
        RegisterPathObject(ref formObjects, ref a);

        TransformState b = default;
        b.Reset();
        CreateStreamObject(a, 1, ref b);

        if (fillPending)
        {
            fillPending = false;
            pendingFormObjects.Add(a);
        }

        fillBuffer.Reset(true);
    }

    /// <summary>
    /// Encodes clip-only glyphs without drawing them; FinishTextObject collects the record into the
    /// text clip.
    /// </summary>
    public void FlushStrokeBuffer()
    {
        if (strokeBuffer.IsEmpty()) return;

        RecordPointer a = strokeBuffer.Encode(pdfWriter, ++objectCounter);
        RegisterPathObject(ref formObjects, ref a);

        pendingFormObjects.Add(a);
        strokeBuffer.Reset(true);
    }
    //

    private void RegisterStreamObject(ref SortedDictionary<uint, List<CompactId>> a, ref CompactId b)
    {
        // Keeps one list of distinct records per key. A new key starts a list and counts the
        // record's size. Otherwise the list is searched from newest to oldest for an equal
        // encoding; on a match SkipBytes is called with the key, objectCounter is decremented to
        // undo the increment made before encoding, and b is replaced by the earlier record.
        // Callers must therefore use the ref value afterwards.
        if (a == null || !a.TryGetValue(b.GetLow(), out List<CompactId> e))
        {
            e = new List<CompactId>();
            e.Add(b);

            if (a == null)
            {
                a = new SortedDictionary<uint, List<CompactId>>();
            }
            a[b.GetLow()] = e;
            totalBytes += b.GetHigh();
            return;
        }

        for (int g = e.Count; g > 0;)
        {
            g--;
            if (pdfWriter.AreEncodedEqual(b, e[g]))
            {
                pdfWriter.SkipBytes(b.GetLow());
                objectCounter--;
                b = e[g];
                return;
            }
        }

        totalBytes += b.GetHigh();

        e.Add(b);
    }
    //

    private void RegisterPathObject(ref SortedDictionary<uint, List<RecordPointer>> a, ref RecordPointer b)
    {
        // Same duplicate handling as RegisterStreamObject, for RecordPointer values keyed by
        // GetTag with sizes from GetFlags.
        if (a == null || !a.TryGetValue(b.GetTag(), out List<RecordPointer> e))
        {
            e = new List<RecordPointer>();
            e.Add(b);

            if (a == null)
            {
                a = new SortedDictionary<uint, List<RecordPointer>>();
            }
            a[b.GetTag()] = e;
            totalBytes += b.GetFlags();
            return;
        }

        for (int g = e.Count; g > 0;)
        {
            g--;
            if (pdfWriter.AreEncodedEqual(b, e[g]))
            {
                pdfWriter.SkipBytes(b.GetTag());
                objectCounter--;
                b = e[g];
                return;
            }
        }

        totalBytes += b.GetFlags();

        e.Add(b);
    }

    #endregion
    #region internal methods

    /// <summary>
    /// Writes the 8-byte leading header to a, or returns a resolved error message and writes
    /// nothing. The first four bytes are fixed except that the first depends on IsVisible and the
    /// fourth is Alpha but at least 8. The last four are the total length g, little-endian; for
    /// example g = 0x00012345 gives 45 23 01 00. Returns null on success.
    /// </summary>
    public string WriteHeader(Stream a, ref GlyphRunInfo b, long e)
    {
        // Weight plus byteOffset must fit the 16-bit field that WriteObjectHeader writes.
        if (b.Weight + byteOffset > 65535) return ManifestStrings.ResolveString(-42058672);

        // Total length: 12 bytes, the quad size of Brush, the caller's extra length e, and every
        // byte already in the record writer.
        long g = 4 + 4 + 4 + PackedBitWriter.ComputeQuadSize(ref b.Brush) + e + pdfWriter.GetPosition();

        // Lengths above 4294967295 do not fit the 32-bit field and are rejected.
        if (g > 4294967295) return ManifestStrings.ResolveString(-42058622);

        byte[] i =
        {
            b.IsVisible ? (byte)67 : (byte)70, 87, 83, Math.Max((byte)8, b.Alpha),
            (byte)g, (byte)(g >> 8), (byte)(g >> 16), (byte)(g >> 24)
        };
        a.Write(i, 0, 8);
        return null;
    }

    /// <summary>
    /// Writes the brush, the raw offset and weight plus byteOffset. The last value fits 16 bits
    /// only when WriteHeader accepted it.
    /// </summary>
    public void WriteObjectHeader(PackedBitWriter a, ref GlyphRunInfo b)
    {
        a.WriteQuad(ref b.Brush);
        a.WriteUInt16(b.Offset.Raw);
        a.WriteUInt16((ushort)(b.Weight + byteOffset));
    }

    /// <summary>
    /// Byte-aligns the writer first, then updates checksum e with the writer's ComputeChecksum.
    /// </summary>
    public void WriteObjectHeader(PackedBitWriter a, ref GlyphRunInfo b, ref uint e)
    {
        a.FinishByte();
        WriteObjectHeader(a, ref b);
        e = a.ComputeChecksum(e);
    }

    //

    public void CopyOutputBuffer(PackedBitWriter a)
    {
        // Copies only the first Position bytes, since GetBuffer can return an array longer than
        // the data; both writers are byte-aligned first.
        pdfWriter.FinishByte();
        MemoryStream b = (MemoryStream)pdfWriter.GetBaseStream();
        byte[] e = b.GetBuffer();
        if (e == null) return;
        a.FinishByte();
        a.GetBaseStream().Write(e, 0, (int)b.Position);
    }

    /// <summary>
    /// Same copy as the other overload, and also folds the copied bytes into the Adler-32 value b.
    /// </summary>
    public void CopyOutputBuffer(PackedBitWriter a, ref uint b)
    {
        pdfWriter.FinishByte();
        MemoryStream e = (MemoryStream)pdfWriter.GetBaseStream();
        byte[] g = e.GetBuffer();
        if (g == null) return;
        a.FinishByte();
        int i = (int)e.Position;
        a.GetBaseStream().Write(g, 0, i);
        b = Adler32.UpdateChecksum(b, g, 0, i);
    }

    /// <summary>
    /// Evaluates the sequence with the resolver against the record writer and returns its result.
    /// </summary>
    public uint WriteObject(ValueResolver a, ItemSequence b)
    {
        return a.Evaluate(pdfWriter, b);
    }

    //

    public void WriteStreamContent(ContentStream a, bool b, List<JumpRecord.ShortPair> e)
    {
        // Sizes the stream's command groups into the record writer and adds the group count to
        // byteOffset, which raises every weight written later.
        int g = a.commands.GroupCount();
        a.commands.ComputeSizeRange(pdfWriter, g, b, a.commandCount, e);
        byteOffset += g;
    }

    //

    public string ResolveContents(PageRef a, out ContentStreamParserBase b, out IDisposable e)
    {
        // Finds a page's content streams and builds a parser for them; b receives the parser and e
        // what the caller must dispose. It returns a message only when the page content is not a
        // dictionary. Otherwise it returns null, with b left null when there is nothing to parse.
        // One stream is parsed in place; several are wrapped in a LexerCore. On success the glyph
        // cache is reinitialised for the parser and the parser is advanced once.
        b = null;
        e = null;

        IndirectObject g;
        int i;
        IndirectObject[] m;
        NativeBuffer p;
        LexerCore r;
        ObjectCollection t;

        if (a.Content is not DictAtom u) return ManifestStrings.ResolveString(-42058525);
        t = a.Soup;
        Atom contents = u[ManifestStrings.ResolveString(-42058550)];
        g = t.FindObject(ref contents, out ReferenceAtom2 _);
        ArrayAtom y = contents as ArrayAtom;
        if (y != null)
        {
            if (y.Count <= 0) return null;
            if (y.Count <= 1)
            {
                g = t.FindObject(y[0]);
                if (g == null) return null;
                p = g.GetData(true);
                if (p == null) return null;
                e = p;
                b = new PdfContentParser(g, p.Address, p.Length);
            }
            else
            {
                // References that resolve to nothing are dropped. Example: for [A, missing, C],
                // m[0] = A, the scan from index 2 puts C in m[1], and m is cut to those two. If
                // the first is missing and none later resolve, there is nothing to parse.
                m = new IndirectObject[y.Count];
                for (i = 0; i < m.Length; i++)
                {
                    g = t.FindObject(y[i]);
                    if (g == null)
                    {
                        int n = i;
                        while (++i < m.Length)
                        {
                            g = t.FindObject(y[i]);
                            if (g != null)
                            {
                                m[n] = g;
                                n++;
                            }
                        }
                        if (n <= 0) return null;
                        var o = m;
                        m = new IndirectObject[n];
                        Array.Copy(o, m, n);
                        break;
                    }
                    m[i] = g;
                }
                e = r = new LexerCore(m);
                b = r;
            }
        }
        else
        {
            if (g == null) return null;
            p = g.GetData(false);
            if (p == null) return null;
            e = p;
            b = new PdfContentParser(g, p.Address, p.Length);
        }

        documentCache.Reinitialize(a, b);
        b.Advance();
        return null;
    }

    //

    public string RenderPage(PageRef a, ContentStreamParserBase b, PageMetrics e, ContentStream g, int i)
    {
        // Renders one page. It rebinds resources, builds the rotation and centring matrix and both
        // coordinate mappers, runs the parser's operators into currentStream, and wraps the result
        // into g, plainly or through StartScaledPageContent when i is positive. Per-page buffers
        // and flags are reset afterwards. Always returns null.
        SetResources(new NameResolver(a));
        document = a;

        renderScale = e.Resolution;

        AffineMatrix3 matrix = null;
        // Matrix for rotation and for centring a smaller page in the MaxWidth by MaxHeight box.
        // Example: with no rotation, MaxWidth 612, Left 600 and renderScale 128, the X offset is
        // (612 - 600) * 128 / 2 = 768. A page that fits exactly gets no matrix.
        switch (e.Rotation)
        {
            case 90: // rotate 90

                matrix = new AffineMatrix3(0, 1, -1, 0,
                    (e.MaxWidth + (e.MaxWidth - e.Top) / 2) * renderScale, (e.MaxHeight - e.Left) * renderScale / 2);

                break;

            case 270: // rotate 270

                matrix = new AffineMatrix3(0, -1, 1, 0,
                    (e.MaxWidth - e.Top) * renderScale / 2, (e.MaxHeight + (e.MaxHeight - e.Left) / 2) * renderScale);

                break;

            case 180: // rotate 180

                matrix = new AffineMatrix3(-1, 0, 0, -1,
                    (e.MaxWidth + (e.MaxWidth - e.Left) / 2) * renderScale, (e.MaxHeight + (e.MaxHeight - e.Top) / 2) * renderScale);

                break;

            default:
                {
                    if (e.Left != e.MaxWidth || e.Top != e.MaxHeight)
                    {
                        matrix = new AffineMatrix3(1, 0, 0, 1,
                            (e.MaxWidth - e.Left) * renderScale / 2, (e.MaxHeight - e.Top) * renderScale / 2);
                    }

                    break;
                }
        }

        // ToDeviceUnits rounds up; Resolution 128 and 612 units give 78336.
        pageWidthPx = e.ToDeviceUnits(e.Left);
        pageHeightPx = e.ToDeviceUnits(e.Top);
        double h = renderScale * e.Width;
        double l = renderScale * e.Height;
        // Both mappers share the scale and the page's scaled width and height. The flipped one
        // serves records and the linear one the glyph buffers.
        coordinateMapper = new FlippedAxisMapper(renderScale, h, l);
        currentPoint.X = coordinateMapper.MapWidth(0);
        currentPoint.Y = coordinateMapper.MapHeight(0);

        deviceMapper = new LinearAxisMapper(renderScale, h, l);
        TransformCallback callback = new TransformCallback(deviceMapper.MapMatrix);
        fillBuffer.SetTransformer(callback);
        strokeBuffer.SetTransformer(callback);

        // Operators run before the page wrapper exists; all drawing lands in currentStream and is
        // wrapped afterwards.
        if (b != null)
        {
            ProcessOperators(b);
        }

        if (i <= 0)
        {
            StartPageContent(g, matrix);
        }
        else
        {
            StartScaledPageContent(g, matrix, renderScale, e.Left, e.Top, i);
        }

        // Text buffers, pending points and flags are reset after the page is wrapped so nothing
        // carries into the next page, and the graphics state is replaced with a fresh
        // ColorResolver.
        fillBuffer.Reset(false);
        fillPending = false;

        skipNextClose = false;

        strokeBuffer.Reset(false);
        pendingFormObjects.Clear();

        ResetGraphicsState(new ColorResolver());
        pendingPoints.Clear();
        pendingCount = 0;
        hasPendingShading = hasPendingStroke = usingSecondaryCache = false;

        return null;
    }

    /// <summary>
    /// Closes every state and the soft mask, flushes all pending output and drops all clips. It
    /// then encodes currentStream as a record drawn in a with matrix b, or with the identity, and
    /// makes committedStream and currentStream one object again.
    /// </summary>
    private void StartPageContent(ContentStream a, AffineMatrix3 b)
    {
        PopToBaseState();
        HandleSoftMask(null, null);

        FlushPath();
        FlushFillBuffer();
        FlushCurrentStream();

        ClearPendingOps(true);

        TransformState e = default;
        if (b != null)
        {
            e.Assign(b);
        }
        else
        {
            e.Reset();
        }

        AppendStream(a, currentStream, ref e);
        committedStream = currentStream;
    }
    //

    private void StartScaledPageContent(ContentStream a, AffineMatrix3 b, int e, double g, double i, int m)
    {
        // Runs the same closing steps as StartPageContent, then emits the page record as
        // action-list entries in a's primary block instead of a plain draw command. Items already
        // in currentStream's primary block are first moved into a behind a suppressed call of
        // arity 4, and x, pushed near the end, grows from 5 to 6 in that case.
        PopToBaseState();
        HandleSoftMask(null, null);

        FlushPath();
        FlushFillBuffer();
        FlushCurrentStream();

        ClearPendingOps(true);

        ActionListWriter p = a.commands.GetPrimaryBlock();
        int x = 5;

        if (currentStream.commands.HasPendingSlot())
        {
            ActionListWriter v = currentStream.commands.GetPrimaryBlock();
            if (v.GetCount() > 0)
            {
                FunctionSignature s = new FunctionSignature
                {
                    Arity = 4
                };
                s.Kind2.SetSuppressThis(true);
                s.Kind2.SetSuppressArguments(true);

                s.Index = NumericHelper.ClampToUShort(v.GetCount());
                p.Add(s);
                p.AddAll(v);
                v.Clear();

                x++;
            }
        }

        //
        RecordPointer l = currentStream.CreateObject(pdfWriter, ++objectCounter);
        RegisterPathObject(ref pathObjects, ref l);
        currentStream.Reset();
        //

        p.Push(m);

        // The page's sides are scaled by w before being pushed; for example i = 792 gives 1056.
        double w = 4d / 3; // 96 / 72
        p.Push(w * i);
        p.Push(w * g);
        // Uniform scale from renderScale: e = 128 gives 20 * 4/3 / 128 ≈ 0.2083.
        double u = 20 * w / e;

        // Without a matrix the six values pushed are 0, 0, u, 0, 0, u. With one, the matrix is
        // scaled by u and pushed from the offsets down to M11, with the offsets divided by 20.
        if (b == null)
        {
            p.Push(0);
            p.Push(0);
            p.Push(u);
            p.Push(0);
            p.Push(0);
            p.Push(u);
        }
        else
        {
            AffineMatrix3 t = b.Clone();
            t.ScaleWithOffset(u, u);
            p.Push(t.OffsetY / 20);
            p.Push(t.OffsetX / 20);
            p.Push(t.M22);
            p.Push(t.M21);
            p.Push(t.M12);
            p.Push(t.M11);
        }

        p.Push(6);

        p.Add(resources.expressionResolver);

        ValueListWriter din = a.commands.GetSecondaryBlock();
        // The record is added to the secondary block under a name made from a resolved prefix and
        // the record's kind, and the same name is pushed so the action list can refer to it.
        string text = ManifestStrings.ResolveString(-42058555) + l.GetKind();
        din.AddItem(l, text);
        p.Push(text);

        p.Push(x);
        p.PushTargetRef(ref resources, ManifestStrings.ResolveString(-42058456));
        p.AddRegisterRef(ref resources);

        committedStream = currentStream;
    }
    //

    public ContentStream ScaleStream(ContentStream a, double b, double e, bool g)
    {
        // Wraps stream a in new streams until the remaining X and Y scales b and e are both 1.
        // Each pass draws the previous stream scaled by at most 256 per axis, or 1/256 for very
        // small factors, and divides out what it applied. Example: b = 1000, e = 1; pass one
        // applies 256 and leaves 3.90625, and pass two applies 3.90625 and stops. With g set, each
        // new stream starts with the stop token.
        while (b != 1 || e != 1)
        {
            ContentStream la = a;

            PackedBitWriter lb = pdfWriter;
            ChartAxisMapper lc = this;
            ushort ld = (ushort)(objectCounter + 1);
            lc.objectCounter = ld;

            RecordPointer lf = la.CreateObject(lb, ld);

            RegisterPathObject(ref pathObjects, ref lf);
            DrawCommand le = new DrawCommand();

            le.SetTransform(lf);

            // Factors above 512 apply 256 and factors below 1/512 apply 1/256; any other factor is
            // applied whole.
            double m = b > 0x200 ? 0x100 : (b < (1 / 512d)) ? (1 / 256d) : b;
            double p = e > 0x200 ? 0x100 : (e < (1 / 512d)) ? (1 / 256d) : e;

            le.SetFillBounds(m, p, 0, 0);
            le.ResetStroke();
            a = new ContentStream();
            a.Append(le);

            if (g) a.commands.GetPrimaryBlock().InsertAt(0, resources.stopToken);

            b /= m;
            e /= p;
        }
        return a;
    }

    // vector marking

    protected override bool HandleOperator(ContentStreamParserBase a, ref ContentInterpreter.OperatorToken b)
    {
        // Runs this class's handling before the base interpreter's; every operator still reaches
        // base.HandleOperator. Stroke and fill variants go to PaintWithMode, closing the figure
        // first for the closed forms. Clip operators queue a clip, shading paints a raster, and
        // EndText builds the text clip. Messages from painting become warnings.
        string e = null;

        switch (b.Operator)
        {
            case ContentOperator.Stroke:
                e = PaintWithMode(PaintMode.Stroke);
                break;

            case ContentOperator.StrokeClosed:
                GetPathBuilder().CloseFigure();
                e = PaintWithMode(PaintMode.Stroke);
                break;

            case ContentOperator.FillNonZero:
            case ContentOperator.FillOdd:
                e = PaintWithMode(PaintMode.Fill);

                break;

            case ContentOperator.FillNonZeroStroke:
            case ContentOperator.FillOddStroke:
                e = PaintWithMode(PaintMode.FillAndStroke);

                break;

            case ContentOperator.FillNonZeroStrokeClosed:
            case ContentOperator.FillOddStrokeClosed:

                GetPathBuilder().CloseFigure();
                e = PaintWithMode(PaintMode.FillAndStroke);

                break;

            case ContentOperator.ClipNonZero:
            case ContentOperator.ClipOdd:
                AppendPathOperation();
                break;

            case ContentOperator.PaintShading:
                e = RenderShading(a);
                break;

            case ContentOperator.EndText:
                FinishTextObject();
                break;
        }

        if (e != null) AddWarning(a, e, b.Operator, b.OperatorText);
        return base.HandleOperator(a, ref b);
    }

    //

    protected override string SaveGraphicsState(bool a, ColorOptions b)
    {
        // Stores the current pendingOps length in the newly saved state, marking where that
        // state's own clips will start.
        string e = base.SaveGraphicsState(a, b);
        GetCurrentState().SetComponentIndex(pendingOps.Count);
        return e;
    }

    /// <summary>
    /// Drops the clips added in the ending state and closes its soft-mask range when needed. After
    /// the base pop it points committedStream at the right stream for the state now on top.
    /// </summary>
    protected override void PopGraphicsState(bool a)
    {
        ClearPendingOps(false);

        ColorResolver e = GetCurrentState();
        ColorResolver g = GetPreviousState();

        DrawCommand b;

        // A different mask below, or no saved state, means the mask ends here. All output is
        // flushed, and a mask without transparency has its range end set to currentStream's
        // command count.
        if (g == null ||
            !AreSoftMasksEqual(e.GetTag(), e.GetTagRegion(), g.GetTag(), g.GetTagRegion()))
        {
            FlushPath();
            FlushFillBuffer();
            FlushCurrentStream();

            b = e.GetColorSpace();
            if (b != null && !e.GetHasTransparency())
            {
                b.SetIndex(currentStream.commandCount);
            }
        }
        else
        {
            // When both states have the same mask and a is set, the batch is still flushed and the
            // range closed. Otherwise the mask command is handed down to the parent if the parent
            // has none.
            if (a)
            {
                FlushCurrentStream();

                b = e.GetColorSpace();
                if (b != null && !e.GetHasTransparency())
                {
                    b.SetIndex(currentStream.commandCount);
                }
            }
            else
            {
                if (g.GetColorSpace() == null)
                {
                    g.SetColorSpace(e.GetColorSpace());
                    g.SetHasTransparency(e.GetHasTransparency());
                }
            }
        }

        base.PopGraphicsState(a);

        // g is now the current state. Without a mask command, drawing goes straight to
        // currentStream; with one, a separate committedStream collects the drawing for it.
        if (g.GetColorSpace() == null)
        {
            committedStream = currentStream;
        }
        else
        {
            if (committedStream == currentStream)
            {
                committedStream = new ContentStream();
            }
        }
    }
    //

    protected override string HandleImageXObject(PixMap a, bool b)
    {
        // Encodes an image XObject once per ObjectId and draws it as a bitmap-filled rectangle in
        // path. Images wider or taller than 65535, failed decodes and empty encodes fall back to
        // the base handler. A soft mask of the image's size is merged into it as alpha; one of
        // another size is encoded separately and applied through a temporary graphics state.
        // Native buffers from decoding are freed or reloaded on every path.
        ImageCommand e = new ImageCommand
        {
            owner = this
        };

        if (a.Width <= 0 ||
            a.Width > 65535 ||
            a.Height <= 0 ||
            a.Height > 65535)
        {
            return base.HandleImageXObject(a, b);
        }

        SortedDictionary<int, ImageEntry> cache = usingSecondaryCache ? imageEntriesSecondary : imageEntries;
        int m = 0;
        // With b set the cache is bypassed and m stays 0, so the new entry is not stored either.
        if (b || !cache.TryGetValue(m = a.ObjectId, out e.entry))
        {
            bool g = TryGetFillColor(out Color32 fillColor);

            nint data = nint.Zero;
            nint mask = nint.Zero;
            bool ownsData = false;
            bool ownsMask = false;
            PixMap softMask = null;
            bool useSoftMaskAlpha = false;
            bool softMaskHasAlpha = false;
            nint softMaskData = nint.Zero;
            nint softMaskMask = nint.Zero;
            int softMaskStride = 0;
            bool ownsSoftMaskData = false;
            bool ownsSoftMaskMask = false;

            try
            {
                string s = a.Describe(document, sessionLock, usingSecondaryCache, GetGraphicsState().GetRenderingIntent(), g ? fillColor : null, out int t, out int v, out bool isStencil, out bool hasAlpha, out data, out mask, out int stride, out ownsData, out ownsMask);
                if (s != null)
                {
                    // A failed decode is cached as a default entry so it is not retried. The one
                    // exception is a stencil image drawn without a fill color that reports one
                    // particular resolved message.
                    if (m > 0)
                    {
                        if (g || !isStencil || s != ManifestStrings.ResolveString(-42058447))
                        {
                            cache[m] = default;
                        }
                    }
                    base.HandleImageXObject(a, b);
                    return s;
                }

                // Sizes outside 1..65535, missing pixel data, or a mask with a negative stride
                // count as failure.
                if (t <= 0 ||
                    t > 65535 ||
                    v <= 0 ||
                    v > 65535 ||
                    data == nint.Zero ||
                    (mask != nint.Zero && stride < 0)
                    )
                {
                    if (m > 0)
                    {
                        cache[m] = default;
                    }

                    return base.HandleImageXObject(a, b);
                }

                ImageData maskData = null;

                // Soft masks are looked up only for opaque, cacheable, non-stencil images; two
                // dictionary keys are tried in turn.
                if (!hasAlpha && m > 0 && !isStencil && a.Content is DictAtom o)
                {
                    ResourceResolver n = GetResources();
                    softMask = n.ToResourceObject(o[ManifestStrings.ResolveString(-42045480)]) as PixMap;
                    if (softMask == null)
                    {
                        softMask = n.ToResourceObject(o[ManifestStrings.ResolveString(-42045443)]) as PixMap;
                    }

                    if (softMask != null)
                    {
                        int n1 = softMask.ObjectId;
                        // A mask already encoded for another image is reused from
                        // imageDataByObject.
                        if (!imageDataByObject.TryGetValue(n1, out maskData))
                        {
                            ImageEntry s3 = default;
                            int n3 = softMask.Width;
                            int n4 = softMask.Height;

                            if (n3 > 0 && n4 > 0 && n3 <= 65535 && n4 <= 65535)
                            {
                                // The mask is decoded when it matches the image size, when it has
                                // no secondary entry yet, or when its stored entry is shared or
                                // matches the image size.
                                if ((n3 == t && n4 == v) || !imageEntriesSecondary.TryGetValue(n1, out s3) || (s3.imageData != null && (s3.isShared || (s3.GetWidth() == t && s3.GetHeight() == v))))
                                {
                                    string l5 = softMask.Describe(document, sessionLock, true, GetGraphicsState().GetRenderingIntent(), g ? fillColor : null,
                                        out int width,
                                        out int height,
                                        out _,
                                        out softMaskHasAlpha,
                                        out softMaskData,
                                        out softMaskMask,
                                        out softMaskStride,
                                        out ownsSoftMaskData,
                                        out ownsSoftMaskMask);
                                    GC.KeepAlive(this);

                                    if (l5 == null && softMaskHasAlpha && softMaskData != nint.Zero)
                                    {
                                        if (softMaskMask == nint.Zero || softMaskStride >= 0)
                                        {
                                            // A mask of the image's size is passed to the image
                                            // encoder as the alpha source instead of becoming a
                                            // separate record.
                                            if (width == t && height == v)
                                            {
                                                useSoftMaskAlpha = true;
                                            }
                                            else
                                            {
                                                // A mask of another size is encoded on its own. It
                                                // is stored in the secondary cache only when it is
                                                // not shared and has no soft mask of its own.
                                                ImageEntry n5 = CreateImageEntry(softMask, width, height, softMaskHasAlpha, softMaskData, softMaskMask, softMaskStride, nint.Zero, nint.Zero, 0, false);
                                                if (n5.imageData != null)
                                                {
                                                    s3 = n5;
                                                    if (!s3.isShared)
                                                    {
                                                        DictAtom p9 = softMask.Content as DictAtom;
                                                        if (p9 == null || !(n.ToResourceObject(p9[ManifestStrings.ResolveString(-42045480)]) is PixMap) && !(n.ToResourceObject(p9[ManifestStrings.ResolveString(-42045443)]) is PixMap)) imageEntriesSecondary[n1] = s3;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // A usable separate mask record is remembered in imageDataByObject for
                            // other images.
                            if (!useSoftMaskAlpha && s3.imageData != null && s3.imageData.data.GetKind() > 0)
                            {
                                maskData = s3.imageData;
                                imageDataByObject[n1] = maskData;
                            }
                        }
                    }
                }

                // The last argument is true only outside the secondary cache, which is what
                // enables the raw-byte path in CreateImageEntry.
                e.entry = CreateImageEntry(a, t, v, hasAlpha, data, mask, stride, useSoftMaskAlpha ? softMaskData : nint.Zero, softMaskMask, softMaskStride, !usingSecondaryCache);
                if (e.entry.imageData != null)
                {
                    // isShared marks an entry whose alpha or mask came from another object.
                    e.entry.isShared = useSoftMaskAlpha || (maskData != null && maskData.data.GetKind() > 0);
                    e.entry.maskData = maskData;
                }
            }
            finally
            {
                // Buffers handed over by the decoder are freed; otherwise the object is asked to
                // Reload.
                if (ownsSoftMaskData)
                {
                    if (softMaskData != nint.Zero)
                    {
                        NativeThingHandle.FreeData(softMaskData);
                    }
                }
                else if (softMask != null)
                {
                    softMask.Reload();
                }
                if (ownsSoftMaskMask && softMaskMask != nint.Zero)
                {
                    NativeThingHandle.FreeData(softMaskMask);
                }
                if (ownsData)
                {
                    if (data != nint.Zero)
                    {
                        NativeThingHandle.FreeData(data);
                    }
                }
                else
                {
                    a.Reload();
                }
                if (ownsMask && mask != nint.Zero)
                {
                    NativeThingHandle.FreeData(mask);
                }
            }

            if (m > 0)
            {
                cache[m] = e.entry;
            }
        }

        if (e.entry.imageData == null ||
            e.entry.imageData.data.GetKind() <= 0)
        {
            return base.HandleImageXObject(a, b);
        }

        //

        bool q2d = false;
        AffineMatrix3 q;

        if (e.entry.maskData != null &&
            e.entry.maskData.data.GetKind() > 0)
        {
            // The mask is applied in a saved state, with the image region scaled down by the
            // mask's pixel size. RestoreGraphicsState ends that state after the image is drawn.
            q = GetGraphicsState().GetRegion().Clone();
            q.Scale(1D / e.entry.maskData.width, 1D / e.entry.maskData.height);

            SaveGraphicsState(false, null);
            HandleSoftMask(e.entry.maskData, q);
            q2d = true;
        }

        //

        VectorPath.RectSegment w = new VectorPath.RectSegment(0, 0, e.entry.GetWidth(), e.entry.GetHeight());

        // Chooses the bitmap fill transform; w is the pixel rectangle that will be filled.
        e.transform = null;

        // The region is scaled by 1/width and 1/height, so a w by h pixel rectangle covers the
        // image's unit square.
        AffineMatrix3 v0 = GetGraphicsState().GetRegion().Clone();
        v0.Scale(1D / e.entry.GetWidth(), 1D / e.entry.GetHeight());

        // With no shared base transform, a region that passes IsDiagonal and has a nonzero offset
        // has that offset moved into the rectangle and the fill transform, and is then replaced by
        // the identity.
        if (baseTransform == null)
        {
            if (v0.IsDiagonal() && (!NumericHelper.IsNearZeroSubnormal(v0.OffsetX) || !NumericHelper.IsNearZeroSubnormal(v0.OffsetY)))
            {
                e.transform = new AffineMatrix3(1, 0, 0, -1, v0.OffsetX, v0.OffsetY + e.entry.GetHeight());
                w.X = v0.OffsetX;
                w.Y = v0.OffsetY;
                v0.SetIdentity();
            }
        }
        else if (!path.IsEmpty() && NumericHelper.IsNearZero(v0.M11 - baseTransform.M11) && NumericHelper.IsNearZero(v0.M12 - baseTransform.M12) && NumericHelper.IsNearZero(v0.M21 - baseTransform.M21) && NumericHelper.IsNearZero(v0.M22 - baseTransform.M22))
        {
            // When path already holds shapes under a transform with the same linear part, the
            // offset difference is expressed in base-transform space and v0 becomes baseTransform,
            // so the image joins that path instead of forcing a flush.
            if (!NumericHelper.IsNearZeroSubnormal(v0.OffsetX - baseTransform.OffsetX) || !NumericHelper.IsNearZeroSubnormal(v0.OffsetY - baseTransform.OffsetY))
            {
                e.transform = baseTransform.Clone();
                e.transform.Invert();
                e.transform.TransformPoint(v0.OffsetX, v0.OffsetY, out w.X, out w.Y);

                e.transform.M11 = 1;
                e.transform.M12 = 0;
                e.transform.M21 = 0;
                e.transform.M22 = -1;
                e.transform.OffsetX = w.X;
                e.transform.OffsetY = w.Y + e.entry.GetHeight();
                v0 = baseTransform;
            }
        }

        if (e.transform == null)
        {
            // The default fill transform flips rows; with height 100, pixel row y lands at 100 -
            // y.
            e.transform = new AffineMatrix3(1, 0, 0, -1, 0, e.entry.GetHeight());
        }

        coordinateMapper.ApplyTransform(e.transform);

        //

        PaintAction o2 = new PaintAction(e.DrawImageSegment);

        // Interpolated entries use the magnification as the scale, others the effective Y scale;
        // PrepareSegment flushes path when this differs from lineWidth.
        DrawContext w2 = new DrawContext(e.entry.isInterpolated ? GetGraphicsState().GetMagnification() : GetGraphicsState().GetEffectiveScaleY())
        {
            transform = v0,
            path = path
        };

        PrepareSegment(ref w2, PaintMode.Fill, ref currentPoint, false, ref baseTransform, ref lineWidth, o2);
        if (w2.index == 0) o2(ref w2);

        //

        EmitRectangle(ref w2, PaintMode.Fill, w);

        // Interpolated images make the next FlushPath emit a flagged command.
        if (e.entry.isInterpolated)
        {
            hasPendingShading = true;
            pendingFlush = true;
        }
        hasPendingStroke = true;
        if (q2d)
        {
            RestoreGraphicsState();
        }

        return base.HandleImageXObject(a, b);
    }
    //

    private ImageEntry CreateImageEntry(PixMap a, int b, int e, bool g, nint i, nint m, int p, nint r, nint s, int t, bool v)
    {
        // Encodes decoded pixels as a bitmap record and returns an entry that owns it; sizes above
        // 65535 return a default entry. Row stride is the width when there is a mask, four times
        // it with alpha, and three times otherwise; width 10 RGB gives 30. When r carries separate
        // alpha, the longer encoder overload also receives it, with stride width or 4 × width.
        if (b > 65535 || e > 65535) return default;

        byte[] y = null;

        BitmapEncoder2 z = CreateImageInfo();
        z.SetWidth((ushort)b);
        z.SetHeight((ushort)e);

        bool cc = false;
        // The filter is inspected only when v is set. A single name, or a one-element array, equal
        // to one resolved filter name sets cc; for DeviceRGB or DeviceGray the raw stream bytes
        // are then passed, unless skipImageDecode is set.
        DictAtom l = !v ? null : a.Content as DictAtom;
        if (l != null)
        {
            ResourceResolver resolver = GetResources();

            Atom filter = resolver.GetResource(l[ManifestStrings.ResolveString(-42058400)]);
            NameAtom bc = filter as NameAtom;
            if (bc == null && filter is ArrayAtom A && A.Count == 1)
            {
                bc = resolver.GetResource(A[0]) as NameAtom;
            }
            if (bc != null)
            {
                if (bc.Text == ManifestStrings.ResolveString(-42065519))
                {
                    cc = true;
                    if (!skipImageDecode)
                    {
                        ColorSpaceKind dc;
                        if ((dc = a.ColorSpaceType) == ColorSpaceKind.DeviceRGB || dc == ColorSpaceKind.DeviceGray)
                        {
                            y = a.GetBytes();
                        }
                    }
                }
            }
        }

        CompactId len;
        if (r != nint.Zero)
        {
            len = z.Encode(pdfWriter, ++objectCounter, y, g, i, (m != nint.Zero) ? b : (g ? (4 * b) : (3 * b)), m, p, r, (s != nint.Zero) ? b : (4 * b), s, t);
        }
        else
        {
            len = z.Encode(pdfWriter, ++objectCounter, y, cc, g, i, (m != nint.Zero) ? b : (g ? (4 * b) : (3 * b)), m, p);
        }

        CompactId in1 = len;

        ImageEntry x = default;
        // A kind that is not positive means nothing was encoded, and the default entry is
        // returned.
        if (in1.GetKind() > 0)
        {
            RegisterStreamObject(ref streamObjects, ref in1);
            x.Reset();
            x.SetWidth(z.GetWidth());
            x.SetHeight(z.GetHeight());
            // Alpha, either the image's own or merged from a mask, marks the entry interpolated.
            x.isInterpolated = g || (r != nint.Zero);
            int fd0;
            // Smoothing is set for samples of 8 bits or more, or 5 bits or more with three or more
            // components, when compressed with JPEG, JPX or JBIG2.
            if ((fd0 = a.BitsPerComponent) >= 8 || (fd0 >= 5 && a.ComponentCount >= 3))
            {
                switch (a.CompressionType)
                {
                    case CompressionMethod.Jpeg:
                    case CompressionMethod.Jpx:
                    case CompressionMethod.Jbig2:
                        x.SetSmoothed(true);
                        break;
                }
            }
            x.imageData.data = in1;
        }
        return x;
    }
    //

    private protected override string RunFormContent(StreamObject a, ColorOptions b, ContentInterpreter.FormContext e, Rectangle2 g, AffineMatrix3 i, NativeBuffer m)
    {
        // Runs a form XObject once and reuses its record for later draws of the same ObjectId.
        // When e is a FormCommand from HandleSoftMask, the content is left on it as pendingStream
        // instead of being drawn. Content collects in a fresh stream with the scales set to 1,
        // which are restored afterwards. The caller's transparency flags are saved and merged
        // back.
        ColorOptions p;
        FormCommand r = e as FormCommand;
        FormState s;
        ContentStream t;
        SortedDictionary<int, FormState> v = usingSecondaryCache ? formStatesSecondary : formStates;
        bool x, y;

        // For a cached form, an empty form does nothing and a mask caller only receives the state.
        // Otherwise pending output is flushed and the stored record is drawn with the mapped
        // matrix.
        if (v.TryGetValue(a.ObjectId, out s))
        {
            if (s.formObject.GetKind() <= 0)
            {
                return null;
            }
            if (r != null)
            {
                r.formState = s;

                return null;
            }
            FlushPath();
            FlushFillBuffer();

            CommitPending();

            coordinateMapper.MapMatrix(i, out TransformState k9);

            CreateStreamObject(s.formObject, GetGraphicsState().GetEffectiveScaleY(), ref k9);

            if (s.needsTransparency)
            {
                hasPendingShading = true;
            }
            if (s.needsShading)
            {
                hasPendingStroke = true;
            }
            return null;
        }

        FlushPath();
        FlushFillBuffer();
        // The flags are cleared so they reflect only the form's content; they are merged into the
        // saved values at the end.
        x = hasPendingShading;
        hasPendingShading = false;

        y = hasPendingStroke;
        hasPendingStroke = false;

        // One new stream replaces both fields, so the form's output stays separate; both fields
        // are restored after the run.
        var l9 = currentStream;
        var ma = committedStream;
        t = committedStream = currentStream = new ContentStream();

        int mc = nameCounter;
        nameCounter = 0;
        coordinateMapper.MapMatrix(i, out TransformState l8);
        p = b ?? GetGraphicsState();
        // Scale state is forced to 1 while the form runs; the outer effective scale is applied
        // when the record is drawn.
        double ld = p.GetScaleX();
        double le = p.GetScaleY();
        double lf = p.GetMagnification();
        p.SetMagnification(1d);
        p.SetScaleY(1d);
        p.SetScaleX(1d);
        string pm = base.RunFormContent(a, b, e, g, i, m);
        p.SetMagnification(lf);
        p.SetScaleY(le);
        p.SetScaleX(ld);
        nameCounter = mc;
        committedStream = ma;
        currentStream = l9;
        s = default(FormState);
        // An empty run still stores a default FormState, which marks the form as empty next time.
        if (t.commands.ItemCount() > 0)
        {
            s.needsTransparency = hasPendingShading;
            s.needsShading = hasPendingStroke;
            if (r != null)
            {
                r.pendingStream = t;
                r.SetPendingShading(hasPendingShading);
                r.SetPendingStroke(hasPendingStroke);
            }
            else
            {
                // Clips are committed before the record is drawn, so they precede it in
                // committedStream.
                CommitPending();

                RecordPointer la = t.CreateObject(pdfWriter, ++objectCounter);
                RegisterPathObject(ref pathObjects, ref la);
                s.formObject = la;
                CreateStreamObject(s.formObject, p.GetEffectiveScaleY(), ref l8);

                if (hasPendingShading)
                {
                    x = true;
                }
                if (hasPendingStroke)
                {
                    y = true;
                }
            }
        }
        hasPendingShading = x;
        hasPendingStroke = y;
        // For a mask caller the stored state holds only the flags, with no record.
        v[a.ObjectId] = s;

        return pm;
    }
    //

    protected override string RunContentOperators(StreamObject a, ContentInterpreter.FormContext b, Rectangle2 e, AffineMatrix3 g, ContentStreamParserBase i)
    {
        // Runs content inside bounds e. Any inherited mask is cleared from the state, the bounds
        // become a clip entry, and after the base run all pending output is flushed into
        // currentStream.
        ColorResolver m = GetCurrentState();
        m.SetTag(null, null);
        m.SetColorSpace(null);
        m.SetHasTransparency(false);

        {
            PendingOperation n = new PendingOperation();
            n.startMatrix = m.GetCombinedRegion();
            n.matrix = new AffineMatrix3();
            n.path = new VectorPath();
            n.path.AddRectangle(e.X, e.Y, e.Width, e.Height);
            pendingOps.Add(n);
        }

        string r = base.RunContentOperators(a, b, e, g, i);
        FlushPath();
        FlushFillBuffer();

        FlushCurrentStream();

        return r;
    }
    //

    protected override string HandleShowText(string a)
    {
        // Encodes the glyphs of a text run into fillBuffer or strokeBuffer from shaped glyph ids
        // and cached layouts, then moves the text cursor when the encoded advance differs. Cases
        // it cannot handle fall back to the base handler, which is also called at the end of every
        // path.
        ColorOptions b = GetGraphicsState();
        // On the first show in a non-clip text object, any clip collected earlier is dropped and
        // skipNextClose is set, so FinishTextObject will only clear the flag.
        if (!skipNextClose &&
            (b.GetAlgorithm() & ColorAlgorithm.Clip) == 0
            )
        {
            fillPending = false;

            skipNextClose = true;

            strokeBuffer.Reset(true);
            pendingFormObjects.Clear();
        }

        // Empty strings, a missing profile, a size that is not positive, mode 0, and pure clip
        // text after skipNextClose are left to the base handler.
        if (a.Length <= 0 ||
            b.GetProofProfile() == null ||
            !(b.GetContrast() > 0) ||
            b.GetAlgorithm() == 0 ||
            (b.GetAlgorithm() == ColorAlgorithm.Clip && skipNextClose)
            )
        {
            return base.HandleShowText(a);
        }

        if (!TryGetFillColor(out Color32 i))
        {
            return base.HandleShowText(a);
        }

        //

        PathEncoder e = null;
        EntryHolder i9;

        nint m = nint.Zero;
        double t;
        PointD s;
        PointD r;
        int v = 0;
        double w;
        try
        {
            // m receives a native array of v 32-bit glyph ids, which is freed in finally.
            documentCache.ShapeRun(b.GetProofProfile(), a, out m, out v);
            if (m == nint.Zero || v <= 0)
            {
                return base.HandleShowText(a);
            }

            // Glyph layouts are encoded once per profile; encoding a new layout flushes path first
            // so its records come before it.
            i9 = documentCache.TryGetCachedLayout(b.GetProofProfile());
            if (i9 == null)
            {
                FlushPath();
                i9 = documentCache.LayoutText(pdfWriter, ref objectCounter, b.GetProofProfile());
                if (i9 == null)
                {
                    return base.HandleShowText(a);
                }
            }

            r = GetTextOrigin();
            t = deviceMapper.ScaleLength(b.GetContrast());
            s = default;
            w = 0;
            for (int n = 0; n < v; n++)
            {
                // Glyphs absent from the layout are skipped. The first glyph found picks the
                // buffer and starts the run.
                uint fh0 = (uint)NativeMemory2.ReadInt32(m, 4 * n);
                if (i9.GetEntries().TryGetValue(fh0, out EntryInfo q))
                {
                    if (e == null)
                    {
                        // Clip modes with a visible part use fillBuffer, flushing it first unless
                        // it is already collecting clip glyphs; pure clip uses strokeBuffer in
                        // black.
                        if (!skipNextClose && (b.GetAlgorithm() & ColorAlgorithm.Clip) != 0)
                        {
                            if (!fillPending)
                            {
                                FlushFillBuffer();
                            }

                            if (b.GetAlgorithm() != ColorAlgorithm.Clip)
                            {
                                e = fillBuffer;
                            }
                            else
                            {
                                e = strokeBuffer;
                                i = Color32.Black();
                            }
                        }
                        else
                        {
                            e = fillBuffer;
                        }
                        s = BeginTextRun(e, ComputeTextRenderMatrix(), i, i9, t, r, out w);

                        // Visible glyphs in a clip mode also belong to the clip, so fillPending is
                        // set.
                        if (!skipNextClose && b.GetAlgorithm() != ColorAlgorithm.Clip)
                        {
                            fillPending = true;
                        }
                    }
                    e.AddPending(fh0);
                }
            }
        }
        finally
        {
            if (m != nint.Zero)
            {
                NativeThingHandle.FreeData(m);
            }
        }

        if (e == null)
        {
            return base.HandleShowText(a);
        }

        // Same color-to-flag rule as PaintWithMode.
        if (i.R < 255)
        {
            hasPendingShading = true;
        }
        if (i.G < 255 || i.B < 255 || i.A < 255)
        {
            hasPendingStroke = true;
        }

        //

        e.Flush(i, i9, t, deviceMapper.ScaleLength(b.GetSaturation()), deviceMapper.ScaleLength(b.GetHue()), s, out double x);

        // x is where the run ended. If it differs from the start, the cursor advances by the
        // mapped distance less the run offset w and the origin X.
        if (x != s.X)
        {
            AdvanceTextCursor(deviceMapper.MapWidth(x) - w - r.X);
        }

        return base.HandleShowText(a);
    }
    //

    private PointD BeginTextRun(PathEncoder a, AffineMatrix3 b, Color32 e, EntryHolder g, double i, PointD m, out double p)
    {
        // Decides whether a run can be appended to text buffer a. The buffer's matrix must share
        // its linear part with b; the offset of b relative to it is then mapped to device space. A
        // new run is accepted within 32767 of the buffer origin on both axes, a continuing run
        // within the int range of the last offset. Otherwise the buffer is flushed and b becomes
        // its source. Returns the device start point, and p gets the X offset in source space.
        FlushPath();

        PointD r = default;

        if (!a.IsEmpty())
        {
            // A buffer without a source accepts only diagonal matrices, whose offset is the whole
            // position.
            if (a.GetSource() == null ? b.IsDiagonal() : a.GetSource().LinearPartEquals(b))
            {
                if (a.GetSource() == null)
                {
                    r = new PointD(b.OffsetX, b.OffsetY);
                }
                else if (b.IsDiagonal())
                {
                    r = new PointD(b.OffsetX - a.GetSource().OffsetX, b.OffsetY - a.GetSource().OffsetY);
                }
                else if (NumericHelper.IsNearZeroSubnormal(b.OffsetX - a.GetSource().OffsetX) &&
                    NumericHelper.IsNearZeroSubnormal(b.OffsetY - a.GetSource().OffsetY))
                {
                    r = default;
                }
                else
                {
                    AffineMatrix3 x = a.GetSource().Clone();
                    x.Invert();
                    x.TransformPoint(b.OffsetX, b.OffsetY, out r.X, out r.Y);
                }

                PointD s = deviceMapper.MapPoint(m.X + r.X, m.Y + r.Y);
                if (a.NeedsNewRun(e, g, i, s.Y))
                {
                    PointD t = a.GetOrigin();
                    if (Math.Abs(s.X - t.X) <= 32767d &&
                        Math.Abs(s.Y - t.Y) <= 32767d)
                    {
                        p = r.X;
                        return s;
                    }
                }
                else
                {
                    if (Math.Abs(s.X - a.GetLastOffset()) <= 2147483647d)
                    {
                        p = r.X;
                        return s;
                    }
                }
            }

            if (a == fillBuffer)
            {
                FlushFillBuffer();
            }
            else
            {
                FlushStrokeBuffer();
            }
        }

        a.SetSource(b);
        p = 0;
        return deviceMapper.MapPoint(m.X, m.Y);
    }

    //

    private static bool AreSoftMasksEqual(object a, AffineMatrix3 b, object e, AffineMatrix3 g)
    {
        // Compares two soft masks together with their regions. Identical references, or two equal
        // dictionaries, go on to compare the regions by reference or IsEqualTo. Null against
        // non-null, or a dictionary against a non-dictionary, is unequal.
        if (a == e)
        {
            if (a == null)
            {
                return true;
            }
        }
        else
        {
            DictAtom l = a as DictAtom;
            DictAtom n = e as DictAtom;
            if (l != null)
            {
                if (!Atom.AreEqual(l, n))
                {
                    return false;
                }
            }
            else
            {
                if (n != null) return false;

                var r = a as ImageData;
                var p = e as ImageData;
                if (r == null) return p == null;
                if (p == null) return false;
            }
        }

        return ReferenceEquals(b, g) || (b != null && g != null && b.IsEqualTo(g));
    }
    //

    protected override string HandleSoftMask(object a, AffineMatrix3 b)
    {
        // Switches the current state's soft mask; an unchanged mask goes straight to the base.
        // Otherwise output is flushed, the old mask's range is closed, and the new mask's content
        // is prepared without being drawn. A form group is run into a FormCommand, and a bitmap
        // mask becomes a pending stream that fills its rectangle. A mask needing transparency gets
        // a separate committedStream; otherwise drawing continues in currentStream.
        FormCommand e;
        ImageData g;
        StreamObject i;
        ColorResolver m = GetCurrentState();
        if (AreSoftMasksEqual(a, b, m.GetTag(), m.GetTagRegion()))
        {
            return base.HandleSoftMask(a, b);
        }

        FlushPath();
        FlushFillBuffer();
        FlushCurrentStream();

        if (m.GetColorSpace() != null)
        {
            if (!m.GetHasTransparency())
            {
                m.GetColorSpace().SetIndex(currentStream.commandCount);
            }
            m.SetColorSpace(null);
            m.SetHasTransparency(false);
        }

        bool x;
        if (a is DictAtom t)
        {
            nint r = t.GetHandle();
            // A mask seen before reuses its FormCommand; a null one means no mask.
            if (commandsByHandle.TryGetValue(r, out e))
            {
                if (e == null)
                {
                    committedStream = currentStream;
                }
                else if (e.HasPendingShading() && committedStream == currentStream)
                {
                    committedStream = new ContentStream();
                }
                return base.HandleSoftMask(a, b);
            }

            ResourceResolver y = GetResources();
            i = y.ToResourceObject(t[ManifestStrings.ResolveString(-42045504)]) as StreamObject;
            // Masks whose group is not a form XObject, or that have no subtype name, are
            // remembered as unusable.
            if (!IsFormXObject(i))
            {
                commandsByHandle[r] = null;
                committedStream = currentStream;
                return base.HandleSoftMask(a, b);
            }

            NameAtom kind = y.GetResource(t[ManifestStrings.ResolveString(-42045496)]) as NameAtom;
            if (kind == null)
            {
                commandsByHandle[r] = null;
                committedStream = currentStream;
                return base.HandleSoftMask(a, b);
            }

            string text = kind.Text;
            // One subtype runs the group with the primary caches. The next runs it with the
            // secondary ones and reuses a primary result only when that result has the stroke
            // flag. Any other subtype is unusable.
            if (text == ManifestStrings.ResolveString(-42051182))
            {
                e = new FormCommand();
                if (!formStates.TryGetValue(i.ObjectId, out e.formState))
                {
                    bool v = usingSecondaryCache;
                    usingSecondaryCache = false;
                    // The group's content ends up on e through RunFormContent's mask branch.
                    HandleFormXObject(i, GetCurrentState().ResetComponentIndex(), e);
                    usingSecondaryCache = v;
                }
                else if (e.GetStoredObject().GetKind() > 0 || e.pendingStream != null)
                {
                    if (i.Content is DictAtom d)
                    {
                        // A cached group reads its form matrix again from the resolved key.
                        e.FormMatrix = ReadMatrix(d[ManifestStrings.ResolveString(-42045357)]);
                    }
                }
            }
            else if (text == ManifestStrings.ResolveString(-42045509))
            {
                e = new FormCommand();
                if (!formStatesSecondary.TryGetValue(i.ObjectId, out e.formState) &&
                    (!formStates.TryGetValue(i.ObjectId, out e.formState) || !e.HasPendingStroke()))
                {
                    bool v = usingSecondaryCache;
                    usingSecondaryCache = true;
                    HandleFormXObject(i, GetCurrentState().ResetComponentIndex(), e);
                    usingSecondaryCache = v;
                }
                else if (e.GetStoredObject().GetKind() > 0 || e.pendingStream != null)
                {
                    if (i.Content is DictAtom d)
                    {
                        e.FormMatrix = ReadMatrix(d[ManifestStrings.ResolveString(-42045357)]);
                    }
                }
            }
            else
            {
                commandsByHandle[r] = null;
                committedStream = currentStream;
                return base.HandleSoftMask(a, b);
            }

            // The FormCommand is stored only when it has content; otherwise null marks the mask as
            // unusable.
            commandsByHandle[r] = (e.pendingStream != null || e.GetStoredObject().GetKind() > 0) ? e : null;
            x = e.HasPendingShading();
        }
        else
        {
            g = a as ImageData;
            if (g == null || g.data.GetKind() <= 0)
            {
                committedStream = currentStream;
                return base.HandleSoftMask(a, b);
            }

            // A bitmap mask fills its width by height rectangle with the bitmap in a fresh layer
            // stack, flipped by (1, 0, 0, -1, 0, height). The flagged command is kept as
            // pendingStream for FlushPendingState.
            VectorPath.RectSegment bounds = new VectorPath.RectSegment(0, 0, g.width, g.height);
            DrawContext context = new DrawContext(1)
            {
                transform = new AffineMatrix3(),
                path = new LayerStack()
            };
            FillDescriptor p = context.path.AddElement(out context.index);
            switch (interpolationMode)
            {
                case Colour.Aliased:
                    p.SetFillKind(PaintKind.AliasedBitmap);
                    break;

                case Colour.AntiAliased:
                    p.SetFillKind(PaintKind.AntiAliasedBitmap);
                    break;

                default:
                    p.SetFillKind(g.smoothed ? PaintKind.AntiAliasedBitmap : PaintKind.AliasedBitmap);
                    break;
            }
            p.SetPatternRef(g.data);
            p.SetTransform(new AffineMatrix3(1, 0, 0, -1, 0, g.height));
            coordinateMapper.ApplyTransform(p.GetTransform());
            EmitRectangle(ref context, PaintMode.Fill, bounds);

            DrawCommand s = new DrawCommand();
            s.SetFlagged(true);
            s.SetTransform(BuildPathObject(context.path, null, out TransformState state));
            s.SetFill(state);
            s.ResetStroke();
            g.pendingStream = new ContentStream();
            g.pendingStream.Append(s);
            x = true;
        }

        // Without transparency, drawing returns to currentStream; otherwise a new collecting
        // stream is created if none exists.
        if (!x)
        {
            committedStream = currentStream;
        }
        else if (committedStream == currentStream)
        {
            committedStream = new ContentStream();
        }
        return base.HandleSoftMask(a, b);
    }
    //

    public void AppendPathOperation()
    {
        // Queues the current path as a clip. A path that reduces to a rectangle is dropped when an
        // existing entry already passes FitsWithin for it. Otherwise pending drawing is flushed
        // and an entry is added with the region matrix and the path, or its rectangle, translated
        // by the current point.
        PendingOperation b;
        VectorPath e = GetPathBuilder();
        if (e.SegmentCount() <= 0)
        {
            return;
        }

        Rectangle2 g;
        AffineMatrix3 i, m;
        bool p;
        PointD r;
        int count;

        i = GetGraphicsState().TakeRegion(out p);
        m = GetGraphicsState().GetRegion();
        r = currentPoint;

        // A path that does not start with an anchored segment is relative to the current point, so
        // the point is first moved into the region's space.
        if (!(e[0] is VectorPath.AnchoredSegment))
        {
            AdjustTransform(m, baseTransform, ref r);
        }

        g = e.ToRectangle(r);
        if (g != null)
        {
            AffineMatrix3 s = null;
            count = pendingOps.Count;
            while (count > 0)
            {
                b = pendingOps[--count];
                if (b.path != null && b.path.FitsWithin(b.startMatrix, i, ref s, g))
                {
                    return;
                }
            }
        }

        FlushPath();
        FlushFillBuffer();
        b = new PendingOperation();
        b.matrix = m.Clone();
        // When TakeRegion reports true through p, the start matrix is copied, or shares the copy
        // of m when it is m itself.
        b.startMatrix = !p ? i : (ReferenceEquals(i, m) ? b.matrix : i.Clone());

        if (g == null)
        {
            b.path = e.CloneTranslated(r);
        }
        else
        {
            e = new VectorPath();
            e.AddRectangle(g.X, g.Y, g.Width, g.Height);
            b.path = e;
        }

        pendingOps.Add(b);
    }
    //

    private void FinishTextObject()
    {
        // Ends a text object. Non-clip text discards clip glyphs. Clip text turns the collected
        // glyph records into one clip entry with identity transfer.
        if (skipNextClose)
        {
            skipNextClose = false;
            return;
        }

        if ((GetGraphicsState().GetAlgorithm() & ColorAlgorithm.Clip) == 0)
        {
            fillPending = false;

            strokeBuffer.Reset(true);
            pendingFormObjects.Clear();
            return;
        }

        //

        FlushStrokeBuffer();

        if (fillPending)
        {
            FlushFillBuffer();
        }
        if (pendingFormObjects.Count <= 0) return;

        PendingOperation a = new PendingOperation();
        a.startMatrix = GetGraphicsState().GetCombinedRegion();
        a.matrix = new AffineMatrix3();

        // One record is used as it is; several are drawn in one stream with fill and stroke reset,
        // and that stream is encoded once.
        if (pendingFormObjects.Count == 1)
        {
            a.streamObject = pendingFormObjects[0];
        }
        else
        {
            ContentStream b = new ContentStream();
            for (int e = 0; e < pendingFormObjects.Count; e++)
            {
                DrawCommand g = new DrawCommand();
                g.SetTransform(pendingFormObjects[e]);
                g.ResetFill();
                g.ResetStroke();

                b.Append(g);
            }

            a.streamObject = b.CreateObject(pdfWriter, ++objectCounter);
            RegisterPathObject(ref pathObjects, ref a.streamObject);
        }

        a.transfer.Reset();
        pendingOps.Add(a);
        pendingFormObjects.Clear();
    }
    //

    private void ClearPendingOps(bool a)
    {
        // Removes clip entries: all of them when a is set, otherwise those of the current state.
        // Pending drawing is flushed first so it stays inside the clips. Each removed clip's range
        // end is lowered to its checkpoint's command count, never below 1; for example 65535 with
        // 7 commands becomes 7, and with 0 commands becomes 1.
        int a8 = a ? 0 : GetCurrentState().GetComponentIndex();
        if (a8 >= pendingOps.Count) return;

        FlushPath();
        FlushFillBuffer();

        for (int b = a8; b < pendingOps.Count; b++)
        {
            PendingOperation f = pendingOps[b];
            if (f.stream != null &&
                f.checkpoint != null &&
                f.stream.GetIndex() > f.checkpoint.commandCount)
            {
                f.stream.SetIndex(Math.Max((ushort)1, f.checkpoint.commandCount));
            }
        }

        pendingOps.RemoveRange(a8, pendingOps.Count - a8);
    }
    //

    private string RenderShading(ContentStreamParserBase a)
    {
        // Rasterises the shading named by the next operand and fills it as a rectangle in path.
        // The pixel area is the shading's bounding box, narrowed by pending clips or widened to
        // the page when absent; resolution starts at 96 and follows the region's scale. Results
        // are cached per shading handle, and per region for shadings drawn at several sizes. A
        // missing operand or resource returns a message; an empty visible area returns null.
        PatternCommand j6 = new PatternCommand();
        Rectangle2 e, i, m;
        AffineMatrix3 g;
        ColorOptions p;
        double r, s, v, x;
        AtomReference t;

        // Side limits used when adjusting the resolution below.
        const double z = 12;
        const double c7 = 792;

        if (!a.TryReadName(out string name))
        {
            return ManifestStrings.ResolveString(-42058371);
        }

        t = GetResources().GetResourceInfo(PdfResourceKind.Shading, name);
        if (t == null)
        {
            return ManifestStrings.ResolveString(-42058428);
        }

        CacheKey l = new CacheKey(t.GetSource() != null ? t.GetSource().GetHandle() : t.GetAtom().GetHandle());
        // An entry that has a region list is not a final result; its regions are searched below.
        if (!cachedRenders.TryGetValue(l, out j6.render) || j6.render.regions != null)
        {
            DictAtom d8 = (t.GetSource() != null ? t.GetSource().Content : t.GetAtom()) as DictAtom;
            if (d8 == null)
            {
                return null;
            }

            m = ReadRectangle(d8[ManifestStrings.ResolveString(-42045524)]);
            if (m != null)
            {
                // Degenerate boxes are cached as empty results.
                if (m.Width <= 0 || m.Height <= 0)
                {
                    if (j6.render.regions == null)
                    {
                        cachedRenders[l] = j6.render;
                    }
                    return null;
                }
            }

            e = m;
            i = e;
            p = GetGraphicsState();
            if (pendingOps.Count > 0)
            {
                // Clip bounds narrow the area when the box is missing, is at least 144 wide or
                // high, or the shading already has regions.
                if (j6.render.regions != null || e == null || e.Width >= 144 || e.Height >= 144)
                {
                    e = null;
                    // Visits the newest entry first and then the others from the oldest up; with
                    // three entries the order is 2, 0, 1.
                    int gi0 = pendingOps.Count - 1;
                    do
                    {
                        PendingOperation gk0 = pendingOps[gi0];
                        if (gk0.path != null)
                        {
                            // Each clip's bounds are taken in the current region's space by
                            // composing the inverse of the region with the clip's start matrix.
                            g = p.TakeRegion(out bool kk0);
                            if (g.IsEqualTo(gk0.startMatrix))
                            {
                                g = null;
                            }
                            else
                            {
                                AffineMatrix3 cl0 = kk0 ? g.Clone() : g;
                                cl0.Invert(); // preserve scale and rotation
                                g = new AffineMatrix3(cl0, gk0.startMatrix);
                            }

                            Rectangle2 ql0 = gk0.path.ComputeBounds(g, default(PointD));
                            if (ql0 == null || ql0.Width <= 0 || ql0.Height <= 0)
                            {
                                // An empty clip or intersection means nothing shows, so nothing is
                                // drawn.
                                return null;
                            }
                            if (i == null)
                            {
                                i = ql0;
                            }
                            else
                            {
                                i = Rectangle2.Intersect(i, ql0);
                                if (i == null || i.Width <= 0 || i.Height <= 0)
                                {
                                    return null;
                                }
                            }
                            // Once the area is under 144 on both sides it is accepted. If the
                            // shading has regions, the loop keeps narrowing i.
                            if (e == null && i.Width < 144 && i.Height < 144)
                            {
                                if (j6.render.regions == null)
                                {
                                    break;
                                }
                                e = i;
                            }
                        }

                        if (gi0 == pendingOps.Count - 1)
                        {
                            gi0 = 0;
                        }
                        else
                        {
                            gi0++;
                        }
                    }
                    while (gi0 < pendingOps.Count - 1);

                    if (e == null)
                    {
                        e = i;
                    }
                }
            }

            if (e == null) // instead, extend fill to context region
            {
                // A clipped region uses the whole page in device units; otherwise the page is
                // mapped back through the inverse region.
                if (p.GetRegion().IsClipped())
                {
                    e = new Rectangle2(0, 0, pageWidthPx, pageHeightPx);
                }
                else
                {
                    AffineMatrix3 t3i = p.GetRegion().Clone();
                    t3i.Invert();
                    e = new Rectangle2();
                    t3i.GetBounds(0, 0, pageWidthPx, pageHeightPx, out e.X, out e.Y, out e.Width, out e.Height);
                }
                if (e.Width <= 0 || e.Height <= 0)
                {
                    return null;
                }
            }

            r = 96;
            s = 96;
            // Example: width 6 and a region scale of 4 (v = 16) give r = 96 * min(132, 4) = 384.
            if (e.Width < z)
            {
                g = p.GetRegion();
                v = g.M11 * g.M11 + g.M12 * g.M12;
                if (v > 1)
                {
                    r *= Math.Min(c7 / e.Width, Math.Sqrt(v));
                }
            }
            else if (e.Width > c7)
            {
                g = p.GetRegion();
                v = g.M11 * g.M11 + g.M12 * g.M12;
                if (v < 1)
                {
                    r *= Math.Max(z / e.Width, Math.Sqrt(v));
                }
            }
            // Same rule for the height, using the region's second row.
            if (e.Height < z)
            {
                g = p.GetRegion();
                x = g.M21 * g.M21 + g.M22 * g.M22;
                if (x > 1)
                {
                    s *= Math.Min(c7 / e.Height, Math.Sqrt(x));
                }
            }
            else if (e.Height > c7)
            {
                g = p.GetRegion();
                x = g.M21 * g.M21 + g.M22 * g.M22;
                if (x < 1)
                {
                    s *= Math.Max(z / e.Height, Math.Sqrt(x));
                }
            }
            //
            v = 72 / r;
            // Pixel size in user units per axis; r = 96 gives 0.75.
            x = 72 / s;

            bool found = false;
            if (j6.render.regions != null)
            {
                for (int x0 = 0; x0 < j6.render.regions.Count; x0++)
                {
                    // Reuses a region that intersects the area and whose resolution times 1.25
                    // exceeds the one wanted; for example a stored 300 serves a wanted 250.
                    if (j6.render.regions[x0].bounds.Intersects(i) && j6.render.regions[x0].width * 1.25 > r && j6.render.regions[x0].height * 1.25 > s)
                    {
                        l.region = j6.render.regions[x0];
                        j6.render = cachedRenders[l];
                        found = true;
                        break;
                    }
                }
            }

            if (!found)
            {
                // k0 is true when the result belongs under the plain handle key.
                bool k0 = j6.render.regions != null || ReferenceEquals(m, e) || (m != null && NumericHelper.IsNearZeroSubnormal(m.X - e.X) && NumericHelper.IsNearZeroSubnormal(m.Y - e.Y) && NumericHelper.IsNearZeroSubnormal(m.Width - e.Width) && NumericHelper.IsNearZeroSubnormal(m.Height - e.Height));

                {
                    double h2i, i2i;
                    // Widens the area to whole pixels about its centre; the epsilon keeps exact
                    // multiples from rounding up. Example: width 10 at r = 96 is 13.33 pixels,
                    // rounded to 14, so the width becomes 10.5 and X moves left by 0.25.
                    h2i = Math.Ceiling(e.Width * r / 72 - 2.220446049250313E-16) * 72 / r;
                    if (h2i > e.Width)
                    {
                        e.X += (e.Width - h2i) / 2;
                        e.Width = h2i;
                    }
                    i2i = Math.Ceiling(e.Height * s / 72 - 2.220446049250313E-16) * 72 / s;
                    if (i2i > e.Height)
                    {
                        e.Y += (e.Height - i2i) / 2;
                        e.Height = i2i;
                    }
                }

                int flags = 0;
                if (p.IsCompensated()) flags |= 1;
                if (p.IsEnhanced()) flags |= 2;
                if (usingSecondaryCache) flags |= 4;

                nint u = nint.Zero;
                nint w = nint.Zero;
                bool ownsMask = false;
                XRect2 area = new XRect2();
                area.SetBounds(e.X, e.Y, e.Width, e.Height);

                int dx, dy;
                bool nl;
                CompactId cf0b;
                try
                {
                    string fi0 = document.ReadTextLine(flags, null, p.GetRenderingIntent(), t.GetSource(), t.GetAtom(), r, s, area, out dx, out dy, out nl, out u, out w, out int q4, out ownsMask);
                    // Errors, sizes out of range, missing data or a mask with negative stride
                    // cache an empty result unless a region list exists, then return the message.
                    if (fi0 != null || dx <= 0 || dx > 65535 || dy <= 0 || dy > 65535 || u == nint.Zero || (w != nint.Zero && q4 < 0))
                    {
                        if (j6.render.regions == null)
                        {
                            cachedRenders[l] = j6.render;
                        }
                        return fi0;
                    }

                    BitmapEncoder2 sk0 = CreateImageInfo();
                    sk0.SetWidth((ushort)dx);
                    sk0.SetHeight((ushort)dy);

                    cf0b = sk0.Encode(pdfWriter, ++objectCounter, null, false, nl, u, (w != nint.Zero ? dx : nl ? 4 * dx : 3 * dx), w, q4);

                    RegisterStreamObject(ref streamObjects, ref cf0b);
                }
                finally
                {
                    if (u != nint.Zero)
                    {
                        NativeThingHandle.FreeData(u);
                    }
                    if (ownsMask && w != nint.Zero)
                    {
                        NativeThingHandle.FreeData(w);
                    }
                }

                // A result not keyed by the handle alone is added to the handle entry's region
                // list; this render is then stored under handle plus region, without a list.
                if (!k0)
                {
                    SizedRegion dn = new SizedRegion(r, s, e);
                    if (j6.render.regions != null)
                    {
                        j6.render.regions.Add(dn);
                    }
                    else
                    {
                        j6.render.regions = new List<SizedRegion>();
                        j6.render.regions.Add(dn);
                        cachedRenders[l] = j6.render;
                    }
                    j6.render.regions = null;
                    l.region = dn;
                }
                //
                j6.render.isTransparent = nl;
                // The scale maps pixels back to user units, and the offsets and extents give the
                // placed rectangle.
                j6.render.pixelWidth = (ushort)dx;
                j6.render.pixelHeight = (ushort)dy;
                j6.render.data = cf0b;
                j6.render.scaleX = v;
                j6.render.scaleY = x;
                j6.render.offsetX = e.X;
                j6.render.offsetY = e.Y;
                j6.render.extentX = e.Width;
                j6.render.extentY = e.Height;
                cachedRenders[l] = j6.render;
            }
        }

        if (j6.render.data.GetKind() <= 0)
        {
            return null;
        }

        //

        VectorPath.RectSegment k = new VectorPath.RectSegment(j6.render.offsetX, j6.render.offsetY, j6.render.extentX, j6.render.extentY);

        // Same placement choice as HandleImageXObject, with the render's scale and bottom offset
        // in the fill transform.
        j6.transform = null;
        g = GetGraphicsState().GetRegion();
        if (baseTransform == null)
        {
            if (g.IsDiagonal() && (!NumericHelper.IsNearZeroSubnormal(g.OffsetX) || !NumericHelper.IsNearZeroSubnormal(g.OffsetY)))
            {
                j6.transform = new AffineMatrix3(j6.render.scaleX, 0, 0, j6.render.scaleY, g.OffsetX + j6.render.offsetX, g.OffsetY + j6.render.GetOffsetBottom());
                k.X += g.OffsetX;
                k.Y += g.OffsetY;
                g = new AffineMatrix3();
            }
        }
        else if (!path.IsEmpty() && NumericHelper.IsNearZero(g.M11 - baseTransform.M11) && NumericHelper.IsNearZero(g.M12 - baseTransform.M12) && NumericHelper.IsNearZero(g.M21 - baseTransform.M21) && NumericHelper.IsNearZero(g.M22 - baseTransform.M22))
        {
            if (!NumericHelper.IsNearZeroSubnormal(g.OffsetX - baseTransform.OffsetX) || !NumericHelper.IsNearZeroSubnormal(g.OffsetY - baseTransform.OffsetY))
            {
                j6.transform = baseTransform.Clone();
                j6.transform.Invert();
                j6.transform.TransformPoint(g.OffsetX, g.OffsetY, out j6.transform.OffsetX, out j6.transform.OffsetY);

                k.X += j6.transform.OffsetX;
                k.Y += j6.transform.OffsetY;

                j6.transform.M11 = j6.render.scaleX;
                j6.transform.M12 = 0;
                j6.transform.M21 = 0;
                j6.transform.M22 = j6.render.scaleY;
                j6.transform.OffsetX += j6.render.offsetX;
                j6.transform.OffsetY += j6.render.GetOffsetBottom();
                g = baseTransform;
            }
        }

        if (j6.transform == null)
        {
            j6.transform = new AffineMatrix3(j6.render.scaleX, 0, 0, j6.render.scaleY, j6.render.offsetX, j6.render.GetOffsetBottom());
        }
        coordinateMapper.ApplyTransform(j6.transform);
        PaintAction nk = new PaintAction(j6.DrawPattern);
        DrawContext w5 = new DrawContext(GetGraphicsState().GetEffectiveScaleY())
        {
            transform = g,
            path = path
        };
        PrepareSegment(ref w5, PaintMode.Fill, ref currentPoint, false, ref baseTransform, ref lineWidth, nk);
        if (w5.index == 0) nk(ref w5);
        EmitRectangle(ref w5, PaintMode.Fill, k);

        if (j6.render.isTransparent)
        {
            hasPendingShading = true;
            pendingFlush = true;
        }
        hasPendingStroke = true;
        return null;
    }

    /// <summary>
    /// Paints once with the effective Y scale when both scales are equal. Otherwise the stroke uses
    /// the X scale and the fill the Y scale in separate passes, with their messages joined by a
    /// resolved separator.
    /// </summary>
    private string PaintWithMode(PaintMode a)
    {
        string e = null;

        ColorOptions b = GetGraphicsState();
        if (b.GetScaleX() == b.GetScaleY())
        {
            return PaintWithMode(a, b.GetEffectiveScaleY());
        }

        if ((a & PaintMode.Stroke) != 0)
        {
            e = PaintWithMode(PaintMode.Stroke, b.GetEffectiveScaleX());
        }
        if ((a & PaintMode.Fill) != 0)
        {
            string g = PaintWithMode(PaintMode.Fill, b.GetEffectiveScaleY());
            if (g != null)
            {
                e = e == null ? g : (e + ManifestStrings.ResolveString(-42045813) + g);
            }
        }
        return e;
    }

    /// <summary>
    /// Paints the current path with mode a at scale b. Pattern paints are rasterised over the
    /// path's bounds, plain ones use a color; a part that cannot get either is removed from a.
    /// Geometry goes into path, with EmitFont adding fill elements. Colors and bitmaps update the
    /// shading and stroke flags, and native raster buffers are freed in every case.
    /// </summary>
    private string PaintWithMode(PaintMode a, double b)
    {
        DrawContext e;
        PendingOperation g;
        Color32 i;
        string s, m = null;

        VectorPath p = GetPathBuilder();
        if (p == null || p.SegmentCount() <= 0)
        {
            return null;
        }

        ColorOptions r = GetGraphicsState();
        e = new DrawContext(b);
        try
        {
            bool s3 = false;
            if ((a & PaintMode.Stroke) != 0)
            {
                // The alternate name marks a pattern paint. The current point is moved into the
                // region's space at most once per call, tracked by s3.
                if (ReferenceEquals(r.GetSourceProfile(), ColorOptions.AlternateName))
                {
                    if (!s3 && !(p[0] is VectorPath.AnchoredSegment))
                    {
                        AdjustTransform(r.GetRegion(), baseTransform, ref currentPoint);
                        s3 = true;
                    }

                    m = RenderTextSpan(true, currentPoint, ref e.imageOutput);
                    if (m != null || !IsImageRectValid(ref e.imageOutput))
                    {
                        a &= ~PaintMode.Stroke;
                    }
                }
                else if (!TryGetStrokeColor(out e.imageOutput.colorSpace))
                {
                    a &= ~PaintMode.Stroke;
                }
            }

            if ((a & PaintMode.Fill) != 0)
            {
                if (ReferenceEquals(r.GetDestProfile(), ColorOptions.AlternateName))
                {
                    if (!s3 && !(p[0] is VectorPath.AnchoredSegment))
                    {
                        AdjustTransform(r.GetRegion(), baseTransform, ref currentPoint);
                        s3 = true;
                    }

                    s = RenderTextSpan(false, currentPoint, ref e.imageInput);
                    if (s != null)
                    {
                        if (m == null) m = s; else m += ManifestStrings.ResolveString(-42045813) + s;
                        a &= ~PaintMode.Fill;
                    }
                    else if (!IsImageRectValid(ref e.imageInput))
                    {
                        a &= ~PaintMode.Fill;
                    }
                }
                else if (!TryGetFillColor(out e.imageInput.colorSpace))
                {
                    a &= ~PaintMode.Fill;
                }
            }
            if ((a & PaintMode.FillAndStroke) == 0)
            {
                return m;
            }

            g = null;
            // A plain fill of an empty path can reuse the newest unencoded clip when it has the
            // same matrix and path. The fill is then flushed at once and its record becomes that
            // clip's geometry.
            if ((a & PaintMode.FillAndStroke) == PaintMode.Fill &&
                path.IsEmpty() &&
                pendingOps.Count > 0)
            {
                g = pendingOps[pendingOps.Count - 1];
                if (g.streamObject.GetKind() > 0 ||
                    !r.GetRegion().IsEqualTo(g.matrix))
                {
                    g = null;
                }
                else
                {
                    if (!s3 && !(p[0] is VectorPath.AnchoredSegment))
                    {
                        AdjustTransform(r.GetRegion(), baseTransform, ref currentPoint);
                        s3 = true;
                    }
                    if (!g.path.MatchesPath(p, currentPoint))
                    {
                        g = null;
                    }
                }
            }

            //

            e.transform = r.GetRegion();
            e.path = path;

            int v = path.GetFrameCount();

            // EmitFont adds the fill element; stroke styles come from EnsureFontObject, which
            // PrepareSegment calls.
            PaintPath(a, p, ref currentPoint, s3, ref e, ref baseTransform, ref lineWidth, new PaintAction(EmitFont));

            // The flags are updated only when something was added and at least one is still clear.
            // R below 255 sets shading and G, B or A below 255 sets stroke; a bitmap sets stroke,
            // plus shading when interpolated.
            if (!hasPendingShading || !hasPendingStroke)
            {
                if (path.GetFrameCount() > v)
                {
                    if ((a & PaintMode.Stroke) != 0)
                    {
                        if (e.imageOutput.dataHandle == nint.Zero)
                        {
                            i = e.imageOutput.colorSpace;
                            if (i.R < 255)
                            {
                                hasPendingShading = true;
                            }
                            if (i.G < 255 || i.B < 255 || i.A < 255)
                            {
                                hasPendingStroke = true;
                            }
                        }
                        else
                        {
                            hasPendingStroke = true;
                            if (e.imageOutput.interpolated)
                            {
                                hasPendingShading = true;
                            }
                        }
                    }
                    if ((a & PaintMode.Fill) != 0)
                    {
                        if (!hasPendingShading || !hasPendingStroke)
                        {
                            if (e.imageInput.dataHandle == nint.Zero)
                            {
                                i = e.imageInput.colorSpace;
                                if (i.R < 255)
                                {
                                    hasPendingShading = true;
                                }
                                if (i.G < 255 || i.B < 255 || i.A < 255)
                                {
                                    hasPendingStroke = true;
                                }
                            }
                            else
                            {
                                hasPendingStroke = true;
                                if (e.imageInput.interpolated)
                                {
                                    hasPendingShading = true;
                                }
                            }
                        }
                    }
                }
            }

            if (g != null)
            {
                // Passing false keeps this clip out of CommitPendingOps, so it is not built twice.
                g.streamObject = FlushPath(false, out g.transfer);
            }
        }
        finally
        {
            if (e.imageOutput.dataHandle != nint.Zero)
            {
                NativeThingHandle.FreeData(e.imageOutput.dataHandle);
            }
            if (e.imageOutput.ownsHandle && e.imageOutput.maskHandle != nint.Zero)
            {
                NativeThingHandle.FreeData(e.imageOutput.maskHandle);
            }

            if (e.imageInput.dataHandle != nint.Zero)
            {
                NativeThingHandle.FreeData(e.imageInput.dataHandle);
            }
            if (e.imageInput.ownsHandle && e.imageInput.maskHandle != nint.Zero)
            {
                NativeThingHandle.FreeData(e.imageInput.maskHandle);
            }
        }

        return m;
    }
    /// <summary>
    /// A raster result needs data, sides in 1..65535, and non-negative bits whenever a mask is
    /// present.
    /// </summary>
    private static bool IsImageRectValid(ref DrawContext.ImageHandle a)
    {
        return a.dataHandle != nint.Zero && a.width > 0 && a.width <= 65535 && a.height > 0 && a.height <= 65535 && (a.maskHandle == nint.Zero || a.bitsPerComponent >= 0);
    }

    /// <summary>
    /// Rasterises the stroke paint (a true) or the fill paint over the path's bounds at 96 by 96.
    /// Strokes widen the bounds by the line width, multiplied by the miter scale for Miter joins
    /// with scale above 1. The raster is placed at scale 0.75, its origin aligned to the top of the
    /// area: originY = Y + Height - 0.75 * height. Bounds that cannot be computed, or an empty fill
    /// area, return null with nothing rendered.
    /// </summary>
    private string RenderTextSpan(bool a, PointD b, ref DrawContext.ImageHandle e)
    {
        Rectangle2 g;
        ColorOptions i = GetGraphicsState();
        int m;
        double p;

        AffineMatrix3 t = i.GetRegion();
        g = GetPathBuilder().ComputeBounds(t, b);
        if (g == null) return null;

        double v;
        double x = a ? i.GetTolerance() : 0d;

        if (x > 0)
        {
            v = i.GetFlags() != BlendMode.Miter || !(i.GetScale() > 1) ? x : x * i.GetScale();

            if (t == null)
            {
                g.Width += v;
                g.Height += v;
                p = v / 2;
                g.X -= p;
                g.Y -= p;
            }
            else
            {
                // With a transform, each side grows by the width times the larger coefficient for
                // that axis, half on each side.
                p = v * Math.Max(Math.Abs(t.M11), Math.Abs(t.M21));
                g.Width += p;
                g.X -= p / 2;
                p = v * Math.Max(Math.Abs(t.M12), Math.Abs(t.M22));
                g.Height += p;
                g.Y -= p / 2;
            }
        }
        else if (g.Width <= 0 || g.Height <= 0) return null;

        double u;
        m = 0;
        if (i.IsCompensated()) m |= 1;
        if (i.IsEnhanced()) m |= 2;
        if (usingSecondaryCache) m |= 4;
        // Rounded to whole 96-per-72 pixels; for example width 7 is 9.33 pixels, rounded to 10, so
        // the width becomes 7.5 and X moves left by 0.25.
        u = Math.Ceiling(g.Width * 96 / 72 - 2.220446049250313E-16) * 72 / 96;
        if (u > g.Width)
        {
            g.X += (g.Width - u) / 2;
            g.Width = u;
        }
        u = Math.Ceiling(g.Height * 96 / 72 - 2.220446049250313E-16) * 72 / 96;
        if (u > g.Height)
        {
            g.Y += (g.Height - u) / 2;
            g.Height = u;
        }

        XRect2 area = new XRect2();
        area.SetBounds(g.X, g.Y, g.Width, g.Height);

        string s;
        if (a)
        {
            s = document.ReadTextRun(m, null, i.GetRenderingIntent(), i.GetSourceProfile(), i.GetSourceValues(), i.GetSourceSpace().GetSource(), i.GetSourceSpace().GetAtom(), 96, 96, area, out e.width, out e.height, out e.interpolated, out e.dataHandle, out e.maskHandle, out e.bitsPerComponent, out e.ownsHandle);
        }
        else
        {
            s = document.ReadTextRun(m, null, i.GetRenderingIntent(), i.GetDestProfile(), i.GetDestValues(), i.GetDestSpace().GetSource(), i.GetDestSpace().GetAtom(), 96, 96, area, out e.width, out e.height, out e.interpolated, out e.dataHandle, out e.maskHandle, out e.bitsPerComponent, out e.ownsHandle);
        }
        if (s != null) return s;
        e.scaleX = 0.75;
        e.scaleY = 0.75;
        e.originX = g.X;
        e.originY = g.Y + g.Height - e.scaleY * e.height;
        return null;
    }
    //

    private void PaintPath(PaintMode a, VectorPath b, ref PointD e, bool g, ref DrawContext i, ref AffineMatrix3 m, ref double p, PaintAction r)
    {
        // Walks the path's segments into i.path. A move ends the open subpath and starts another.
        // The first drawing segment runs PrepareSegment, where g says whether the point still
        // needs moving into the new space. Lines are dashed for pure strokes, curves go to
        // EmitBezierCurve and rectangles to EmitRectangle. e follows each segment's end, and the
        // last subpath is closed at the end.
        VectorPath.ISegment s;
        double t, v;
        double[] x = null;
        bool y = false;
        CurveBuilder stage;
        bool prepared = false;
        ColorOptions n = null;
        double z = 0;
        v = 0;
        for (int b0 = 0; b0 < b.SegmentCount(); b0++)
        {
            s = b[b0];
            switch (s.GetKind())
            {
                case VectorPath.SegmentKind.MoveTo:
                    g = true;

                    y = false;

                    EmitPoint(ref i, a);
                    i.point.X = s.GetX();
                    i.point.Y = s.GetY();
                    break;

                case VectorPath.SegmentKind.LineTo:
                    {
                        if (!prepared)
                        {
                            prepared = true;
                            PrepareSegment(ref i, a, ref e, !g, ref m, ref p, r);
                        }
                        else if (y)
                        {
                            // After a dash ends in a gap, the next segment starts a new subpath at
                            // the current point.
                            y = false;

                            EmitPoint(ref i, a);
                            i.point.X = e.X;
                            i.point.Y = e.Y;
                        }

                        if (n == null)
                        {
                            n = GetGraphicsState();
                            // Dashing applies only to pure strokes. v is the sum of the
                            // non-negative dash entries and z the offset wrapped into 0..v.
                            // Example: dashes [3, 2] with offset 7 give v = 5 and z = 2; offset -1
                            // gives z = 4.
                            if ((a & PaintMode.FillAndStroke) == PaintMode.Stroke)
                            {
                                x = n.GetWeights();

                                if (x != null)
                                {
                                    int n9;
                                    for (n9 = 0; n9 < x.Length; n9++)
                                    {
                                        if (x[n9] >= 0)
                                        {
                                            v += x[n9];
                                        }
                                    }

                                    if (v > 0)
                                    {
                                        z = n.GetOffset() % v;
                                        if (z < 0)
                                        {
                                            z += v;
                                        }
                                    }
                                }
                            }
                        }

                        // Without a dash, one straight stage goes to the segment's end.
                        if (!(v > 0))
                        {
                            stage = i.path.AddStage();
                            stage.SetX(coordinateMapper.MapX(s.GetX()));
                            stage.SetY(coordinateMapper.MapY(s.GetY()));
                        }
                        else
                        {
                            // dirX and dirY are the unit direction and ni the segment length; from
                            // (0,0) to (3,4) they are 0.6, 0.8 and 5.
                            double nb = s.GetX() - e.X;
                            double ub = nb * nb;

                            double ne = s.GetY() - e.Y;
                            ne *= ne;

                            double dirX, dirY, nh;

                            double nf = ub + ne;
                            double ni = Math.Sqrt(nf);

                            dirX = Math.Sqrt(ub / nf);
                            if (s.GetX() < e.X) dirX = -dirX;
                            dirY = Math.Sqrt(ne / nf);
                            if (s.GetY() < e.Y) dirY = -dirY;

                            t = 0;
                            nh = 0;
                            double m8 = z;
                            double nk;
                            double nj = 0;
                            bool nl = false;

                            int nm = 0;

                            long nn = 0;

                            // Walks the dash entries starting at phase m8. t is the distance
                            // within the pattern and nh the length of the whole patterns already
                            // passed. Entries ending before the phase are skipped, an off span
                            // only advances, and an on span starts a subpath at t + nh and adds a
                            // stage at its end, stopping at the segment's end. Leaving the segment
                            // inside a gap sets y.
                            while (true)
                            {
                                if (x[nm] >= 0)
                                {
                                    nj += x[nm];
                                    nl = !nl;
                                }

                                if (++nm >= x.Length)
                                {
                                    nm = 0;
                                }

                                if (m8 >= nj)
                                {
                                    continue;
                                }

                                if (!nl)
                                {
                                    t += nj - m8;
                                    if (t >= v)
                                    {
                                        t -= v;
                                        nn++;
                                        nh = v * nn;
                                    }
                                    if (t + nh >= ni)
                                    {
                                        y = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    nk = t + nh;
                                    if (nk > 0)
                                    {
                                        EmitPoint(ref i, a);
                                        i.point.X = e.X + dirX * nk;
                                        i.point.Y = e.Y + dirY * nk;
                                    }

                                    t += nj - m8;
                                    if (t >= v)
                                    {
                                        t -= v;
                                        nn++;
                                        nh = v * nn;
                                    }
                                    nk = t + nh;
                                    stage = i.path.AddStage();
                                    if (nk >= ni)
                                    {
                                        stage.SetX(coordinateMapper.MapX(s.GetX()));
                                        stage.SetY(coordinateMapper.MapY(s.GetY()));

                                        break;
                                    }
                                    stage.SetX(coordinateMapper.MapX(e.X + dirX * nk));
                                    stage.SetY(coordinateMapper.MapY(e.Y + dirY * nk));
                                }

                                m8 = nj = 0;
                            }
                        }
                        break;
                    }

                case VectorPath.SegmentKind.CurveTo:
                    {
                        if (!prepared)
                        {
                            prepared = true;
                            PrepareSegment(ref i, a, ref e, !g, ref m, ref p, r);
                        }
                        else if (y)
                        {
                            y = false;

                            EmitPoint(ref i, a);
                            i.point.X = e.X;
                            i.point.Y = e.Y;
                        }

                        EmitBezierCurve(e, (VectorPath.CurveToSegment)s, i.path);
                        break;
                    }

                case VectorPath.SegmentKind.Rectangle:
                    {
                        if (!prepared)
                        {
                            prepared = true;
                            PrepareSegment(ref i, a, ref e, false, ref m, ref p, r);
                        }
                        y = false;

                        EmitRectangle(ref i, a, (VectorPath.RectSegment)s);

                        break;
                    }
            }

            // e tracks the end of the segment just handled.
            e.X = s.GetX();
            e.Y = s.GetY();
        }

        EmitPoint(ref i, a);
    }
    //

    private void PrepareSegment(ref DrawContext a, PaintMode b, ref PointD e, bool g, ref AffineMatrix3 i, ref double m, PaintAction p)
    {
        // Prepares context a before shapes are added. Drawing into the main path first flushes the
        // fill glyph buffer so the order is kept. If the path holds shapes under another scale or
        // transform, it is flushed and the indices reset. A fill whose index differs from
        // pendingCount applies the deferred closing pairs. Then i and m take the new transform and
        // scale, and the stroke style and fill element are created when missing.
        if (a.path == path)
        {
            FlushFillBuffer();
        }

        bool r = g && AdjustTransform(a.transform, i, ref e);

        if (!a.path.IsEmpty())
        {
            // With g, a point that had to be moved into new space starts a new batch. Otherwise a
            // null base compares through IsClipped and a set base through IsEqualTo.
            if ((a.scale != m && a.path == path) || (g ? r : i == null ? !a.transform.IsClipped() : !i.IsEqualTo(a.transform)))
            {
                if (a.path == path)
                {
                    FlushPath();
                }

                a.imageIndex = 0;

                a.index = 0;

                a.point = e;
            }
            else if ((b & PaintMode.Fill) != 0 && a.path == path)
            {
                if (pendingCount != (a.index != 0 ? a.index : p(ref a)))
                {
                    AddPendingPoints();
                }
            }
        }

        // IsClipped transforms are stored as null. Otherwise i becomes a copy, and an existing
        // instance is reused.
        if (a.transform.IsClipped())
        {
            i = null;
        }
        else if (i == null)
        {
            i = a.transform.Clone();
        }
        else if (!ReferenceEquals(a.transform, i))
        {
            a.transform.CopyTo(i);
        }

        m = a.scale;

        //

        if ((b & PaintMode.Stroke) != 0 && a.imageIndex == 0)
        {
            EnsureFontObject(ref a);
        }

        if ((b & PaintMode.Fill) != 0 && a.index == 0)
        {
            p(ref a);
        }
    }

    /// <summary>
    /// Moves point e from the space of b into the space of a by applying b and then the inverse of
    /// a. Returns false, leaving e unchanged, when the two are the same or equal, or when b is null
    /// and a IsClipped.
    /// </summary>
    private bool AdjustTransform(AffineMatrix3 a, AffineMatrix3 b, ref PointD e)
    {
        if (ReferenceEquals(b, a) || (b == null ? a.IsClipped() : b.IsEqualTo(a)))
        {
            return false;
        }

        if (b != null)
        {
            b.TransformPoint(e.X, e.Y, out e.X, out e.Y);
        }
        AffineMatrix3 i = a.Clone();
        i.Invert(); // preserve scale and rotation
        i.TransformPoint(e.X, e.Y, out e.X, out e.Y);
        return true;
    }

    /// <summary>
    /// Closes the open subpath of a when stages were added. For fills, a last point away from the
    /// start adds a closing stage, or, for fill plus stroke, is deferred into pendingPoints so the
    /// stroke stays open. A frame holding the fill and stroke indices and the mapped start point is
    /// then pushed.
    /// </summary>
    private void EmitPoint(ref DrawContext a, PaintMode b)
    {
        if (a.path.GetPendingStageCount() <= 0)
        {
            return;
        }

        PointD e = coordinateMapper.MapPoint(a.point.X, a.point.Y);
        if ((b & PaintMode.Fill) != 0)
        {
            PointD g = a.path.GetLastStageValue();
            if (!NumericHelper.IsNearZeroSubnormal(g.X - e.X) ||
                !NumericHelper.IsNearZeroSubnormal(g.Y - e.Y))
            {
                if ((b & PaintMode.Stroke) != 0)
                {
                    pendingPoints.Add(g);
                    pendingPoints.Add(e);
                    pendingCount = a.index;
                }
                else
                {
                    a.path.AddStage().SetPoint(e);
                }
            }
        }
        a.path.PushFrameFull(a.index, 0, a.imageIndex, e);
    }

    /// <summary>
    /// Finds or adds the stroke style for a. Solid colors reuse a style with matching width, color,
    /// join and caps; bitmaps always add a new one. Miter joins also store the miter scale as fixed
    /// point. Returns the style index.
    /// </summary>
    private int EnsureFontObject(ref DrawContext a)
    {
        ColorOptions b = GetGraphicsState();
        double e = coordinateMapper.ScaleLength(b.GetTolerance());
        if (a.imageOutput.dataHandle == nint.Zero)
        {
            a.imageIndex = a.path.FindSegmentIndex(e, a.imageOutput.colorSpace, b.GetFlags(), b.GetEngine(), b.GetEngine());
        }
        if (a.imageIndex <= 0)
        {
            PropertySet g = a.path.AddSegment(out a.imageIndex);
            g.SetZoom(e);
            EmitImageXObject(a.transform, ref a.imageOutput, g.GetBuffer());
            StrokeFlags2 i = g.GetStream();
            i.SetJoin(b.GetFlags());
            if (i.HasJoin(BlendMode.Miter))
            {
                g.SetTable(FixedPoint3.FromReal(b.GetScale()));
            }
            i.SetStartCap(b.GetEngine());
            i.SetEndCap(b.GetEngine());
            g.SetStream(i);
        }
        return a.imageIndex;
    }
    /// <summary>
    /// Adds a fill element for a's fill paint and returns its index; used as the PaintAction for
    /// plain paths.
    /// </summary>
    private int EmitFont(ref DrawContext a)
    {
        EmitImageXObject(a.transform, ref a.imageInput, a.path.AddElement(out a.index));
        return a.index;
    }
    /// <summary>
    /// Sets e to a solid color or to a bitmap record. A bitmap is encoded at its raster size and
    /// placed by the inverse of transform a, with the offset and scale from the raster result, such
    /// as 0.75 from RenderTextSpan.
    /// </summary>
    private void EmitImageXObject(AffineMatrix3 a, ref DrawContext.ImageHandle b, FillDescriptor e)
    {
        if (b.dataHandle == nint.Zero)
        {
            e.SetFillColor(b.colorSpace);
        }
        else
        {
            BitmapEncoder2 g = CreateImageInfo();
            g.SetWidth((ushort)b.width);
            g.SetHeight((ushort)b.height);

            BitmapEncoder2 r = g;
            PackedBitWriter s = pdfWriter;
            ChartAxisMapper t = this;
            CompactId i;
            ushort m = (ushort)(objectCounter + 1);
            t.objectCounter = m;
            // Row stride follows the CreateImageEntry rule: width with a mask, 4 × width with
            // alpha, 3 × width otherwise.
            i = r.Encode(s, m, null, false, b.interpolated, b.dataHandle, (b.maskHandle != nint.Zero) ? g.GetWidth() : (b.interpolated ? (4 * g.GetWidth()) : (3 * g.GetWidth())), b.maskHandle, b.bitsPerComponent);
            RegisterStreamObject(ref streamObjects, ref i);

            AffineMatrix3 m4 = a.Clone();
            m4.Invert();
            m4.SetOffset(b.originX, b.originY);
            if (b.scaleX != 1 || b.scaleY != 1)
            {
                m4.Scale(b.scaleX, b.scaleY);
            }
            coordinateMapper.ApplyTransform(m4);

            e.SetFillKind(PaintKind.AntiAliasedBitmap);
            e.SetPatternRef(i);
            e.SetTransform(m4);
        }
    }

    /// <summary>
    /// Adds a closed rectangle as its own subpath. It closes the previous subpath, starts at (X,
    /// Y), then stages through (X+W, Y), (X+W, Y+H), (X, Y+H) and back to (X, Y), all mapped, and
    /// closes it.
    /// </summary>
    private void EmitRectangle(ref DrawContext a, PaintMode b, VectorPath.RectSegment e)
    {
        EmitPoint(ref a, b);
        a.point.X = e.X;
        a.point.Y = e.Y;
        double g = coordinateMapper.MapX(e.X);
        double i = coordinateMapper.MapX(e.X + e.Width);
        double m = coordinateMapper.MapY(e.Y);
        double p = coordinateMapper.MapY(e.Y + e.Height);
        CurveBuilder r, s, t, v;
        r = a.path.AddStage();
        r.SetX(i);
        r.SetY(m);
        s = a.path.AddStage();
        s.SetX(i);
        s.SetY(p);
        t = a.path.AddStage();
        t.SetX(g);
        t.SetY(p);
        v = a.path.AddStage();
        v.SetX(g);
        v.SetY(m);
        EmitPoint(ref a, b);
    }
    /// <summary>
    /// Adds a cubic segment from a to e as quadratic stages. A cubic whose controls sit on its ends
    /// is a line and becomes one stage with its control at the midpoint; (0,0) to (4,8) gives
    /// control (2,4). One whose two quadratic control estimates agree becomes a single stage. Any
    /// other is split into four quadratics from ApproximateCubic, with on-curve points at the
    /// midpoints of successive controls.
    /// </summary>
    private void EmitBezierCurve(PointD a, VectorPath.CurveToSegment b, LayerStack e)
    {
        double g, i, m, p, r, s, t, v, x;
        if (NumericHelper.IsNearZeroSubnormal(b.Control1X - a.X))
        {
            if (NumericHelper.IsNearZeroSubnormal(b.Control2X - b.X) &&
                NumericHelper.IsNearZeroSubnormal(b.Control1Y - a.Y) &&
                NumericHelper.IsNearZeroSubnormal(b.Control2Y - b.Y))
            {
                CurveBuilder tmp1 = e.AddStage();
                tmp1.SetStraight(false);
                tmp1.SetControlX(coordinateMapper.MapX((3 * (b.Control1X + b.Control2X) - (a.X + b.X)) / 4));
                tmp1.SetControlY(coordinateMapper.MapY((3 * (b.Control1Y + b.Control2Y) - (a.Y + b.Y)) / 4));
                tmp1.SetX(coordinateMapper.MapX(b.X));
                tmp1.SetY(coordinateMapper.MapY(b.Y));
                return;
            }
        }
        else
        {
            if (!NumericHelper.IsNearZeroSubnormal(b.Control2X - b.X) &&
                !NumericHelper.IsNearZeroSubnormal(b.Control1Y - a.Y) &&
                !NumericHelper.IsNearZeroSubnormal(b.Control2Y - b.Y))
            {
                x = 2.220446049250313E-16 / StartTime;
                // (3 · control − end) / 2 estimates the quadratic control from each end; the two
                // estimates must agree relative to their distance from the ends, scaled by x.
                g = (3 * b.Control1X - a.X) / 2;
                i = (3 * b.Control2X - b.X) / 2;
                if (NumericHelper.IsNearZero((g - i) / Math.Min(Math.Abs(g - a.X), Math.Abs(i - b.X)) * x))
                {
                    m = (3 * b.Control1Y - a.Y) / 2;
                    p = (3 * b.Control2Y - b.Y) / 2;
                    if (NumericHelper.IsNearZero((m - p) / Math.Min(Math.Abs(m - a.Y), Math.Abs(p - b.Y)) * x))
                    {
                        CurveBuilder tmp2 = e.AddStage();
                        tmp2.SetStraight(false);
                        tmp2.SetControlX(coordinateMapper.MapX((g + i) / 2));
                        tmp2.SetControlY(coordinateMapper.MapY((m + p) / 2));
                        tmp2.SetX(coordinateMapper.MapX(b.X));
                        tmp2.SetY(coordinateMapper.MapY(b.Y));
                        return;
                    }
                }
            }
        }
        double y, q;
        CurveBuilder.ApproximateCubic(a.X, b.Control1X, b.Control2X, b.X, out y, out r, out s, out q);
        double z, u;
        CurveBuilder.ApproximateCubic(a.Y, b.Control1Y, b.Control2Y, b.Y, out z, out t, out v, out u);
        CurveBuilder tmp3 = e.AddStage();
        tmp3.SetStraight(false);
        tmp3.SetControlX(coordinateMapper.MapX(y));
        tmp3.SetControlY(coordinateMapper.MapY(z));
        tmp3.SetX(coordinateMapper.MapX((y + r) / 2));
        tmp3.SetY(coordinateMapper.MapY((z + t) / 2));
        CurveBuilder tmp4 = e.AddStage();
        tmp4.SetStraight(false);
        tmp4.SetControlX(coordinateMapper.MapX(r));
        tmp4.SetControlY(coordinateMapper.MapY(t));
        tmp4.SetX(coordinateMapper.MapX((r + s) / 2));
        tmp4.SetY(coordinateMapper.MapY((t + v) / 2));
        CurveBuilder tmp5 = e.AddStage();
        tmp5.SetStraight(false);
        tmp5.SetControlX(coordinateMapper.MapX(s));
        tmp5.SetControlY(coordinateMapper.MapY(v));
        tmp5.SetX(coordinateMapper.MapX((s + q) / 2));
        tmp5.SetY(coordinateMapper.MapY((v + u) / 2));
        CurveBuilder tmp6 = e.AddStage();
        tmp6.SetStraight(false);
        tmp6.SetControlX(coordinateMapper.MapX(q));
        tmp6.SetControlY(coordinateMapper.MapY(u));
        tmp6.SetX(coordinateMapper.MapX(b.X));
        tmp6.SetY(coordinateMapper.MapY(b.Y));
    }

    #endregion

    #region classes

    [StructLayout(LayoutKind.Auto)]
    internal partial struct RenderResources
    {
        /// <summary>
        /// Action-list nodes used by StartScaledPageContent and by label bindings in
        /// FlushCurrentStream; created once per interpreter.
        /// </summary>
        public readonly StopToken stopToken;
        public readonly PopAction popAction;
        public readonly VariableFunction variableFunction;
        public readonly FunctionCallNode functionCall;
        public readonly ExpressionResolver expressionResolver;
        public readonly GetMemberOperation getMember;
        private MemberSetBinding memberSetBinding;
        public readonly CallMethodOperator callMethod;

        public RenderResources(bool a)
        {
            stopToken = new StopToken();
            popAction = new PopAction();
            variableFunction = new VariableFunction();
            functionCall = new FunctionCallNode();
            expressionResolver = new ExpressionResolver();
            getMember = new GetMemberOperation();
            memberSetBinding = null;
            callMethod = new CallMethodOperator();
        }
        public MemberSetBinding GetMemberSetBinding()
        {
            // The binding is created on first request only.
            return memberSetBinding ?? (memberSetBinding = new MemberSetBinding());
        }
    }

    /// <summary>
    /// Paint action for a cached image. It adds a bitmap fill element for the entry with the chosen
    /// transform, and interpolationMode can override the entry's smoothing.
    /// </summary>
    private sealed class ImageCommand
    {
        public ChartAxisMapper owner;
        public ImageEntry entry;
        public AffineMatrix3 transform;
        internal int DrawImageSegment(ref DrawContext a)
        {
            FillDescriptor b = a.path.AddElement(out a.index);

            switch (owner.interpolationMode)
            {
                case Colour.Aliased:
                    b.SetFillKind(PaintKind.AliasedBitmap);
                    break;

                case Colour.AntiAliased:
                    b.SetFillKind(PaintKind.AntiAliasedBitmap);
                    break;

                default:
                    b.SetFillKind(entry.IsSmoothed() ? PaintKind.AntiAliasedBitmap : PaintKind.AliasedBitmap);
                    break;
            }

            b.SetPatternRef(entry.imageData.data);
            b.SetTransform(transform);
            return a.index;
        }
    }

    /// <summary>
    /// A bitmap record and its pixel size. As a soft mask it also holds the pending draw stream
    /// and, after FlushPendingState, the encoded record.
    /// </summary>
    private sealed class ImageData
    {
        public ushort width;
        public ushort height;
        public bool smoothed;
        public CompactId data;
        public ContentStream pendingStream;
        public RecordPointer storedObject;
    }

    /// <summary>
    /// Page geometry and the resolution used to render it. IncludeBounds grows MaxWidth and
    /// MaxHeight over the pages seen, ComputeScale picks Resolution from them, and ToDeviceUnits
    /// converts with that resolution.
    /// </summary>
    internal sealed class PageMetrics
    {
        public int Resolution;
        public double MaxWidth;
        public double MaxHeight;
        public double Left;
        public double Top;
        public double Width;
        public double Height;
        public int Rotation;

        /// <summary>
        /// Both sides at least 576 give 128. One side at least 576 with the other at most 144 gives
        /// 512; otherwise 73728 is divided by the other side, or for smaller boxes by the larger
        /// side, e.g. MaxWidth 300 and MaxHeight 200 give 245. Boxes of at most 1 by 1 get 73728.
        /// </summary>
        public void ComputeScale()
        {
            if (MaxWidth >= 576 && MaxHeight >= 576)
            {
                Resolution = 128;
            }
            else if (MaxWidth >= 576)
            {
                Resolution = MaxHeight <= 144 ? 512 : (int)(147456d / 2 / MaxHeight);
            }
            else if (MaxHeight >= 576)
            {
                Resolution = MaxWidth <= 144 ? 512 : (int)(147456d / 2 / MaxWidth);
            }
            else if (MaxWidth > 1 || MaxHeight > 1)
            {
                Resolution = (int)(147456d / 2 / (MaxWidth < MaxHeight ? MaxHeight : MaxWidth));
            }
            else
            {
                Resolution = 147456 / 2;
            }
        }

        public void ResetBounds()
        {
            MaxWidth = MaxHeight = 0;
        }

        /// <summary>
        /// Reads the page's box (b, else the crop box, else the media box) and its rotation
        /// normalised into 0..359, so -90 becomes 270. For 90 and 270 the sides are swapped before
        /// the maxima are raised.
        /// </summary>
        public void IncludeBounds(PageRef a, XRect2 b)
        {
            PathCursor e = (b ?? a.CropBox ?? a.MediaBox).ToBuilder();

            Left = e.GetLeft();
            Top = e.GetTop();
            Width = e.GetWidth();
            Height = e.GetHeight();

            Rotation = a.Rotation % 360;
            if (Rotation < 0)
            {
                Rotation += 360;
            }

            double g, i;

            switch (Rotation)
            {
                case 90: // rotate 90
                case 270: // rotate 270
                    g = Top;
                    i = Left;
                    break;

                default:
                    g = Left;
                    i = Top;
                    break;
            }

            if (MaxWidth < g)
            {
                MaxWidth = g;
            }
            if (MaxHeight < i)
            {
                MaxHeight = i;
            }
        }

        /// <summary>
        /// Rounds up with an epsilon so exact products stay unchanged: 128 × 612 = 78336.
        /// </summary>
        public int ToDeviceUnits(double a)
        {
            return (int)Math.Ceiling(Resolution * a - 2.220446049250313E-16);
        }
    }

    /// <summary>
    /// Paint action that fills with a cached shading bitmap.
    /// </summary>
    private sealed class PatternCommand
    {
        public CachedRender render;
        public AffineMatrix3 transform;
        internal int DrawPattern(ref DrawContext a)
        {
            FillDescriptor b = a.path.AddElement(out a.index);
            b.SetFillKind(PaintKind.AntiAliasedBitmap);
            b.SetPatternRef(render.data);
            b.SetTransform(transform);
            return a.index;
        }
    }

    /// <summary>
    /// Converts page coordinates to device values for one scale and page size; each subclass
    /// defines the mapping. The helper overloads wrap MapMatrix results in a TransformState, the
    /// first one starting from an identity affine map.
    /// </summary>
    private abstract class CoordinateMapper
    {
        protected int scaleFactor;
        protected double offsetX;
        protected double offsetY;
        public abstract void ApplyTransform(AffineMatrix3 p0);
        public abstract AffineMatrix3 MapMatrix(AffineMatrix3 p0, ref AffineMap p1);
        public abstract PointD MapPoint(double p0, double p1);
        public abstract double MapX(double p0);
        public abstract double MapY(double p0);
        public abstract double MapWidth(double p0);
        public abstract double MapHeight(double p0);

        protected CoordinateMapper(int a, double b, double e)
        {
            scaleFactor = a;
            offsetX = b;
            offsetY = e;
        }
        public double ScaleLength(double a)
        {
            return a * scaleFactor;
        }
        /// <summary>
        /// Clones a first, so the caller's matrix is not changed.
        /// </summary>
        public void ApplyTransform(AffineMatrix3 a, out TransformState b)
        {
            a = a.Clone();
            ApplyTransform(a);
            b = new TransformState(a);
        }
        public void MapMatrix(AffineMatrix3 a, out TransformState b)
        {
            AffineMap e = new AffineMap(1, 0, 0);
            b = new TransformState(MapMatrix(a, ref e));
        }
        public void MapMatrix(AffineMatrix3 a, ref AffineMap b, out TransformState e)
        {
            e = new TransformState(MapMatrix(a, ref b));
        }
    }

    /// <summary>
    /// A list of draw commands with its count. CreateObject encodes the block with that count, and
    /// Reset empties both so the stream can be reused.
    /// </summary>
    internal sealed class ContentStream
    {
        public readonly ExpressionBuilder commands;
        /// <summary>
        /// ClearPendingOps and the soft-mask code use this count as the end of a range.
        /// </summary>
        public ushort commandCount;

        public ContentStream()
        {
            commands = new ExpressionBuilder();
        }
        public void Reset()
        {
            commands.Reset();
            commandCount = 0;
        }
        public void Append(DrawCommand a)
        {
            commands.AppendItem(a);
            commandCount++;
        }
        public RecordPointer CreateObject(PackedBitWriter a, ushort b)
        {
            return commands.WriteBlock(a, b, commandCount);
        }
    }

    /// <summary>
    /// One clip entry. startMatrix and path describe the geometry and matrix is used for
    /// comparison; once materialised, it also holds its record, transfer, draw command and the
    /// stream whose count ends its range.
    /// </summary>
    private sealed class PendingOperation
    {
        public AffineMatrix3 startMatrix;
        public AffineMatrix3 matrix;
        public VectorPath path;
        public RecordPointer streamObject;
        public TransformState transfer;
        public DrawCommand stream;
        public ContentStream checkpoint;
    }

    /// <summary>
    /// Resolution per axis and user-space area of one shading render.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct SizedRegion
    {
        public double width;
        public double height;
        public Rectangle2 bounds;

        public SizedRegion(double a, double b, Rectangle2 e)
        {
            width = a;
            height = b;
            bounds = e;
        }
    }

    /// <summary>
    /// Cached shading raster: pixel size, record, pixel-to-user scale and placed rectangle. regions
    /// is used only on the entry keyed by the handle alone.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct CachedRender
    {
        public ushort pixelWidth;
        public ushort pixelHeight;
        public bool isTransparent;
        public CompactId data;
        public double scaleX;
        public double scaleY;
        public double offsetX;
        public double offsetY;
        public double extentX;
        public double extentY;
        public List<SizedRegion> regions;

        /// <summary>
        /// Y of the bitmap's bottom edge; offsetY 10, extentY 20, scaleY 0.75 and 24 pixels give
        /// 12.
        /// </summary>
        public double GetOffsetBottom()
        {
            return offsetY + extentY - scaleY * pixelHeight;
        }
    }

    /// <summary>
    /// Per-call painting context: stroke (imageOutput) and fill (imageInput) paint, their style and
    /// element indices, the subpath start, the transform and scale, and the target layer stack.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct DrawContext
    {
        public ImageHandle imageOutput;
        public ImageHandle imageInput;
        public int imageIndex;
        public int index;
        public PointD point;
        public AffineMatrix3 transform;
        public double scale;
        public LayerStack path;

        public DrawContext(double a)
        {
            imageOutput = default;
            imageInput = default;
            imageIndex = 0;
            index = 0;
            point = default;
            transform = null;
            scale = a;
            path = null;
        }

        /// <summary>
        /// One paint result: a solid color, or a raster with size, placement and native buffers
        /// that the painter frees.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        internal struct ImageHandle
        {
            public Color32 colorSpace;
            public double originX;
            public double originY;
            public double scaleX;
            public double scaleY;
            public int width;
            public int height;
            public bool interpolated;
            public nint dataHandle;
            public nint maskHandle;
            public int bitsPerComponent;
            public bool ownsHandle;
        }
    }

    /// <summary>
    /// Adds a fill element to the context and returns its index.
    /// </summary>
    private delegate int PaintAction(ref DrawContext a);
    /// <summary>
    /// Holds the default-color fill action used for clip geometry and the static field that caches
    /// its delegate.
    /// </summary>
    [Serializable]
    private sealed class GraphicsHelper
    {
        public static readonly GraphicsHelper instance = new GraphicsHelper();
        public static PaintAction cachedJob;
        internal int FillDefaultColor(ref DrawContext a)
        {
            a.path.AddElement(out a.index).SetFillColor(ColorResolver.DefaultColor());
            return a.index;
        }
    }
    /// <summary>
    /// Saved page geometry; CaptureState and RestoreState copy the box and rotation to and from
    /// PageMetrics.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    internal struct PageSnapshot
    {
        public PageRef document;
        public ContentStreamParserBase contents;
        public IDisposable disposable;
        public double left;
        public double top;
        public double width;
        public double height;
        public int rotation;
        public void CaptureState(PageMetrics a)
        {
            left = a.Left;
            top = a.Top;
            width = a.Width;
            height = a.Height;
            rotation = a.Rotation;
        }
        public void RestoreState(PageMetrics a)
        {
            a.Left = left;
            a.Top = top;
            a.Width = width;
            a.Height = height;
            a.Rotation = rotation;
        }
    }

    /// <summary>
    /// Shading cache key made of a handle and an optional region.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct CacheKey
    {
        public nint handle;
        public SizedRegion region;

        public CacheKey(nint a)
        {
            handle = a;
            region = default;
        }
        internal sealed class CacheKeyComparer : IComparer<CacheKey>
        {
            public readonly PointerComparer comparer;
            public CacheKeyComparer(PointerComparer a)
            {
                comparer = a;
            }
            /// <summary>
            /// Orders by handle first, then keys without a region before those with one, then by X,
            /// Y, width and height (skipped for the same bounds object), then by resolution.
            /// </summary>
            public int Compare(CacheKey a, CacheKey b)
            {
                int e = comparer.Compare(a.handle, b.handle);
                if (e != 0)
                {
                    return e;
                }

                Rectangle2 g = a.region.bounds;
                Rectangle2 i = b.region.bounds;
                if (g == null)
                {
                    return i == null ? 0 : -1;
                }
                else
                {
                    if (i == null)
                    {
                        return 1;
                    }
                }

                Comparer<double> m = Comparer<double>.Default;
                if (!ReferenceEquals(g, i))
                {
                    e = m.Compare(g.X, i.X);
                    if (e != 0)
                    {
                        return e;
                    }

                    e = m.Compare(g.Y, i.Y);
                    if (e != 0)
                    {
                        return e;
                    }

                    e = m.Compare(g.Width, i.Width);
                    if (e != 0)
                    {
                        return e;
                    }

                    e = m.Compare(g.Height, i.Height);
                    if (e != 0)
                    {
                        return e;
                    }
                }

                e = m.Compare(a.region.width, b.region.width);
                if (e != 0)
                {
                    return e;
                }

                return m.Compare(a.region.height, b.region.height);
            }
        }
    }

    /// <summary>
    /// Cached image with its ImageData, an optional separate mask, and flags. The accessors read
    /// and write through imageData, which Reset must create first.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct ImageEntry
    {
        public bool isInterpolated;
        public bool isShared;
        public ImageData imageData;
        public ImageData maskData;
        public ushort GetWidth()
        {
            return imageData.width;
        }
        public void SetWidth(ushort a)
        {
            imageData.width = a;
        }
        public ushort GetHeight()
        {
            return imageData.height;
        }
        public void SetHeight(ushort a)
        {
            imageData.height = a;
        }

        public bool IsSmoothed()
        {
            return imageData.smoothed;
        }
        public void SetSmoothed(bool a)
        {
            imageData.smoothed = a;
        }
        public void Reset()
        {
            imageData = new ImageData();
        }
    }

    /// <summary>
    /// Soft-mask form context holding the pending stream from the group run and a FormState.
    /// HasPendingShading reads needsTransparency and HasPendingStroke reads needsShading.
    /// </summary>
    private sealed class FormCommand : ContentInterpreter.FormContext
    {
        public ContentStream pendingStream;
        public FormState formState;
        public bool HasPendingShading()
        {
            return formState.needsTransparency;
        }
        public void SetPendingShading(bool a)
        {
            formState.needsTransparency = a;
        }
        public bool HasPendingStroke()
        {
            return formState.needsShading;
        }
        public void SetPendingStroke(bool a)
        {
            formState.needsShading = a;
        }
        public RecordPointer GetStoredObject()
        {
            return formState.formObject;
        }
        public void SetStoredObject(RecordPointer a)
        {
            formState.formObject = a;
        }
    }
    /// <summary>
    /// Result of one form run: the two flags and the encoded record.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct FormState
    {
        public bool needsTransparency;
        public bool needsShading;
        public RecordPointer formObject;
    }

    #endregion

    #endregion
}
