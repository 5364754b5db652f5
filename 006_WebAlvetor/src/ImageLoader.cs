/*
 * Exports a source document through a cached input object on a worker thread, then merges the
 * exported file and its parsed page resources into a field-value store. OpenDocument checks its
 * arguments and calls LoadDocument, which takes a cached input under a monitor lock, runs
 * LoadWorker with a timeout, and reads or writes the temp file by export format. ApplyResources
 * then writes per-page rows and replaces annotations, holding every link and removal in
 * AnnotationBuffer until the end. LoadWorker's volatile fields carry results across threads, and
 * ReleaseReader is a two-call handshake between the worker and the caller. Two dictionary-backed
 * element types at the end report their keys' kinds and drive a content visitor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using WebAlvetor.ImageGlue.Internal;

/// <summary>
/// Only OpenDocument is public; the other members serve its single load-then-apply sequence.
/// </summary>
internal static class ImageLoader {
    /// <summary>
    /// Returns the export format and outputs the worker's parsed resources. Only an invalid cached
    /// input causes a retry; every other failure throws at once.
    /// </summary>
    private static Office.ExportFormatKind LoadDocument(IFieldValueStore store, string path, IEngineSettings settings, IBooleanFlags flags, out PageResources resources) {
        ParserOptions parserOptions = new ParserOptions(flags);
        // The same retry-count value also serves as the Thread.Join timeout in milliseconds and as
        // OpenSession's third argument.
        parserOptions.MaxLength = settings.GetRetryCount();
        parserOptions.Flag = ImageGlueSettings.GetSetting(ManifestStrings.ResolveString(-42301288)) != 0;
        // Each pass builds a fresh worker, so nothing from an evicted input carries over to the
        // next attempt.
        for (int attempt = 0; attempt < 5; attempt++) {
            object cacheLock = null;
            bool started = false;
            LoadWorker worker = new LoadWorker(path, settings);
            try {
                // GetCache may hand back a held monitor in cacheLock. Every exit path must release
                // it, either in the inner finally after the worker runs or in the outer finally on
                // early exits.
                worker.input = CacheManager.Instance.GetCache(path, parserOptions, ref cacheLock);
                if (worker.input == null) {
                    throw IGException.Create(ManifestStrings.ResolveString(-42301213) + path + ManifestStrings.ResolveString(-42182077));
                }
                if (!string.IsNullOrEmpty(settings.GetConnectionString()) && worker.input is AutomationHost) {
                    throw IGException.Create(ManifestStrings.ResolveString(-42301228));
                }
                // An invalid entry is evicted and the loop tries again. The continue still runs
                // the outer finally, which exits the lock, and since started is false
                // ReleaseReader is not called.
                if (!worker.input.IsValid()) {
                    CacheManager.Instance.Remove(worker.input);
                    continue;
                }
                // From here the worker thread owns one of the two ReleaseReader calls, so the
                // caller must make the other.
                started = true;
                bool finished = false;
                try {
                    Thread thread = new Thread(new ThreadStart(worker.Run));
                    thread.Start();
                    // Join returns false if the worker has not ended within the timeout; the
                    // thread is not aborted.
                    finished = thread.Join(settings.GetRetryCount());
                    if (worker.error != null) {
                        // Marking a failed run as finished keeps the cache entry, because only a
                        // timeout, when the worker may still be using the input, evicts it in the
                        // finally below.
                        finished = true;
                        throw IGException.Create(ManifestStrings.ResolveString(-42301116) + worker.error.Message, worker.error);
                    }
                    if (!finished) {
                        throw IGException.Create(ManifestStrings.ResolveString(-42300993));
                    }
                } finally {
                    if (!finished) {
                        CacheManager.Instance.Remove(worker.input);
                    }
                    if (cacheLock != null) {
                        // Cleared so the outer finally does not exit the same monitor a second
                        // time.
                        Monitor.Exit(cacheLock);
                        cacheLock = null;
                    }
                }
                // For Pdf the temp file is read into the store, and a non-null return is an error
                // message. For Xps the store's content is written to the temp file's path. Any
                // other format throws.
                switch (worker.BuildResponseInfo().Format) {
                case Office.ExportFormatKind.Pdf:
                    string readError = store.ReadText(worker.reader.TakePath(), null, true, settings);
                    if (readError != null) {
                        throw IGException.Create(readError);
                    }
                    break;
                case Office.ExportFormatKind.Xps:
                    store.WriteText(worker.reader.GetPath(), settings);
                    break;
                default:
                    throw IGException.Create(ManifestStrings.ResolveString(-42300947));
                }
            } finally {
                if (cacheLock != null) {
                    Monitor.Exit(cacheLock);
                }
                if (started) {
                    // This is the caller's half of the ReleaseReader handshake; whichever of the
                    // two calls comes second disposes the temp file.
                    worker.ReleaseReader();
                }
            }
            resources = worker.result;
            return worker.BuildResponseInfo().Format;
        }
        // Reached only after five attempts in a row found the cached input invalid.
        throw IGException.Create(ManifestStrings.ResolveString(-42300988) + path + ManifestStrings.ResolveString(-42182077));
    }

    /// <summary>
    /// Runs two passes over the store. The first writes rows for each parsed element that has
    /// bounds; the second replaces catalog-linked annotations with generated rows. Changes to
    /// existing objects go into AnnotationBuffer and are applied only after both passes succeed.
    /// </summary>
    private static void ApplyResources(IFieldValueStore store, PageResources resources, IEngineSettings settings) {
        AnnotationBuffer buffer = new AnnotationBuffer(false);
        NameGenerator names = new NameGenerator(settings.IsTracing());
        // Whatever ReadInt returns is saved here and written back in the finally, because
        // WriteFlags below changes it page by page.
        int savedState = store.ReadInt();
        try {
            if (resources.Items != null && resources.Items.Count > 0) {
                ReportWriter.RowPair rowPair = null;
                int pageCount = store.ReadOffset();
                // Pages are numbered from 1; WriteFlags selects the page whose object ReadInt and
                // ReadKind then return.
                for (int page = 1; page <= pageCount; page++) {
                    store.WriteFlags(page);
                    // The page id is read lazily, at most once per page, and only if some element
                    // on that page produces a row.
                    int pageId = 0;
                    foreach (ParsedElement item in resources.Items) {
                        if (item.PageNumber != page || item.Bounds == null) {
                            continue;
                        }
                        if (item.layout != null) {
                            if (pageId == 0) {
                                pageId = store.ReadInt();
                            }
                            // One RowPair is created on first use and shared by every series
                            // header on all pages.
                            if (rowPair == null) {
                                rowPair = new ReportWriter.RowPair(store);
                            }
                            NativeRect.NativeRectView view = store.ReadKind();
                            // Bounds are turned into a rect string using the page view's height,
                            // and the name passes through NameGenerator so it stays unique when
                            // tracing is on.
                            int headerId = ReportWriter.WriteSeriesHeader(store, item.Bounds.ToRectString(view.GetHeight()), pageId, names.EnsureUniqueName(item.layout.Text), item.layout.IsFlagged, rowPair);
                            buffer.QueueLinkAndId(pageId, headerId);
                        } else if (item.comment != null) {
                            if (pageId == 0) {
                                pageId = store.ReadInt();
                            }
                            NativeRect.NativeRectView view = store.ReadKind();
                            buffer.QueueLinkAndId(pageId, ReportWriter.WriteKeyValueRows(store, item.Bounds.ToRectString(view.GetHeight()), item.comment.Scale, pageId, names.EnsureUniqueName(item.comment.Label), item.comment.Pairs));
                        } else if (item.style != null) {
                            if (pageId == 0) {
                                pageId = store.ReadInt();
                            }
                            NativeRect.NativeRectView view = store.ReadKind();
                            buffer.QueueLinkAndId(pageId, ReportWriter.WriteRangeRow(store, pageId, item.Bounds.ToRectString(view.GetHeight()), item.style.FontSize, names.EnsureUniqueName(item.style.Name), item.style.Value));
                        }
                    }
                }
            }
            // Second pass: each annotation whose reference names a catalog slot is rebuilt from
            // that slot's entry.
            IdSequenceList catalog = resources.Catalog;
            SortedDictionary<int, int[]> seen = new SortedDictionary<int, int[]>();
            if (catalog != null && catalog.Count > 0) {
                int pageCount = store.ReadOffset();
                for (int page = 1; page <= pageCount; page++) {
                    store.WriteFlags(page);
                    // Duplicate detection is per page, since seen is cleared for every page.
                    seen.Clear();
                    int pageId = store.ReadInt();
                    int annotationCount = store.ReadIndex(pageId, ManifestStrings.ResolveString(-42299850));
                    for (int index = 0; index < annotationCount; index++) {
                        int annotationId = store.ReadIndex(pageId, ManifestStrings.ResolveString(-42299878) + index.ToString(NumberFormatInfo.InvariantInfo) + ManifestStrings.ResolveString(-42299883));
                        // A zero id or a name that doesn't match the expected value means the
                        // annotation is skipped and left as is.
                        if (annotationId == 0 || store.ReadName(annotationId, ManifestStrings.ResolveString(-42180899)) != ManifestStrings.ResolveString(-42070748)) {
                            continue;
                        }
                        string reference = store.ReadName(annotationId, ManifestStrings.ResolveString(-42027118));
                        if (!ReferenceSlot.IsReference(reference)) {
                            continue;
                        }
                        int slot = ReferenceSlot.ParseReferenceIndex(reference);
                        int[] ids;
                        // A slot already handled on this page marks a duplicate. If the first copy
                        // produced a metadata row, that row's axis bounds are clamped with this
                        // copy's rect, and the duplicate is removed once.
                        if (seen.TryGetValue(slot, out ids)) {
                            if (!buffer.IsRemoved(annotationId)) {
                                if (ids != null && ids[0] != 0) {
                                    ReportWriter.ClampAxisBounds(store, ids[0], store.ReadName(annotationId, ManifestStrings.ResolveString(-42028820)));
                                }
                                buffer.MarkRemoved(annotationId);
                            }
                            continue;
                        }
                        // First occurrence on this page: the entry may yield several rows for the
                        // same rect, one for each attribute that is set.
                        ReferenceSlot entry = catalog[slot];
                        string rect = store.ReadName(annotationId, ManifestStrings.ResolveString(-42028820));
                        int id;
                        if (entry.GetAttributes().metadata != null) {
                            id = ReportWriter.WriteMetadataRow(store, rect, entry.GetAttributes().metadata.Name, ManifestStrings.ResolveString(-42026131), entry.GetAttributes().metadata.Modified, entry.GetAttributes().metadata.Label);
                            buffer.QueueLink(pageId, id);
                            // Stores the metadata row id under the slot, so later duplicates on
                            // this page can clamp against it.
                            seen.TryGetValue(slot, out ids);
                            if (ids == null) {
                                seen[slot] = ids = new int[1];
                            }
                            ids[0] = id;
                        }
                        if (entry.GetValue() != null) {
                            id = ReportWriter.WriteTitleRow(store, rect, entry.GetValue());
                            buffer.QueueLink(pageId, id);
                        }
                        if (entry.GetAttributes().fileName != null) {
                            id = ReportWriter.WriteLinkedRows(store, rect, entry.GetAttributes().fileName);
                            buffer.QueueLink(pageId, id);
                        }
                        if (entry.GetAttributes().filePath != null) {
                            RecordBuilder.BuildRecord(store, rect, entry.GetAttributes().filePath, pageId);
                            // A file-path record adds the slot with a null id array, so later
                            // duplicates are removed but not clamped.
                            if (!seen.ContainsKey(slot)) {
                                seen.Add(slot, null);
                            }
                        }
                        if (entry.GetAttributes().style != null) {
                            id = ReportWriter.WriteRangeRow(store, pageId, rect, entry.GetAttributes().style.FontSize, names.EnsureUniqueName(entry.GetAttributes().style.Name), string.Empty);
                            buffer.QueueLinkAndId(pageId, id);
                        }
                        // The original annotation is always dropped once its replacement rows
                        // exist; the removal itself happens in Flush.
                        buffer.MarkRemoved(annotationId);
                    }
                }
            }
        } finally {
            // Restored even when a pass throws, so the caller sees the store's saved state again.
            store.WriteInt(savedState);
        }
        // Flush runs only on success; if an exception escapes the passes, every queued link and
        // removal is discarded.
        buffer.Flush(store);
    }

    /// <summary>
    /// Rejects an empty path, a non-positive retry count and a path the cache cannot hold before
    /// any loading starts.
    /// </summary>
    public static void OpenDocument(IFieldValueStore store, string path, IEngineSettings settings) {
        if (string.IsNullOrEmpty(path)) {
            throw IGException.Create(ManifestStrings.ResolveString(-42299807) + path);
        }
        if (settings.GetRetryCount() <= 0) {
            throw IGException.Create(ManifestStrings.ResolveString(-42299830));
        }
        if (!CacheManager.Instance.IsCacheable(path)) {
            throw IGException.Create(ManifestStrings.ResolveString(-42299734) + path + ManifestStrings.ResolveString(-42182077));
        }
        IBooleanFlags flags = new ProcessingFlags();
        if (ImageGlueSettings.GetSetting(ManifestStrings.ResolveString(-42299669)) != 0) {
            flags.SetEnabled(true);
        }
        PageResources resources;
        // The structural repair and import resolution below run only for Pdf output, but resources
        // are applied for any format that returns.
        if (LoadDocument(store, path, settings, flags, out resources) == Office.ExportFormatKind.Pdf) {
            // Takes the document-level object's entry as root, then its first entry (current) and
            // last entry (last). The walk only happens when last differs from current and
            // current's parent points back at root.
            int root = store.ReadIndex(store.ReadCount(), ManifestStrings.ResolveString(-42299650));
            if (root != 0) {
                int current = store.ReadIndex(root, ManifestStrings.ResolveString(-42299710));
                int last = current == 0 ? 0 : store.ReadIndex(root, ManifestStrings.ResolveString(-42299693));
                int parent = last == 0 || last == current ? 0 : store.ReadIndex(current, ManifestStrings.ResolveString(-42299613));
                if (parent == root) {
                    // Follows next links while each next's parent is still root, and stops at a
                    // zero link or at a foreign parent. For example, with root R, chain C1→C2→C3,
                    // and C3's next having another parent, current ends at C3.
                    do {
                        int next = store.ReadIndex(current, ManifestStrings.ResolveString(-42299599));
                        if (next == 0) {
                            break;
                        }
                        parent = store.ReadIndex(next, ManifestStrings.ResolveString(-42299613));
                        if (parent == root) {
                            current = next;
                        }
                    } while (parent == root);
                    // If the recorded last entry is not where the chain actually ends, root's last
                    // entry is rewritten to current.
                    if (current != last) {
                        store.SetValue(root, ManifestStrings.ResolveString(-42299693), current);
                    }
                }
            }
            ImportResolver.ResolveImports(store, ManifestStrings.ResolveString(-42022518), true);
        }
        // Resources are null when the worker set no result; in that case no page rows or
        // annotation changes are made.
        if (resources != null) {
            ApplyResources(store, resources, settings);
        }
    }

    /// <summary>
    /// Holds deferred store changes: links to set on owners, ids to remove, and ids to append to
    /// the document-level object. It must be built with the constructor, because a default instance
    /// has null lists.
    /// </summary>
    private struct AnnotationBuffer {
        private List<KeyValuePair<int, int>> links;
        private List<int> removed;
        private List<int> ids;

        public AnnotationBuffer(bool reserved) {
            links = new List<KeyValuePair<int, int>>();
            removed = new List<int>();
            ids = new List<int>();
        }

        public void QueueLink(int ownerId, int id) {
            links.Add(new KeyValuePair<int, int>(ownerId, id));
        }

        /// <summary>
        /// Queues a link on the owner and also records the id for the document-level append in
        /// Flush.
        /// </summary>
        public void QueueLinkAndId(int ownerId, int id) {
            QueueLink(ownerId, id);
            ids.Add(id);
        }

        public void MarkRemoved(int id) {
            removed.Add(id);
        }

        /// <summary>
        /// Linear search, so the cost grows with the number of removals queued so far.
        /// </summary>
        public bool IsRemoved(int id) {
            return removed.Contains(id);
        }

        /// <summary>
        /// Applies changes in this order: owner links, then removals through WriteOffset, then
        /// appends to the document-level object.
        /// </summary>
        public void Flush(IFieldValueStore store) {
            foreach (KeyValuePair<int, int> link in links) {
                store.SetValue(link.Key, ManifestStrings.ResolveString(-42301368), link.Value);
            }
            foreach (int id in removed) {
                store.WriteOffset(id);
            }
            foreach (int id in ids) {
                store.SetValue(store.ReadCount(), ManifestStrings.ResolveString(-42301348), id);
            }
        }
    }

    /// <summary>
    /// Does the export on its own thread. Fields are public so the caller can read the outcome
    /// after Join.
    /// </summary>
    private sealed class LoadWorker {
        private string path;
        private IEngineSettings settings;
        private ExportOptions2 options;
        public ISettingsStore input;
        /// <summary>
        /// Volatile because the worker thread writes these fields and the caller reads them after
        /// Join returns or times out.
        /// </summary>
        public volatile TempFile reader;
        public volatile PageResources result;
        public volatile Exception error;
        private bool released;

        public LoadWorker(string path, IEngineSettings settings) {
            this.path = path;
            this.settings = settings;
        }

        /// <summary>
        /// Two-call handshake: the first call only sets released, the second disposes the temp
        /// file. For example, if the worker finishes first it just sets the flag, and the caller's
        /// later call disposes. On timeout the caller goes first and the still-running worker
        /// disposes when it ends.
        /// </summary>
        public void ReleaseReader() {
            lock (this) {
                if (released && reader != null) {
                    reader.Dispose();
                    reader = null;
                }
                released = true;
            }
        }

        /// <summary>
        /// Built once and cached, so the options used in Run and the format the caller switches on
        /// are the same instance.
        /// </summary>
        public ExportOptions2 BuildResponseInfo() {
            if (options == null) {
                options = new ExportOptions2(Office.ExportFormatKind.Pdf);
                options.OptimizeMode = Office.OptimizeKind.Print;
                // Markup content only when the handler is Annotations; otherwise Standard.
                options.ContentMode = settings.GetHandler() == ContentItemSet.Annotations ? Office.ContentKind.Markup : Office.ContentKind.Standard;
                options.Resolution = (int)settings.GetTimeoutTicks();
                // Bookmarks are created for the Default and Outline modes only.
                options.CreateBookmarks = settings.GetLoader() == BookmarkMode.Default || settings.GetLoader() == BookmarkMode.Outline;
                options.EnableFeature = settings.HasFeature();
                options.IncludeProperties = false;
            }
            return options;
        }

        /// <summary>
        /// Never throws: any failure goes into error, because an exception escaping a thread's
        /// start method would not reach the caller's Join.
        /// </summary>
        public void Run() {
            IScopedSession session = null;
            try {
                // When enabled, the input is reset before use and its changes are committed in the
                // finally, even after a failure.
                if (settings.IsEnabled()) {
                    input.Reset();
                }
                try {
                    input.set_Values(settings.GetProperties());
                    input.set_Loaded(settings.IsInitialized());
                    // An empty connection string is passed as null. Open failures are wrapped with
                    // the path and the inner message.
                    session = input.OpenSession(path, settings.GetConnectionString() == string.Empty ? null : settings.GetConnectionString(), settings.GetRetryCount());
                } catch (Exception openError) {
                    throw IGException.Create(ManifestStrings.ResolveString(-42301255) + path + ManifestStrings.ResolveString(-42300654) + openError.Message, openError);
                }
                ExportOptions2 exportOptions = BuildResponseInfo();
                // The temp file takes its extension from the export options, and the session
                // exports into it.
                reader = new TempFile(exportOptions.GetExtension());
                result = session.OpenSession(reader.GetPath(), exportOptions);
            } catch (Exception failure) {
                error = failure;
            } finally {
                // Cleanup errors are swallowed so they cannot replace an error already captured.
                if (session != null) {
                    try {
                        session.Dispose();
                    } catch {
                    }
                }
                if (settings.IsEnabled()) {
                    try {
                        input.CommitChanges();
                    } catch {
                    }
                }
                // This is the worker's half of the ReleaseReader handshake.
                ReleaseReader();
            }
        }
    }

    /// <summary>
    /// Makes names unique only when tracing is enabled; otherwise names pass through unchanged,
    /// null included.
    /// </summary>
    private struct NameGenerator {
        private bool enabled;
        private int counter;
        private List<string> names;

        public NameGenerator(bool enabled) {
            this.enabled = enabled;
            counter = 0;
            names = !enabled ? null : new List<string>();
        }

        /// <summary>
        /// A null or empty name gets a generated one, and a taken name is replaced until free. For
        /// example, "A" twice gives "A" and then prefix plus "0", or "1" if that name is taken too.
        /// </summary>
        public string EnsureUniqueName(string name) {
            if (enabled) {
                if (string.IsNullOrEmpty(name)) {
                    name = NextName();
                }
                while (names.Contains(name)) {
                    name = NextName();
                }
                names.Add(name);
            }
            return name;
        }

        /// <summary>
        /// The counter only grows, so generated numbers never repeat inside one generator.
        /// </summary>
        private string NextName() {
            string prefix = ManifestStrings.ResolveString(-42301339);
            int number = counter++;
            return prefix + number.ToString(NumberFormatInfo.InvariantInfo);
        }
    }
}

internal partial class AnnotatedElement : Element {
    /// <summary>
    /// Cleared by ResetElements together with the base element's state.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected NamedElement2 contentNode;

    public AnnotatedElement() {
    }

    /// <summary>
    /// Both atom-based constructors throw ArgumentException when Initialize rejects the input.
    /// </summary>
    public AnnotatedElement(Atom atom, IndirectObject reference) : this() {
        if (!Initialize(atom, reference)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public AnnotatedElement(IndirectObject reference) : this() {
        if (!Initialize(reference)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Owned and Borrowed set atom ownership explicitly and Default leaves it unchanged. Only the
    /// source's document is attached; its content is not copied.
    /// </summary>
    public AnnotatedElement(Element source, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.Owned) {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Borrowed) {
            SetOwnsAtom(false);
        }
        AttachDocument(source.GetDocument());
    }

    /// <summary>
    /// Also requires the underlying atom to be a dictionary.
    /// </summary>
    public override bool Initialize(Atom atom, IndirectObject reference) {
        return base.Initialize(atom, reference) && GetAtom() is DictAtom;
    }

    internal override void CollectKeys(List<string> keys) {
        base.CollectKeys(keys);
        keys.AddRange(new string[] { ManifestStrings.ResolveString(-42070639), ManifestStrings.ResolveString(-42073443) });
    }

    /// <summary>
    /// Lookup order is base class first, then the primary child, then this type's two own keys; the
    /// first non-None answer wins.
    /// </summary>
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != ElementFlags.None) {
            return kind;
        }
        TypedArrayElement child = GetPrimaryChild();
        if (child != null) {
            kind = child.GetKeyKind(key);
            if (kind != ElementFlags.None) {
                return kind;
            }
        }
        if (key == ManifestStrings.ResolveString(-42070639)) {
            kind = ElementFlags.Required;
        } else if (key == ManifestStrings.ResolveString(-42073443)) {
            kind = ElementFlags.Container;
        }
        return kind;
    }

    public override void Accept(ContentVisitor visitor) {
        try {
            // Returning here still runs the finally, so EndElement is called even for a declined
            // element.
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            TypedArrayElement child = GetPrimaryChild();
            if (child != null) {
                child.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42070639));
            string label = GetLabel();
            // A missing label opens a block; any label except null and the five listed values goes
            // to ProcessOperator.
            if (label == null) {
                visitor.BeginBlock();
            }
            if (label != ManifestStrings.ResolveString(-42070551) && label != ManifestStrings.ResolveString(-42070534) && label != ManifestStrings.ResolveString(-42070543) && label != ManifestStrings.ResolveString(-42070586) && label != ManifestStrings.ResolveString(-42070748) && label != null) {
                visitor.ProcessOperator(label);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42073443));
            NamedElement2 content = GetContent();
            // Content with no indirect reference is inline, so the pending block is closed before
            // the content is visited.
            if (content != null) {
                if (content.GetReference() == null && GetVisitor() != null) {
                    GetVisitor().EndBlock();
                }
                content.Accept(visitor);
            }
        } catch (Exception ex) {
            // Errors are reported to the visitor instead of thrown, and the visitor is then
            // detached in the finally.
            visitor.ReportError(this, ex);
        } finally {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    public TypedArrayElement GetPrimaryChild() {
        return GetBindingElement();
    }

    public string GetLabel() {
        return GetStringValue(ManifestStrings.ResolveString(-42070639));
    }

    public void SetLabel(string label) {
        SetStringValue(ManifestStrings.ResolveString(-42070639), label);
    }

    public override void ResetElements() {
        base.ResetElements();
        contentNode = null;
    }
}

internal partial class StyledElement : Element {
    /// <summary>
    /// Cleared by ResetElements together with the base element's state.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Element linkedNode;

    public StyledElement() {
    }

    public StyledElement(Atom atom, IndirectObject reference) : this() {
        if (!Initialize(atom, reference)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public StyledElement(IndirectObject reference) : this() {
        if (!Initialize(reference)) {
            throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Same ownership handling as the AnnotatedElement copy constructor: only the document is
    /// attached.
    /// </summary>
    public StyledElement(Element source, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.Owned) {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.Borrowed) {
            SetOwnsAtom(false);
        }
        AttachDocument(source.GetDocument());
    }

    public override bool Initialize(Atom atom, IndirectObject reference) {
        return base.Initialize(atom, reference) && GetAtom() is DictAtom;
    }

    internal override void CollectKeys(List<string> keys) {
        base.CollectKeys(keys);
        keys.AddRange(new string[] { ManifestStrings.ResolveString(-42058400), ManifestStrings.ResolveString(-42073366) });
    }

    /// <summary>
    /// The base class is asked first, and null keys give the base answer.
    /// </summary>
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != ElementFlags.None) {
            return kind;
        }
        if (key != null) {
            // Key length and single-character checks narrow each case to one candidate before the
            // full string comparison.
            switch (key.Length) {
            case 6:
                if (key[0] == 'F') {
                    if (key == ManifestStrings.ResolveString(-42058400)) {
                        kind = ElementFlags.Required;
                    }
                } else if (key[0] == 'L') {
                    if (key == ManifestStrings.ResolveString(-42008816)) {
                        kind = ElementFlags.Numeric | ElementFlags.Optional;
                    }
                }
                break;
            case 4:
                if (key[2] == 'm') {
                    if (key == ManifestStrings.ResolveString(-42024432)) {
                        kind = ElementFlags.NameToken;
                    }
                } else if (key[2] == 'r') {
                    if (key == ManifestStrings.ResolveString(-42024337)) {
                        kind = ElementFlags.NameToken;
                    }
                }
                break;
            case 9:
                if (key == ManifestStrings.ResolveString(-42024437)) {
                    kind = ElementFlags.Text;
                }
                break;
            case 1:
                // This key's flags depend on the element's current level value; see GetLevelFlags.
                if (key == ManifestStrings.ResolveString(-42073366)) {
                    kind = GetLevelFlags(GetLevel());
                }
                break;
            case 2:
                if (key == ManifestStrings.ResolveString(-42024421)) {
                    kind = ElementFlags.NameToken;
                }
                break;
            case 3:
                if (key == ManifestStrings.ResolveString(-42024326)) {
                    kind = ElementFlags.Array;
                }
                break;
            }
        }
        return kind;
    }

    /// <summary>
    /// Visits keys in a fixed order, sending unusual values to ProcessOperator and descending into
    /// the linked element. Errors go to ReportError and EndElement always runs.
    /// </summary>
    public override void Accept(ContentVisitor visitor) {
        try {
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42058400));
            if (GetName14() == null) {
                visitor.BeginBlock();
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42024437));
            string value = GetValue();
            if (value != ManifestStrings.ResolveString(-42024336) && value != ManifestStrings.ResolveString(-42024380) && value != ManifestStrings.ResolveString(-42024280) && value != null) {
                visitor.ProcessOperator(value);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42073366));
            int? level = GetLevel();
            // A null level compares false on both sides, so only set values outside 0 to 5 are
            // reported.
            if (level < 0 || level > 5) {
                visitor.ProcessOperator(level.ToString());
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42008816));
            // These getters run while the visitor is attached; their return values are discarded.
            GetStart();
            visitor.BeginKey(ManifestStrings.ResolveString(-42024421));
            Element linked = GetLinkedElement();
            if (linked != null) {
                linked.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42024432));
            GetTarget();
            visitor.BeginKey(ManifestStrings.ResolveString(-42024337));
            GetRel();
            visitor.BeginKey(ManifestStrings.ResolveString(-42024326));
            GetDirection();
        } catch (Exception ex) {
            visitor.ReportError(this, ex);
        } finally {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }

    /// <summary>
    /// A null level is treated as 0. For example, level 2 gives Numeric and Optional, null gives
    /// Numeric, Inheritable and Required, and 6 gives None.
    /// </summary>
    private static ElementFlags GetLevelFlags(int? level) {
        switch (level.GetValueOrDefault()) {
        case 0:
            return ElementFlags.Numeric | ElementFlags.Inheritable | ElementFlags.Required;
        case 1:
            return ElementFlags.Numeric | ElementFlags.Required;
        case 2:
            return ElementFlags.Numeric | ElementFlags.Optional;
        case 3:
            return ElementFlags.Numeric | ElementFlags.Inheritable | ElementFlags.Optional;
        case 4:
            return ElementFlags.Numeric | ElementFlags.NameToken;
        case 5:
            return ElementFlags.Container | ElementFlags.Deprecated;
        default:
            return ElementFlags.None;
        }
    }

    /// <summary>
    /// Each accessor below reads or writes one dictionary key, the same keys that CollectKeys,
    /// GetKeyKind and Accept use.
    /// </summary>
    public string GetName14() {
        return GetStringValue(ManifestStrings.ResolveString(-42058400));
    }

    public void SetName(string name) {
        SetStringValue(ManifestStrings.ResolveString(-42058400), name);
    }

    public string GetValue() {
        return GetStringValue(ManifestStrings.ResolveString(-42024437));
    }

    public void SetValue(string value) {
        SetStringValue(ManifestStrings.ResolveString(-42024437), value);
    }

    public int? GetLevel() {
        return GetIntValue(ManifestStrings.ResolveString(-42073366));
    }

    public void SetLevel(int? level) {
        SetIntValue(ManifestStrings.ResolveString(-42073366), level);
    }

    public int? GetStart() {
        return GetIntValue(ManifestStrings.ResolveString(-42008816));
    }

    public void SetStart(int? start) {
        SetIntValue(ManifestStrings.ResolveString(-42008816), start);
    }

    public string GetTarget() {
        return GetStringValue(ManifestStrings.ResolveString(-42024432));
    }

    public void SetTarget(string target) {
        SetStringValue(ManifestStrings.ResolveString(-42024432), target);
    }

    public string GetRel() {
        return GetStringValue(ManifestStrings.ResolveString(-42024337));
    }

    public void SetRel(string rel) {
        SetStringValue(ManifestStrings.ResolveString(-42024337), rel);
    }

    public string GetDirection() {
        return GetStringValue(ManifestStrings.ResolveString(-42024326));
    }

    public void SetDirection(string direction) {
        SetStringValue(ManifestStrings.ResolveString(-42024326), direction);
    }

    /// <summary>
    /// Clears the cached linked node after the base reset.
    /// </summary>
    public override void ResetElements() {
        base.ResetElements();
        linkedNode = null;
    }
}
