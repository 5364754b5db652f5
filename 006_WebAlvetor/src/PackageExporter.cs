/// <summary>
/// Writes a document into a System.IO.Packaging package as a main XML part plus a settings part,
/// driven through the ChangeInfo callbacks. SaveTo must come first: it reads the save options,
/// opens the package, and creates both parts and the root XML. SetOptions starts each page and
/// flushes the previous page builder, SetEncoding writes the laid-out lines, and EndDocument writes
/// both XML parts and closes the package. Images, text runs and filters are stored once per page in
/// entries keyed by digest. Regions built from the state stack persist for the whole document, and
/// the string references handed back combine both digests.
/// </summary>
internal sealed class PackageExporter<T0, T1> : AbstractNodeBase, ChangeInfo, System.IDisposable where T0 : PdfImageSupport.ICodec<T0, T1>, new() {
    private PdfImageSupport.DisposableResource resource;
    private PdfImageSupport.ImageFlags imageFlags;
    private ExportSettings3 settings;
    private FormatKind formatKind;
    private System.IO.Packaging.Package package;
    private int pageNumber;
    private ExportSettings3.GraphicPathMode graphicPathMode;
    private ExportSettings3.OutputFormatKind outputFormat;
    private PageLayoutBuilder pageBuilder;
    private System.IO.Packaging.PackagePart mainPart;
    private System.IO.Packaging.PackagePart settingsPart;
    private System.Xml.XmlDocument document;
    private System.Xml.XmlElement container;
    private XmlBuilder xmlBuilder;
    private PackageWriter<T0, T1> anchorWriter;
    private System.Xml.XmlNamespaceManager namespaces;
    private StateStack<T0, T1> stateStack;
    private System.Collections.Generic.Dictionary<string, HashedNameBase> entries;
    private System.Collections.Generic.Dictionary<string, PairStoreResultBase<T0, T1>> regions;
    /// <summary>
    /// This is a per-page id for new entries. SetOptions resets it to 1, and IsSupported always
    /// consumes one. AddResource and AddFilter consume one only when the digest is new.
    /// </summary>
    private uint nextId;
    private ElementRegistry resources;
    /// <summary>
    /// NextRelationId pre-increments this counter, so on a fresh exporter the two relationships
    /// SaveTo creates get ids 1 and 2.
    /// </summary>
    private int relationshipCounter;
    private System.IO.Packaging.CompressionOption compressionOption;
    /// <summary>
    /// ApplySettings replaces this with the save options' lossy quality, so 75 applies only until
    /// SaveTo runs.
    /// </summary>
    private int imageQuality = 75;
    /// <summary>
    /// Both scales stay at identity until SaveTo fills them from the document. They are passed to
    /// every page builder SetOptions creates.
    /// </summary>
    private double scaleX = 1d;
    private double scaleY = 1d;
    public PackageExporter(PdfImageSupport.DisposableResource owner) {
        resource = owner;
        imageFlags = resource.Process((PdfImageSupport.ImageFlags)2827);
        formatKind = (FormatKind)10;
        stateStack = new StateStack<T0, T1>();
        entries = new System.Collections.Generic.Dictionary<string, HashedNameBase>();
        regions = new System.Collections.Generic.Dictionary<string, PairStoreResultBase<T0, T1>>();
        resources = new ElementRegistry();
        // Parts are created uncompressed, because GetCompressionOption hands this value to every
        // CreatePart call.
        compressionOption = System.IO.Packaging.CompressionOption.NotCompressed;
    }
    /// <summary>
    /// Releases the page builder, the anchor writer, the open package, the disposable entries, the
    /// registered resources and finally the owner resource passed to the constructor. Fields
    /// already nulled by EndDocument are skipped, so disposing after a normal end does not close
    /// the package a second time.
    /// </summary>
    public void Dispose() {
        if (pageBuilder != null) {
            pageBuilder.Dispose();
            pageBuilder = null;
        }
        if (anchorWriter != null) {
            anchorWriter.Dispose();
            anchorWriter = null;
        }
        if (package != null) {
            package.Close();
            package = null;
        }
        if (entries != null) {
            foreach (HashedNameBase entry in entries.Values) {
                System.IDisposable disposable = entry as System.IDisposable;
                if (disposable != null) {
                    disposable.Dispose();
                }
            }
            entries.Clear();
        }
        if (resources != null) {
            resources.DisposeAll();
        }
        if (resource != null) {
            resource.Dispose();
        }
    }
    FormatKind ChangeInfo.GetResult() {
        return formatKind;
    }
    void ChangeInfo.SaveTo(Document2 source, System.IO.Stream output) {
        // The settings must be read before ApplySettings, which throws for an unsupported graphic
        // path mode before the package is opened.
        settings = source.SaveOptionsProperty;
        ApplySettings();
        LayoutHelpers.GetResolutionScale(source, out scaleX, out scaleY);
        pageNumber = 1;
        package = System.IO.Packaging.Package.Open(output, System.IO.FileMode.OpenOrCreate);
        string mainPartUri = ManifestStrings.ResolveString(-42239079);
        string mainContentType = ManifestStrings.ResolveString(-42239002);
        mainPart = package.CreatePart(new System.Uri(mainPartUri, System.UriKind.Relative), mainContentType, GetCompressionOption());
        // The package-level relationship takes the next id and targets the main part URI with its
        // first character removed by Substring(1).
        string relationshipId = string.Format(ManifestStrings.ResolveString(-42244294), NextRelationId());
        package.CreateRelationship(new System.Uri(mainPartUri.Substring(1), System.UriKind.Relative), System.IO.Packaging.TargetMode.Internal, ManifestStrings.ResolveString(-42239991), relationshipId);
        settingsPart = package.CreatePart(new System.Uri(ManifestStrings.ResolveString(-42239914), System.UriKind.Relative), ManifestStrings.ResolveString(-42239809), GetCompressionOption());
        mainPart.CreateRelationship(new System.Uri(ManifestStrings.ResolveString(-42239795), System.UriKind.Relative), System.IO.Packaging.TargetMode.Internal, ManifestStrings.ResolveString(-42239792), ManifestStrings.ResolveString(-42244142) + NextRelationId().ToString());
        // Sharing the namespace manager's name table lets EndDocument build the settings document
        // on the same table. EndDocument reads the namespaces field directly, so it depends on
        // this call having run.
        document = new System.Xml.XmlDocument(GetNamespaces().NameTable);
        System.Xml.XmlElement root = document.CreateElement(ManifestStrings.ResolveString(-42239641), ManifestStrings.ResolveString(-42242814));
        // The root attribute values reuse the same resource strings as the namespace URIs
        // registered in GetNamespaces, which keeps the declared namespaces and the lookup manager
        // in step.
        root.SetAttribute(ManifestStrings.ResolveString(-42239628), ManifestStrings.ResolveString(-42239673));
        root.SetAttribute(ManifestStrings.ResolveString(-42239611), ManifestStrings.ResolveString(-42245520));
        root.SetAttribute(ManifestStrings.ResolveString(-42245038), ManifestStrings.ResolveString(-42245574));
        root.SetAttribute(ManifestStrings.ResolveString(-42239593), ManifestStrings.ResolveString(-42239519));
        root.SetAttribute(ManifestStrings.ResolveString(-42238426), ManifestStrings.ResolveString(-42242733));
        root.SetAttribute(ManifestStrings.ResolveString(-42238416), ManifestStrings.ResolveString(-42246132));
        root.SetAttribute(ManifestStrings.ResolveString(-42238461), ManifestStrings.ResolveString(-42245260));
        root.SetAttribute(ManifestStrings.ResolveString(-42238445), ManifestStrings.ResolveString(-42238365));
        document.AppendChild(root);
        // Page content goes under this container, which EndDocument sets as the last page
        // builder's page element.
        container = document.CreateElement(ManifestStrings.ResolveString(-42238290), ManifestStrings.ResolveString(-42242814));
        root.AppendChild(container);
        xmlBuilder = new XmlBuilder(ManifestStrings.ResolveString(-42242814));
        anchorWriter = new PackageWriter<T0, T1>(this);
    }
    /// <summary>
    /// Finishes the last page with the container as its page element and disposes the anchor
    /// writer. It then writes both XML documents into their parts before closing the package, since
    /// parts can only be written while the package is open.
    /// </summary>
    void ChangeInfo.EndDocument() {
        if (pageBuilder != null) {
            pageBuilder.SetPageElement(container);
            pageBuilder.WritePageXml(xmlBuilder, GetDocument());
            pageBuilder.Dispose();
            pageBuilder = null;
        }
        if (anchorWriter != null) {
            anchorWriter.Dispose();
            anchorWriter = null;
        }
        if (package != null) {
            SaveXml(document, mainPart);
            SaveXml(PackageExporter<T0, T1>.CreateSettingsDocument(namespaces.NameTable, xmlBuilder), settingsPart);
            package.Close();
            package = null;
        }
        foreach (HashedNameBase entry in entries.Values) {
            System.IDisposable disposable = entry as System.IDisposable;
            if (disposable != null) {
                disposable.Dispose();
            }
        }
        entries.Clear();
        resources.DisposeAll();
    }
    /// <summary>
    /// Starts a new page by first writing the previous page's XML, then restarting ids and entries
    /// so digests and ids are scoped to one page. The page number post-increments from 1. The state
    /// is disposed right after the builder is constructed, so the builder must take what it needs
    /// at that point.
    /// </summary>
    void ChangeInfo.SetOptions(NativeStateWriter state) {
        if (pageBuilder != null) {
            pageBuilder.WritePageXml(xmlBuilder, GetDocument());
            pageBuilder.Dispose();
            pageBuilder = null;
        }
        nextId = 1u;
        foreach (HashedNameBase entry in entries.Values) {
            System.IDisposable disposable = entry as System.IDisposable;
            if (disposable != null) {
                disposable.Dispose();
            }
        }
        entries.Clear();
        pageBuilder = new PageLayoutBuilder(state, pageNumber++, scaleX, scaleY);
        state.Dispose();
    }
    void ChangeInfo.SetEncoding(LayoutState layout) {
        // Uninitialized layouts are ignored; otherwise a page builder created by SetOptions is
        // required.
        if (!layout.GetIsInitialized()) {
            return;
        }
        pageBuilder.LoadPageData(layout);
        LineLayoutWriter<T0, T1>[] lines = new LineLayoutWriter<T0, T1>[layout.GetShapes().Length];
        LineLayoutWriter<T0, T1> current = null;
        LineLayoutWriter<T0, T1> previous = null;
        int count = 0;
        try {
            for (int index = 0; index < layout.GetShapes().Length; index++) {
                current = new LineLayoutWriter<T0, T1>(this, layout.GetShapes()[index], layout);
                // A line is dropped and disposed when its span lies wholly outside the page along
                // either axis, checked against the page height and the page width.
                if (PackageExporter<T0, T1>.IsOutside(current.StartPosition(), current.EndPosition(), pageBuilder.GetPageHeight()) || PackageExporter<T0, T1>.IsOutside(current.MinTop(), current.MaxBottom(), pageBuilder.GetPageWidth())) {
                    current.Dispose();
                } else {
                    // Kept lines are packed into the front of the array. Only lines with content
                    // are chained, and only to the previous content line of the same section, so
                    // empty lines never break a chain.
                    lines[count] = current;
                    count++;
                    if (!current.HasNoContent()) {
                        if (previous != null && previous.SectionIndex() == current.SectionIndex()) {
                            current.SetPreviousLayout(previous);
                            previous.SetNextLayout(current);
                        }
                        previous = current;
                    }
                }
            }
            // Clearing this makes the finally block dispose stored lines only through the array.
            current = null;
            // All kept lines share one header value passed by ref. When no line is kept, a writer
            // built from the layout alone writes just the header. In either case the last writer's
            // element becomes the page element.
            if (count > 0) {
                LayoutContainer.LayoutHeader header;
                header = default(LayoutContainer.LayoutHeader);
                for (int line = 0; line < count; line++) {
                    lines[line].Write(xmlBuilder, ref header);
                }
                previous = lines[count - 1];
            } else {
                current = new LineLayoutWriter<T0, T1>(this, layout);
                previous = current;
                previous.WriteHeader(xmlBuilder);
            }
            pageBuilder.SetPageElement(previous.OutputElement());
        } finally {
            if (current != null) {
                current.Dispose();
            }
            for (int line = 0; line < count; line++) {
                lines[line].Dispose();
            }
        }
    }
    bool ChangeInfo.IsSupported(ImageOptions image) {
        // Always returns true and always consumes an id, and a repeated digest makes
        // Dictionary.Add throw. The reference built here carries no fragment.
        SnapshotReference snapshot = new SnapshotReference(image, nextId++);
        entries.Add(snapshot.GetDigest(), snapshot);
        image.Validate(BuildReference(snapshot.GetDigest(), null));
        return true;
    }
    void ChangeInfo.AddResource(NativeTextRun textRun) {
        ElementWriter<T0, T1> writer;
        // Only Image and Vml produce a writer; any other mode returns without validating the text
        // run.
        ExportSettings3.GraphicPathMode mode = GetImageMode();
        if (mode == ExportSettings3.GraphicPathMode.Image) {
            writer = new XmlExportWriter<T0, T1>(this, GetDocument(), nextId);
        } else if (mode == ExportSettings3.GraphicPathMode.Vml) {
            writer = new PathXmlElement<T0, T1>(this, GetDocument(), nextId);
        } else {
            return;
        }
        string fragment;
        ImageOutput.ExportOptions options = CreateExportOptions();
        // Here serialization runs before the digest lookup, unlike in AddFilter. For a new digest
        // the writer keeps the current id and is stored. For a repeat the new writer is disposed
        // and the stored one is used, while the fragment just serialized still goes into the
        // reference.
        fragment = writer.Serialize(textRun, in options);
        HashedNameBase existing;
        if (!entries.TryGetValue(writer.GetDigest(), out existing)) {
            if (writer.GetContext() != null) {
                writer.GetContext().SetTransform(in options);
            }
            nextId++;
            entries.Add(writer.GetDigest(), writer);
        } else {
            writer.Dispose();
            writer = (ElementWriter<T0, T1>)existing;
        }
        textRun.Validate(BuildReference(writer.GetDigest(), fragment));
    }
    void ChangeInfo.AddFilter(DeferredTag tag) {
        XmlExportWriter<T0, T1> writer = new XmlExportWriter<T0, T1>(this, GetDocument(), nextId);
        string fragment;
        HashedNameBase existing;
        // Here the digest is looked up before serializing. A repeat is therefore serialized by the
        // stored writer, and the new writer is disposed without being used.
        if (!entries.TryGetValue(writer.GetDigest(), out existing)) {
            fragment = writer.Serialize(tag, imageFlags);
            if (writer.GetContext() != null) {
                IDrawingContext context = writer.GetContext();
                ImageOutput.ExportOptions options = CreateExportOptions();
                context.SetTransform(in options);
            }
            nextId++;
            entries.Add(writer.GetDigest(), writer);
        } else {
            writer.Dispose();
            writer = (XmlExportWriter<T0, T1>)existing;
            fragment = writer.Serialize(tag, imageFlags);
        }
        tag.Validate(BuildReference(writer.GetDigest(), fragment));
    }
    void ChangeInfo.AddLink(RuleSet rules) {
        // The state stack feeds CreateRegion, so applied frames, pushes and pops decide which
        // region a later reference names.
        stateStack.ApplyFrame(new PdfImageSupport.ValueWrapper<T0, T1>(rules, null));
    }
    void ChangeInfo.SaveState() {
        stateStack.Push();
    }
    void ChangeInfo.RestoreState() {
        stateStack.Pop();
    }
    bool ChangeInfo.TryAddFrame(FontDescriptor font) {
        // On failure the exporter disposes the passed font and returns false. On success the
        // spacing uses the descriptor returned by the anchor writer, which need not be the one
        // passed in. This requires SaveTo to have created the anchor writer and EndDocument not to
        // have disposed it yet.
        FontDescriptor registered = anchorWriter.RegisterImage(xmlBuilder, font);
        if (registered == null) {
            font.Dispose();
            return false;
        }
        stateStack.SetSpacing(registered);
        return true;
    }
    void ChangeInfo.SetPage(PathSegment2 path) {
    }
    void ChangeInfo.SetBlendMode(ImageColor color) {
        // Source 1 sets the primary style and source 2 the secondary style; other sources change
        // nothing.
        if (color.GetSource() == (EventKind)1) {
            stateStack.SetPrimaryStyle(new PdfImageSupport.ColorSpaceInfo(color));
            return;
        }
        if (color.GetSource() == (EventKind)2) {
            stateStack.SetSecondaryStyle(new PdfImageSupport.ColorSpaceInfo(color));
        }
    }
    void ChangeInfo.SetLayer(CellOptions options) {
    }
    void ChangeInfo.SetStroke(StrokeParameters stroke) {
    }
    private void ApplySettings() {
        imageQuality = settings.LossyImageQuality;
        graphicPathMode = settings.GraphicPaths;
        // Zero means Vml, and Image, Vml and None are kept. Any other value leaves the field set
        // to Automatic and throws the formatted error, which stops SaveTo before the package
        // opens.
        if (graphicPathMode == 0) {
            graphicPathMode = ExportSettings3.GraphicPathMode.Vml;
        } else if (graphicPathMode != ExportSettings3.GraphicPathMode.Image && graphicPathMode != ExportSettings3.GraphicPathMode.Vml && graphicPathMode != ExportSettings3.GraphicPathMode.None) {
            System.Exception error = WebAlvetor.ImageGlue.Internal.IGException.Create(string.Format(ManifestStrings.ResolveString(-42238277), graphicPathMode.ToString()));
            graphicPathMode = ExportSettings3.GraphicPathMode.Automatic;
            throw error;
        }
        outputFormat = settings.FontSubstitution;
        // A zero output format falls back to kind 2.
        if (outputFormat == 0) {
            outputFormat = (ExportSettings3.OutputFormatKind)2;
        }
    }
    private static System.Xml.XmlDocument CreateSettingsDocument(System.Xml.XmlNameTable nameTable, XmlBuilder builder) {
        System.Xml.XmlDocument result = new System.Xml.XmlDocument(nameTable);
        // Builds three nested elements with no namespace, the innermost one carrying three
        // attributes.
        result.AppendChild(builder.CreateElement(result, null, builder.CreateSpec(ManifestStrings.ResolveString(-42238236)))).AppendChild(builder.CreateElement(result, null, builder.CreateSpec(ManifestStrings.ResolveString(-42238219)))).AppendChild(builder.CreateElementWithAttributes(result, null, builder.CreateSpec(ManifestStrings.ResolveString(-42238268)), new XmlBuilder.XmlNodeSpec[]{builder.CreateSpec(ManifestStrings.ResolveString(-42244935), ManifestStrings.ResolveString(-42238162)), builder.CreateSpec(ManifestStrings.ResolveString(-42238154), ManifestStrings.ResolveString(-42238206)), builder.CreateSpec(ManifestStrings.ResolveString(-42239165), ManifestStrings.ResolveString(-42238083))}));
        return result;
    }
    public void SaveXml(System.Xml.XmlDocument xml, System.IO.Packaging.PackagePart part) {
        // FileMode.Create replaces any earlier content of the part. Output is UTF-8 without
        // indentation and is flushed before the writers are disposed.
        using (System.IO.StreamWriter writer = new System.IO.StreamWriter(part.GetStream(System.IO.FileMode.Create, System.IO.FileAccess.Write), System.Text.Encoding.UTF8)) {
            System.Xml.XmlWriterSettings writerSettings = new System.Xml.XmlWriterSettings();
            writerSettings.Indent = false;
            writerSettings.NewLineOnAttributes = false;
            using (System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(writer, writerSettings)) {
                xml.WriteTo(xmlWriter);
                xmlWriter.Flush();
            }
        }
    }
    private static bool IsOutside(double start, double end, double limit) {
        // Returns true when the span misses the range from 0 to limit. With limit 100, start 120
        // and end 130 fails on start > limit, and start 10 with end -5 fails on end < 0. Start 50
        // with end 80 is kept. When start is not below end only the first two tests apply, so
        // start 0 with end 0 is kept.
        return end < 0d || start > limit || start < end && (end <= 0d || start >= limit);
    }
    public PairStoreResultBase<T0, T1> GetOrAddRegion() {
        // A region is built from the current state and deduplicated by digest, so equal states
        // share the first instance registered. Unlike entries, regions are never cleared per page.
        PairStoreResultBase<T0, T1> region = CreateRegion();
        PairStoreResultBase<T0, T1> existing;
        if (!regions.TryGetValue(region.GetDigest(), out existing)) {
            regions.Add(region.GetDigest(), region);
            return region;
        }
        return existing;
    }
    public PairStoreResultBase<T0, T1> CreateRegion() {
        return new PairStoreResultBase<T0, T1>(stateStack.Current());
    }
    private ImageOutput.ExportOptions CreateExportOptions() {
        return new ImageOutput.ExportOptions(resource, imageQuality, 0);
    }
    private string BuildReference(string digest, string fragment) {
        // The reference joins the entry digest, the region for the current state and the optional
        // fragment, and FindEntry, FindRegion and ExtractKey read its words back.
        return HashUtil.BuildMessage(digest, GetOrAddRegion(), fragment);
    }
    public HashedNameBase FindEntry(string reference) {
        // Word 0 is looked up in this page's entries. A digest that is not present makes the
        // indexer throw KeyNotFoundException, while a null word gives null.
        string key = HashUtil.ExtractWord(reference, 0, 2);
        if (key != null) {
            return entries[key];
        }
        return null;
    }
    public PairStoreResultBase<T0, T1> FindRegion(string reference) {
        // Word 1 names a region, and regions stay registered for the whole document.
        string key = HashUtil.ExtractWord(reference, 1, 2);
        if (key != null) {
            return regions[key];
        }
        return null;
    }
    public string ExtractKey(string reference) {
        return HashUtil.ExtractWord(reference, 2, 3);
    }
    public PageLayoutBuilder GetDrawingContext() {
        return pageBuilder;
    }
    public System.Xml.XmlDocument GetDocument() {
        return document;
    }
    public System.Xml.XmlElement GetContainer() {
        return container;
    }
    public ExportSettings3.GraphicPathMode GetImageMode() {
        return graphicPathMode;
    }
    public ExportSettings3.OutputFormatKind GetOutputFormat() {
        return outputFormat;
    }
    public System.IO.Packaging.Package GetPackage() {
        return package;
    }
    public System.IO.Packaging.PackagePart GetMainPart() {
        return mainPart;
    }
    public ElementRegistry GetResources() {
        return resources;
    }
    public System.IO.Packaging.CompressionOption GetCompressionOption() {
        return compressionOption;
    }
    public PackageWriter<T0, T1> GetAnchorWriter() {
        return anchorWriter;
    }
    public int NextRelationId() {
        return ++relationshipCounter;
    }
    public System.Xml.XmlNamespaceManager GetNamespaces() {
        // The manager is built lazily once, with a fresh name table and nine prefix mappings.
        // SaveTo calls this first, so the main document and the settings document share that
        // table.
        if (namespaces == null) {
            System.Xml.NameTable nameTable = new System.Xml.NameTable();
            namespaces = new System.Xml.XmlNamespaceManager(nameTable);
            namespaces.AddNamespace(ManifestStrings.ResolveString(-42238134), ManifestStrings.ResolveString(-42239673));
            namespaces.AddNamespace(ManifestStrings.ResolveString(-42037658), ManifestStrings.ResolveString(-42245520));
            namespaces.AddNamespace(ManifestStrings.ResolveString(-42044199), ManifestStrings.ResolveString(-42245574));
            namespaces.AddNamespace(ManifestStrings.ResolveString(-42046445), ManifestStrings.ResolveString(-42239519));
            namespaces.AddNamespace(ManifestStrings.ResolveString(-42037690), ManifestStrings.ResolveString(-42242733));
            namespaces.AddNamespace(ManifestStrings.ResolveString(-42238141), ManifestStrings.ResolveString(-42246132));
            namespaces.AddNamespace(ManifestStrings.ResolveString(-42238120), ManifestStrings.ResolveString(-42245260));
            namespaces.AddNamespace(ManifestStrings.ResolveString(-42046319), ManifestStrings.ResolveString(-42242814));
            namespaces.AddNamespace(ManifestStrings.ResolveString(-42238122), ManifestStrings.ResolveString(-42238365));
        }
        return namespaces;
    }
}
