[System.ComponentModel.Category("Component")]
internal sealed partial class RecolorOperation : OperationBase
{
    /// <summary>
    /// Combined with blackPreservation by MergeBlackFlag into one value for both the parameter
    /// string and the profile key.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool preserveBlack;

    /// <summary>
    /// Created on the first AcquireHandle call and released and cleared by Dispose. RecolorHandle
    /// treats a null cache as disposed.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private RecolorOperation.RecolorCache cache;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool recolorAnnotations = true;

    /// <summary>
    /// Kept within 64..1000 by the SampleCount setter and passed to the processor with the other
    /// settings.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int sampleCount = 64;

    /// <summary>
    /// All four profile paths start with the same resolved string that SplitPipeList returns for
    /// null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string grayProfilePath = ManifestStrings.ResolveString(-42383800);

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string rgbProfilePath = ManifestStrings.ResolveString(-42383800);

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string cmykProfilePath = ManifestStrings.ResolveString(-42383800);

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string outputProfilePath = ManifestStrings.ResolveString(-42383800);

    /// <summary>
    /// The intent, the merged black mode and the four profile paths together form the key under
    /// which RecolorCache resolves handles.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private RenderingIntent2 renderingIntent = RenderingIntent2.RelativeColorimetric;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool allowContentIntent = true;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ColorModels.BlackPreservationMode blackPreservation = ColorModels.BlackPreservationMode.PreserveK;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private PreserveOptions preserveOptions = PreserveOptions.Standard;

