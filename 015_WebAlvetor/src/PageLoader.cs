/*
 * Loads a document through a shared store, runs the conversion on a worker thread bounded by a
 * timeout, and imports the output into a ReportSink. It then repairs the page tree and writes
 * annotations from the loaded session. LoadDocument retries the open up to five times while the
 * document is not ready, and it shares a LoadJob with the worker. The job's temporary output file
 * is disposed only after both the worker and the loader have released it. RepairPageTree validates
 * its input, loads, rewrites the root's last reference for text output, and calls
 * WriteAnnotations, which queues its reference changes in PendingEdits and applies them at the
 * end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using WebAlvetor.ImageGlue.Internal;

static class PageLoader
{
    /// <summary>
    /// Returns the output kind and, through result, the session built by the worker. It throws
    /// IGException on any failure, or after five attempts that never found the document ready.
    /// </summary>
    static BoolBox.OutputKind LoadDocument(ReportSink sink, string path, IBrowserSession session, IFlagSettings flags, out Session result)
    {
        LoadJob job;
        object lockObject;

        OpenSettings settings = new(flags);
        settings.Timeout = session.GetTimeout();
        // A nonzero license option turns on extended mode.
        settings.ExtendedMode = LicenseCheck.GetOption(StringTable.Get(1990203830)) != 0;

        for (int attempt = 0; attempt < 5; attempt++)
        {
            // Reset on each attempt, because Open may hand back an object whose monitor this
            // method must exit.
            lockObject = null;
            bool opened = false;

            job = new LoadJob(path, session);
            try
            {
                #region Open Document.

                job.Document = DocumentStore.Default.Open(path, settings, ref lockObject);

                if (job.Document == null)
                    throw IGException.Create(StringTable.Get(1990203853) + path +
                        StringTable.Get(1990642541));

                // A protected document is refused when a user agent is set.
                if (!string.IsNullOrEmpty(session.GetUserAgent()) &&
                    (object)job.Document is ProtectedDocument)
                    throw IGException.Create(StringTable.Get(1990203898));

                // A document that is not ready is closed and opened again on the next attempt; the
                // outer finally still exits any monitor taken for it.
                if (!job.Document.IsReady())
                {
                    DocumentStore.Default.Close(job.Document);
                    continue;
                }

                opened = true;
                bool finished = false;

                try
                {
                    // The load runs on its own thread so that Join can bound it with the session
                    // timeout.
                    System.Threading.Thread worker = new(job.RunLoad);
                    worker.Start();
                    finished = worker.Join(session.GetTimeout());

                    // An error stored by the worker takes priority over the timeout. Setting
                    // finished keeps the finally block from closing the document.
                    if (job.Error != null)
                    {
                        finished = true;
                        throw IGException.Create(StringTable.Get(1990203498) + job.Error.Message, job.Error);
                    }

                    if (!finished)
                        throw IGException.Create(StringTable.Get(1990203537));
                }
                finally
                {
                    // The document is closed here only when the worker did not finish in time.
                    if (!finished)
                        DocumentStore.Default.Close(job.Document);

                    if (lockObject != null)
                    {
                        // Cleared after exiting so that the outer finally does not exit the same
                        // monitor twice.
                        System.Threading.Monitor.Exit(lockObject);
                        lockObject = null;
                    }
                }

                // Text output is read from the temporary file through ReadPathAndClose, vector
                // output is imported by path, and any other kind throws.
                switch (job.GetParameters().Kind)
                {
                    case BoolBox.OutputKind._Text:
                        {
                            string error = sink.ImportText(job.Container.ReadPathAndClose(), null, true, session);
                            // ImportText reports failure by returning a message, which is turned
                            // into an exception here.
                            if (error != null)
                                throw IGException.Create(error);

                            break;
                        }

                    case BoolBox.OutputKind._Vector:
                        sink.ImportVector(job.Container.GetPath(), session);
                        break;

                    default:
                        throw IGException.Create(StringTable.Get(1990203587));
                }

                #endregion
            }
            finally
            {
                if (lockObject != null)
                    System.Threading.Monitor.Exit(lockObject);

                // This call and the one at the end of RunLoad are the two releases, and whichever
                // comes second disposes the temporary file. On a timeout, the worker disposes the
                // file when it ends.
                if (opened)
                    job.ReleaseContainer();
            }

            // Reached only after the import succeeded; a document that is not ready leaves through
            // continue before this point.
            result = job.Result;
            return job.GetParameters().Kind;
        }

        // All five attempts found the document not ready.
        throw IGException.Create(StringTable.Get(1990203626) + path + StringTable.Get(1990642541));
    }

    /// <summary>
    /// Collects reference changes while WriteAnnotations walks the pages, then applies them in one
    /// pass at the end.
    /// </summary>
    private struct PendingEdits
    {
        private List<KeyValuePair<int, int>> _updates;
        private List<int> _deleted;
        private List<int> _added;

        /// <summary>
        /// The bool is ignored. Calling this constructor is what creates the lists, which
        /// default(PendingEdits) leaves null, so any call on a default value would throw
        /// NullReferenceException.
        /// </summary>
        public PendingEdits(bool unused)
        {
            _updates = new List<KeyValuePair<int, int>>();
            _deleted = new List<int>();
            _added = new List<int>();
        }

        public void QueueUpdate(int ownerId, int itemId)
        {
            _updates.Add(new KeyValuePair<int, int>(ownerId, itemId));
        }

        /// <summary>
        /// An added item is linked to its owner and, at Commit, also linked to the root.
        /// </summary>
        public void QueueAdd(int ownerId, int itemId)
        {
            QueueUpdate(ownerId, itemId);
            _added.Add(itemId);
        }

        public void MarkDeleted(int itemId)
        {
            _deleted.Add(itemId);
        }

        public bool IsDeleted(int itemId)
        {
            // A linear search over the queued ids.
            return _deleted.Contains(itemId);
        }

        /// <summary>
        /// Owner links are applied first, then deletions, then root links for added items; nothing
        /// reaches the sink before this call.
        /// </summary>
        public void Commit(ReportSink sink)
        {
            foreach (KeyValuePair<int, int> item in _updates)
                sink.SetReference(item.Key, StringTable.Get(1990203750), item.Value);

            foreach (int item in _deleted)
                sink.DeleteObject(item);
            foreach (int item in _added)
                sink.SetReference(sink.GetRootId(), StringTable.Get(1990203762), item);
        }
    }

    /// <summary>
    /// When the generator is disabled, names pass through unchanged, including null or empty ones.
    /// </summary>
    struct UniqueNameGenerator
    {
        private bool _enabled;
        private int _counter;
        private List<string> _used;

        public UniqueNameGenerator(bool enabled)
        {
            _enabled = enabled;
            _counter = 0;
            _used = _enabled ? new List<string>() : null;
        }

        public string MakeUnique(string name)
        {
            if (_enabled)
            {
                // An empty name gets a generated one, which is itself checked against the names
                // already used.
                if (string.IsNullOrEmpty(name))
                    name = NextName();

                while (_used.Contains(name))
                    name = NextName();

                _used.Add(name);
            }

            return name;
        }

        private string NextName()
        {
            // A prefix plus a counter that starts at 0 and is formatted with the invariant
            // culture; each call uses up a number even when the resulting name is already taken.
            return StringTable.Get(1990203723) + _counter++.ToString(NumberFormatInfo.InvariantInfo);
        }
    }

    /// <summary>
    /// Shared between the loading thread and the worker. The loader sets Document before the worker
    /// starts, and the worker sets Container, Result and Error, which are volatile for the reads
    /// after Join.
    /// </summary>
    private sealed class LoadJob
    {
        private string _path;
        private IBrowserSession _session;
        private SessionOptions _parameters;
        public IDocumentSession Document;
        public volatile TempFile Container;
        public volatile Session Result;
        public volatile Exception Error;
        private bool _released;

        public LoadJob(string path, IBrowserSession session)
        {
            _path = path;
            _session = session;
        }

        /// <summary>
        /// The first call only marks the job and the second disposes the temporary file, so the
        /// file outlives whichever side finishes first. The lock keeps the two calls from racing.
        /// </summary>
        public void ReleaseContainer()
        {
            lock (this)
            {
                if (_released)
                {
                    if (Container != null)
                    {
                        Container.Dispose();
                        Container = null;
                    }
                }
                _released = true;
            }
        }

        public SessionOptions GetParameters()
        {
            // Built once on first use and then reused, so the worker and the loader see the same
            // object.
            if (_parameters == null)
            {
                _parameters = new(BoolBox.OutputKind._Text);
                _parameters.Detail = BoolBox.DetailMode._Default;
                _parameters.Transparency = _session.GetCookies() == ContentSelection._IgnoreTransparency ?
                    BoolBox.TransparencyMode._Exclude : BoolBox.TransparencyMode._Include;
                // The cast narrows the content length to int.
                _parameters.ContentLength = (int)_session.GetContentLength();
                // Headers are ignored when the session's mode is _None or _Disable.
                _parameters.IgnoreHeaders = _session.GetHeaders() == BookmarkMode._None ||
                    _session.GetHeaders() == BookmarkMode._Disable;
                _parameters.UseCache = _session.IsCached();
                _parameters.Verbose = false;
            }

            return _parameters;
        }

        public void RunLoad()
        {
            ISessionFactory factory = null;

            try
            {
                // Secure mode is entered before the factory is made and left in the finally block
                // under the same condition.
                if (_session.IsSecure())
                    Document.EnterSecureMode();

                try
                {
                    Document.SetFormFields(_session.GetFormFields());
                    Document.SetCredentials(_session.HasCredentials());

                    // An empty user agent is passed as null.
                    factory = Document.CreateSessionFactory(_path, _session.GetUserAgent() ==
                        string.Empty ? null : _session.GetUserAgent(), _session.GetTimeout());
                }
                catch (Exception ex)
                {
                    // Setup failures are rethrown with the path added, then caught below and
                    // stored.
                    throw IGException.Create(StringTable.Get(1990203799) + _path + StringTable.Get(1990203964) + ex.Message, ex);
                }

                SessionOptions options = GetParameters();

                // The temporary file is created before OpenSession writes to its path.
                Container = new TempFile(options.CreateTempPath());
                Result = factory.OpenSession(Container.GetPath(), options);
            }
            catch (Exception ex)
            {
                // The exception is stored rather than thrown, because the loader reads Error after
                // Join and an unhandled exception on this thread would not reach it.
                Error = ex;
            }
            finally
            {
                // Cleanup errors are swallowed so that they cannot replace Error.
                if (factory != null)
                    try
                    {
                        factory.Dispose();
                    }
                    catch { }

                if (_session.IsSecure())
                    try
                    {
                        Document.ExitSecureMode();
                    }
                    catch { }

                // This thread's half of the two-call release.
                ReleaseContainer();
            }
        }
    }

    /// <summary>
    /// The path must be non-empty, the timeout positive and the document present in the store
    /// before any loading starts.
    /// </summary>
    public static void RepairPageTree(ReportSink sink, string path, IBrowserSession session)
    {
        IFlagSettings flags;
        Session loaded;
        int first, last, parent, next;

        if (string.IsNullOrEmpty(path))
            throw IGException.Create(StringTable.Get(1990205263) + path);

        if (session.GetTimeout() <= 0)
            throw IGException.Create(StringTable.Get(1990205284));

        if (!DocumentStore.Default.Exists(path))
            throw IGException.Create(StringTable.Get(1990205316) + path + StringTable.Get(1990642541));

        flags = new DefaultFlags();
        // A nonzero license option enables flag B.
        if (LicenseCheck.GetOption(StringTable.Get(1990205381)) != 0)
            flags.SetEnabledB(true);

        if (LoadDocument(sink, path, session, flags, out loaded) == BoolBox.OutputKind._Text)
        {
            int root;

            // The page-tree repair runs only for text output; a GetReference result of 0 means no
            // reference.
            root = sink.GetReference(sink.GetRootId(), StringTable.Get(1990205392));

            if (root != 0)
            {
                first = sink.GetReference(root, StringTable.Get(1990205420));
                last = first == 0 ? 0 : sink.GetReference(root, StringTable.Get(1990205437));
                // parent is looked up only when first and last are two distinct nonzero nodes;
                // otherwise it stays 0 and the walk is skipped.
                parent = last == 0 || last == first ? 0 : sink.GetReference(first, StringTable.Get(1990204941));

                if (parent == root)
                {
                    // Walks the sibling chain from first while each next node names root as its
                    // parent, leaving first at the last such node. For example, if A's next is B
                    // with parent root and B's next is C with another parent, first ends as B.
                    do
                    {
                        next = sink.GetReference(first, StringTable.Get(1990204959));
                        if (next == 0)
                            break;
                        parent = sink.GetReference(next, StringTable.Get(1990204941));
                        if (parent == root)
                            first = next;
                    }
                    while (parent == root);

                    // The stored last reference is rewritten only when it differs from the result
                    // of the walk.
                    if (first != last)
                        sink.SetReference(root, StringTable.Get(1990205437), first);
                }
            }

            PageTreeCleaner.Clean(sink, StringTable.Get(1990482084), true);
        }

        // Annotations are written for any output kind, as long as the worker produced a session.
        if (loaded != null)
            WriteAnnotations(sink, loaded, session);
    }

    /// <summary>
    /// Makes two passes over all pages. The first creates layers, attribute nodes and annotations
    /// from Patterns, and the second turns record entries into overlays, links, relations, table
    /// rows and annotations. The current page is restored afterwards, and queued edits are
    /// committed only if neither pass threw.
    /// </summary>
    private static void WriteAnnotations(ReportSink sink, Session loaded, IBrowserSession session)
    {
        RecordList records;
        ObjectReference2 record;
        int created, pageId, count, index, entryId, recordId, groupId;
        string reference;
        string entryName;
        SortedDictionary<int, int[]> headers;
        PendingEdits edits = new(false);
        // Name uniqueness is enforced only when the session is redirected.
        UniqueNameGenerator names = new(session.IsRedirected());

        int savedPage = sink.GetPageId();
        try
        {
            if (loaded.Patterns != null && loaded.Patterns.Count > 0)
            {
                NodeFactory.LayerPair layers = null;

                for (int page = 1, pageCount = sink.GetPageCount(); page <= pageCount; page++)
                {
                    sink.SetPageNumber(page);
                    // groupId is taken from the current page the first time a pattern on this page
                    // creates a node.
                    groupId = 0;

                    // A pattern needs a matching page Index and a Box. Layer beats Attribute,
                    // which beats Action, so one pattern creates at most one node.
                    foreach (PatternContext pattern in loaded.Patterns)
                        if (pattern.Index == page && pattern.Box != null)
                        {
                            if (pattern.Layer != null)
                            {
                                if (groupId == 0)
                                    groupId = sink.GetPageId();

                                // One LayerPair is built on first use and shared by every page.
                                layers ??= new NodeFactory.LayerPair(sink);
                                // Boxes are described at the sink's native scale.
                                created = NodeFactory.CreateLayer(sink, pattern.Box.Describe(sink.GetNativeOptions().GetScale()),
                                    groupId, names.MakeUnique(pattern.Layer.Name), pattern.Layer.Visible, layers);
                                edits.QueueAdd(groupId, created);
                            }
                            else if (pattern.Attribute != null)
                            {
                                if (groupId == 0)
                                    groupId = sink.GetPageId();
                                edits.QueueAdd(groupId, NodeFactory.CreateAttributeNode(sink, pattern.Box.Describe(sink.GetNativeOptions().GetScale()),
                                    pattern.Attribute.Value, groupId, names.MakeUnique(pattern.Attribute.Name), pattern.Attribute.Items));
                            }
                            else if (pattern.Action != null)
                            {
                                if (groupId == 0)
                                    groupId = sink.GetPageId();
                                edits.QueueAdd(groupId, NodeFactory.CreateAnnotation(sink, groupId, pattern.Box.Describe(sink.GetNativeOptions().GetScale()),
                                    pattern.Action.Amount, names.MakeUnique(pattern.Action.Name), pattern.Action.Text));
                            }
                        }
                }
            }

            records = loaded.Records;
            headers = new SortedDictionary<int, int[]>();

            if (records != null && records.Count > 0)
            {
                for (int page = 1, pageCount = sink.GetPageCount(); page <= pageCount; page++)
                {
                    sink.SetPageNumber(page);
                    // headers lists the records already handled on this page. An int[] holds the
                    // id of the overlay created for that record, and null means a row was written
                    // without an overlay.
                    headers.Clear();

                    pageId = sink.GetPageId();
                    // count is read from the page, and each entry is fetched by a name built from
                    // its index in the invariant culture.
                    for (count = sink.GetReference(pageId, StringTable.Get(1990205208)), index = 0; index < count; index++)
                    {
                        entryId = sink.GetReference(pageId, StringTable.Get(1990205236) + index.ToString(NumberFormatInfo.InvariantInfo) + StringTable.Get(1990205243));

                        // Only entries whose type text matches the table value and whose reference
                        // parses as an object reference are converted.
                        if (entryId != 0 &&
                            sink.GetText(entryId, StringTable.Get(1990643699)) == StringTable.Get(1990499338))
                        {
                            reference = sink.GetText(entryId, StringTable.Get(1990469308));

                            if (ObjectReference2.IsReference(reference))
                            {
                                recordId = ObjectReference2.ParseReference(reference);

                                // For a record already seen on this page, the duplicate entry is
                                // only clamped to the existing overlay, if there is one, and
                                // queued for deletion.
                                if (headers.TryGetValue(recordId, out int[] header))
                                {
                                    if (!edits.IsDeleted(entryId))
                                    {
                                        if (header != null && header[0] != 0)
                                            NodeFactory.ClampBounds(sink, header[0], sink.GetText(entryId, StringTable.Get(1990468034)));
                                        edits.MarkDeleted(entryId);
                                    }
                                    continue;
                                }

                                record = records[recordId];
                                entryName = sink.GetText(entryId, StringTable.Get(1990468034));

                                if (record.GetMetadata().Overlay != null)
                                {
                                    created = NodeFactory.CreateImageOverlay(sink, entryName, record.GetMetadata().Overlay.Source, StringTable.Get(1990470211), record.GetMetadata().Overlay.Title, record.GetMetadata().Overlay.Created);
                                    edits.QueueUpdate(pageId, created);

                                    // The earlier check means no entry exists yet, so a one-slot
                                    // array is created to hold the overlay id.
                                    headers.TryGetValue(recordId, out header);
                                    if (header == null)
                                        headers[recordId] = header = new int[1];
                                    header[0] = created;
                                }

                                if (record.GetLabel() != null)
                                {
                                    created = NodeFactory.CreateLink(sink, entryName, record.GetLabel());
                                    edits.QueueUpdate(pageId, created);
                                }

                                if (record.GetMetadata().Relation != null)
                                {
                                    created = NodeFactory.CreateRelation(sink, entryName, record.GetMetadata().Relation);
                                    edits.QueueUpdate(pageId, created);
                                }

                                if (record.GetMetadata().Row != null)
                                {
                                    TableRowWriter.WriteRow(sink, entryName, record.GetMetadata().Row, pageId);
                                    // A record with a row but no overlay is still listed, with
                                    // null, so later entries for it count as duplicates. A record
                                    // with neither is not listed, and later entries for it are
                                    // converted again.
                                    if (!headers.ContainsKey(recordId))
                                        headers.Add(recordId, null);
                                }

                                if (record.GetMetadata().Action != null)
                                {
                                    created = NodeFactory.CreateAnnotation(sink, pageId, entryName, record.GetMetadata().Action.Amount,
                                        names.MakeUnique(record.GetMetadata().Action.Name), string.Empty);
                                    edits.QueueAdd(pageId, created);
                                }

                                // The original entry is queued for deletion once its nodes have
                                // been made.
                                edits.MarkDeleted(entryId);
                            }
                        }
                    }
                }
            }
        }
        finally
        {
            // Restores the page that was current before the passes, even on an exception.
            sink.SetPageId(savedPage);
        }

        // Placed outside the finally block, so an exception in either pass leaves the queued
        // reference changes unapplied.
        edits.Commit(sink);
    }
}