    /// <summary>
    /// Must be set before RecolorItem or RecolorItems, which throw otherwise. It is added to a
    /// page's object collection when not already there, and its Content is the target passed when
    /// resolving handles.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ColorSpaceConverter destination;

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("RecolorOperation constructor.")]
    public RecolorOperation()
    {
    }

    /// <summary>
    /// Finalization passes false, so the cache commits its pipe map but does not detach handles.
    /// Those handles still fail afterwards, because the cache field is cleared.
    /// </summary>
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("RecolorOperation destructor.")]
    ~RecolorOperation()
    {
        Dispose(false);
    }

    /// <summary>
    /// Releases the cache before the base class. With disposing true, every RecolorHandle handed
    /// out loses its owner, so later Transform calls throw ObjectDisposedException.
    /// </summary>
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Dispose of the Operation.")]
    protected override void Dispose(bool disposing)
    {
        if (cache != null) {
            cache.ReleaseInstances(disposing);
            cache = null;
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the cache on first use. Returns null when the page cannot resolve a handle for the
    /// current settings. Settings that resolve to the same handle return the same RecolorHandle
    /// object.
    /// </summary>
    [System.ComponentModel.Category("Settings")]
    public RecolorOperation.RecolorHandle AcquireHandle(PageRef page, WebAlvetor.IG.Atoms.Atom key)
    {
        if (cache == null) {
            cache = new RecolorOperation.RecolorCache();
        }
        return cache.GetOrCreateInstance(this, page, key, destination.Content);
    }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Gets or sets a value indicating whether annotations are to be recolored.")]
    public bool RecolorAnnotations {
        get {
            return recolorAnnotations;
        }

        set {
            recolorAnnotations = value;
        }
    }

    /// <summary>
    /// The setter clamps the value: 10 becomes 64, 5000 becomes 1000, and 500 is kept.
    /// </summary>
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Gets or sets the number of type0 function samples to generate (between 64 and 1000).")]
    public int SampleCount {
        get {
            return sampleCount;
        }

        set {
            sampleCount = System.Math.Max(64, System.Math.Min(value, 1000));
        }
    }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Gets or sets the destination ColorSpace.")]
    public ColorSpaceConverter DestinationSpace {
        get {
            return destination;
        }

        set {
            destination = value;
        }
    }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The path to the default Gray ICC color profile.")]
    public string GrayProfilePath {
        get {
            return grayProfilePath;
        }

        set {
            grayProfilePath = value;
        }
    }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The path to the default RGB ICC color profile.")]
    public string RgbProfilePath {
        get {
            return rgbProfilePath;
        }

        set {
            rgbProfilePath = value;
        }
    }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The path to the default CMYK ICC color profile.")]
    public string CmykProfilePath {
        get {
            return cmykProfilePath;
        }

        set {
            cmykProfilePath = value;
        }
    }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("The path to the default ICC output color profile (for destination profile).")]
    public string OutputProfilePath {
        get {
            return outputProfilePath;
        }

        set {
            outputProfilePath = value;
        }
    }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Gets or sets the default rendering intent.")]
    public RenderingIntent2 RenderingIntent {
        get {
            return renderingIntent;
        }

        set {
            renderingIntent = value;
        }
    }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Gets or sets a value which determines if content in the PDF is allowed to override the default rendering intent.")]
    public bool AllowContentIntent {
        get {
            return allowContentIntent;
        }

        set {
            allowContentIntent = value;
        }
    }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Indicates how to preserve black during CMYK to CMYK recoloring operations.")]
    public ColorModels.BlackPreservationMode BlackPreservationMode {
        get {
            return blackPreservation;
        }

        set {
            blackPreservation = value;
        }
    }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Turns on or off Black Preservation. (See PreserveKOptions.)")]
    public bool PreserveBlack {
        get {
            return preserveBlack;
        }

        set {
            preserveBlack = value;
        }
    }

    /// <summary>
    /// Recolors every page under the document catalog's page tree through RecolorItems.
    /// </summary>
    [System.ComponentModel.Category("Operation")]
    public void RecolorPage(Document2 document)
    {
        RecolorItems(document.IndirectObjectStore.Catalog.Pages);
    }

    /// <summary>
    /// Recolors one page. It checks destination and the page's object collection, makes sure
    /// destination is in that collection, then calls the page processor with its object id, a flag
    /// value and a parameter string that carries a callback handle.
    /// </summary>
    [System.ComponentModel.Category("Operation")]
    public void RecolorItem(PageRef page)
    {
        if (destination == null) {
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42379027));
        }
        ObjectCollection soup = page.Soup;
        if (soup == null) {
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42376369));
        }
        int objectId;
        // Adding only when absent keeps destination from appearing twice in the same collection;
        // otherwise its existing ObjectId is used.
        if (!soup.Contains(destination)) {
            objectId = soup.AddObject(destination);
        } else {
            objectId = destination.ObjectId;
        }
        // ToFlag() always passes false, so flags is 0.
        int flags = this.ToFlag();
        OperationBase.OperationDispatcher dispatcher = new OperationBase.OperationDispatcher(this, soup);
        // The codec wraps the dispatcher's Process method as a callback. Its handle string is
        // embedded in the parameters so the processor can reach the callback during Apply.
        ImageCodec codec = new ImageCodec(new ArrayOpKind(dispatcher.Process));
        string parameters = this.BuildParameters(codec.GetHandleString());
        page.Processor.Apply(LookupKeys2.LookupKey005, objectId, flags, parameters);
        // These calls come after Apply so that the codec, the dispatcher's references and the page
        // stay reachable for the whole call and cannot be collected while the callback may still
        // run.
        codec.KeepHandleAlive();
        dispatcher.KeepReferencesAlive();
        System.GC.KeepAlive(page);
    }

    /// <summary>
    /// Recolors every page collected from node as one batch that shares a dispatcher, a codec and a
    /// callback handle. Every page is checked for an object collection before any is processed, so
    /// a missing one throws before any page changes. An empty page list returns without work.
    /// </summary>
    [System.ComponentModel.Category("Operation")]
    public void RecolorItems(PageNode node)
    {
        if (destination == null) {
            throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42379027));
        }
        int objectId;
        System.Collections.Generic.List<PageRef> pages = node.CollectPages();
        if (pages.Count <= 0) {
            return;
        }
        OperationBase.OperationDispatcher dispatcher;

        ObjectCollection soup;

        int flags;

        string handle;
        foreach (PageRef page in pages) {
            if (page.Soup == null) {
                throw WebAlvetor.ImageGlue.Internal.IGException.Create(ManifestStrings.ResolveString(-42376369));
            }
        }
        flags = this.ToFlag();
        dispatcher = new OperationBase.OperationDispatcher(this);
        {
            string parameters;
            ImageCodec codec = new ImageCodec(new ArrayOpKind(dispatcher.Process));
            handle = codec.GetHandleString();
            objectId = 0;
            // Destination is added or looked up only while objectId is still 0, so once a page
            // yields a non-zero id, that id is reused for every later page. The dispatcher is
            // pointed at each page's collection before that page's Apply.
            foreach (PageRef page in pages) {
                soup = page.Soup;
                if (objectId == 0) {
                    if (!soup.Contains(destination)) {
                        objectId = soup.AddObject(destination);
                    } else {
                        objectId = destination.ObjectId;
                    }
                }
                dispatcher.SetLookup(soup);
                parameters = this.BuildParameters(handle);
                page.Processor.Apply(LookupKeys2.LookupKey005, objectId, flags, parameters);
                System.GC.KeepAlive(page);
            }
            // Kept alive until all pages are processed, because every page's parameters refer to
            // the same handle.
            codec.KeepHandleAlive();
            dispatcher.KeepReferencesAlive();
        }
    }

    /// <summary>
    /// Packs every setting, the merged black flag and the callback handle into the parameter string
    /// for Apply.
    /// </summary>
    private string BuildParameters(string handle)
    {
        return BuildParameters(grayProfilePath, rgbProfilePath, cmykProfilePath, outputProfilePath, (int)renderingIntent, MergeBlackFlag((int)blackPreservation, preserveBlack), handle, sampleCount, (int)preserveOptions, recolorAnnotations, allowContentIntent);
    }

    private int ToFlag()
    {
        return ToFlag(false);
    }

    /// <summary>
    /// -257 is ~256, so bit 8 of mode is cleared and then set from preserve. For example, mode 3
    /// with preserve gives 259, and mode 259 without it gives 3.
    /// </summary>
    internal static int MergeBlackFlag(int mode, bool preserve)
    {
        return mode & -257 | (preserve ? 256 : 0);
    }

    internal static int ToFlag(bool value)
    {
        return value ? 1 : 0;
    }

    /// <summary>
    /// Non-null values go to Utilities.Escape with '|' and the reusable buffer. Null gives the same
    /// resolved string used as the default profile path.
    /// </summary>
    internal static string SplitPipeList(string value, ref char[] buffer)
    {
        if (value != null) {
            return Utilities.Escape(value, '|', ref buffer);
        }
        return ManifestStrings.ResolveString(-42383800);
    }

    /// <summary>
    /// Owns the native pipe map and every RecolorHandle created from it. Handles are deduplicated,
    /// so each resolved handle maps to one object.
    /// </summary>
    internal sealed class RecolorCache
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ColorPipeMapHandle pipeMap;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.Generic.List<RecolorOperation.RecolorHandle> instances;

        public RecolorCache()
        {
            pipeMap = ColorPipeMapHandle.Create();
            instances = new System.Collections.Generic.List<RecolorOperation.RecolorHandle>();
        }

        /// <summary>
        /// The handle list is detached and dropped only when disposing. The pipe map is committed
        /// on either path and reset to default, so a second call skips it.
        /// </summary>
        public void ReleaseInstances(bool disposing)
        {
            if (disposing && instances != null) {
                foreach (RecolorOperation.RecolorHandle instance in instances) {
                    instance.owner = null;
                }
                instances = null;
            }
            if (!pipeMap.IsSatisfied()) {
                pipeMap.Commit();
                pipeMap = default(ColorPipeMapHandle);
            }
        }

        /// <summary>
        /// Serialized by locking on the cache, and throws ObjectDisposedException after release.
        /// The profile key covers only the profile paths, the intent and the merged black flag, so
        /// settings such as sample count do not affect which handle is reused.
        /// </summary>
        public RecolorOperation.RecolorHandle GetOrCreateInstance(RecolorOperation operation, PageRef page, WebAlvetor.IG.Atoms.Atom key, WebAlvetor.IG.Atoms.Atom target)
        {
            NativeHandle8 resolved;

            int index;
            lock (this) {
                if (pipeMap.IsSatisfied() || instances == null) {
                    throw new System.ObjectDisposedException(GetType().FullName);
                }
                string profileKey = RecolorOperation.BuildProfileKey(operation.grayProfilePath, operation.rgbProfilePath, operation.cmykProfilePath, operation.outputProfilePath, (int)operation.renderingIntent, RecolorOperation.MergeBlackFlag((int)operation.blackPreservation, operation.preserveBlack));
                resolved = page.ResolveObject(pipeMap, profileKey, key, target);
                if (resolved.IsSatisfied()) {
                    return null;
                }
                // A handle equal to one already listed returns the existing object. Otherwise a
                // new one is appended, and index is its list position.
                index = instances.FindIndex(instance => instance.handle == resolved);
                if (index < 0) {
                    index = instances.Count;
                    instances.Add(new RecolorOperation.RecolorHandle(operation, index, resolved));
                }
                return instances[index];
            }
        }
    }

    /// <summary>
    /// Converts colors through one resolved handle while its operation is alive.
    /// </summary>
    internal sealed class RecolorHandle
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal RecolorOperation owner;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private int index;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal NativeHandle8 handle;

        internal RecolorHandle(RecolorOperation owner, int index, NativeHandle8 handle)
        {
            this.owner = owner;
            this.index = index;
            this.handle = handle;
        }

        /// <summary>
        /// Throws once Dispose has detached the owner or cleared its cache.
        /// </summary>
        private NativeHandle8 GetHandle()
        {
            if (owner == null || owner.cache == null) {
                throw new System.ObjectDisposedException(typeof(RecolorOperation).FullName);
            }
            return handle;
        }

        /// <summary>
        /// Fills output from input and requires the returned count to equal output.Length, throwing
        /// ArgumentException otherwise. KeepAlive holds the owner, and with it the cache and pipe
        /// map, reachable until the conversion returns.
        /// </summary>
        public void Transform(double[] input, double[] output)
        {
            int count = GetHandle().ConvertColor(input, output);
            System.GC.KeepAlive(owner);
            if (count != output.Length) {
                throw new System.ArgumentException(ManifestStrings.ResolveString(-42379179) + count + ManifestStrings.ResolveString(-42379099) + output.Length + ManifestStrings.ResolveString(-42046708));
            }
        }
    }
}
