/*
 * Parses the content streams of pages, annotations and nested streams in a Document2 into
 * ArrayAtom token lists. It records each result per object and collects warnings instead of
 * throwing. ProcessPages selects each page through the document's PageNumber and passes it to
 * ProcessPageObject. That method parses its streams through ProcessContent and then walks its form
 * fields through ProcessAnnotation. ProcessContent scans the parsed tokens for names of nested
 * objects, looks them up with CollectEntries, and recurses through ProcessStream. A shared visited
 * set of object ids stops every cycle and stops repeat work. With flatten output on, parse offsets
 * and per-stream lengths are kept, so ResolveSegment and GetRange can map token positions back to
 * byte ranges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using WebAlvetor.IG.Atoms;

[Category("Component")]
internal sealed class ContentsProcessor
{
    /// <summary>
    /// Ids of pages, annotations and streams already handled. It is never cleared, so processing
    /// the same page again on this instance does nothing.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private HashSet<int> visited = new HashSet<int>();
    /// <summary>
    /// Passed to StreamInspector.HasHeaderReference on every page when expand-all is on.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private HashSet<int> inspected = new HashSet<int>();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Dictionary<IndirectObject, ArrayAtom> contents = new Dictionary<IndirectObject, ArrayAtom>();
    /// <summary>
    /// Per-object parse state, created on demand by GetState.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Dictionary<IndirectObject, DocumentState> states = new Dictionary<IndirectObject, DocumentState>();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private bool headerAppended;
    /// <summary>
    /// The most recently used state, kept so that repeated calls for one object skip the dictionary
    /// lookup.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private DocumentState lastState;
    /// <summary>
    /// Maps each annotation to the streams found under it. An entry is added even when no streams
    /// are found.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Dictionary<Annotation2, List<StreamObject>> pageLinks = new Dictionary<Annotation2, List<StreamObject>>();
    private Document2 document;
    private bool expandAll;
    private bool resolveLinks;
    private bool validateFields;
    private bool allowRecovery;
    private bool scanChildren;
    private bool traceEnabled;
    private bool flattenOutput;
    /// <summary>
    /// Raised at the end of ProcessContent for each object whose content parsed. Nested objects are
    /// reported before the object that refers to them.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Action<IndirectObject> DocumentProcessed;
    /// <summary>
    /// The three keys read from each annotation's sub-dictionary in ProcessAnnotation.
    /// </summary>
    private string[] lookupNames = new[] { ManifestStrings.ResolveString(-42059125), ManifestStrings.ResolveString(-42055027), ManifestStrings.ResolveString(-42071005) };
    /// <summary>
    /// Null until AddWarning creates it on the first warning.
    /// </summary>
    private StringBuilder warnings;

    private ContentsProcessor()
    {
    }

    /// <summary>Contents constructor.</summary>
    [Category("Settings"), Description("Contents constructor.")]
    public ContentsProcessor(Document2 a)
    {
        if (a is null)
        {
            throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(new ArgumentNullException(ManifestStrings.ResolveString(-42300138)), true);
        }
        // Defaults: expand-all off, and links, field validation, recovery, child scanning and
        // tracing on. Flatten output stays off, as the field default.
        SetContents(a);
        SetExpandAll(false);
        SetResolveLinks(true);
        SetValidateFields(true);
        SetAllowRecovery(true);
        SetScanChildren(true);
        SetTraceEnabled(true);
    }

    internal Document2 GetContents()
    {
        return document;
    }

    private void SetContents(Document2 a)
    {
        document = a;
    }

    public bool GetExpandAll()
    {
        return expandAll;
    }

    public void SetExpandAll(bool a)
    {
        expandAll = a;
    }

    public bool GetResolveLinks()
    {
        return resolveLinks;
    }

    public void SetResolveLinks(bool a)
    {
        resolveLinks = a;
    }

    public bool GetValidateFields()
    {
        return validateFields;
    }

    public void SetValidateFields(bool a)
    {
        validateFields = a;
    }

    public bool GetAllowRecovery()
    {
        return allowRecovery;
    }

    public void SetAllowRecovery(bool a)
    {
        allowRecovery = a;
    }

    public bool GetScanChildren()
    {
        return scanChildren;
    }

    public void SetScanChildren(bool a)
    {
        scanChildren = a;
    }

    public bool GetTraceEnabled()
    {
        return traceEnabled;
    }

    public void SetTraceEnabled(bool a)
    {
        traceEnabled = a;
    }

    public bool GetFlattenOutput()
    {
        return flattenOutput;
    }

    public void SetFlattenOutput(bool a)
    {
        flattenOutput = a;
    }

    public IDictionary<IndirectObject, ArrayAtom> GetDocuments()
    {
        return contents;
    }

    /// <summary>
    /// Drops the parse result and state, and clears the cached state if it belongs to this object.
    /// The id stays in visited, so the object is not parsed again.
    /// </summary>
    internal void ForgetDocument(IndirectObject a)
    {
        GetDocuments().Remove(a);
        states.Remove(a);
        if (lastState != null && lastState.GetDocument() == a)
        {
            lastState = null;
        }
    }

    /// <summary>
    /// A first call for an object creates an empty state bound to it and stores it. Later calls
    /// return that same instance.
    /// </summary>
    private DocumentState GetState(IndirectObject a)
    {
        if (lastState != null && lastState.GetDocument() == a)
        {
            return lastState;
        }
        DocumentState b = null;
        states.TryGetValue(a, out b);
        if (b == null)
        {
            b = new DocumentState();
            b.SetDocument(a);
            states[a] = b;
        }
        lastState = b;
        return b;
    }

    public IDictionary<Annotation2, List<StreamObject>> GetPageLinks()
    {
        return pageLinks;
    }

    internal string[] GetLookupNames()
    {
        return lookupNames;
    }

    internal void SetLookupNames(string[] a)
    {
        lookupNames = a;
    }

    public StringBuilder GetWarnings()
    {
        return warnings;
    }

    public void SetWarnings(StringBuilder a)
    {
        warnings = a;
    }

    /// <summary>
    /// A document with zero pages does nothing, because ProcessRange would reject page 1.
    /// </summary>
    public void ProcessAll()
    {
        int a = GetContents().PageCount;
        if (a > 0)
        {
            ProcessRange(1, a);
        }
    }

    /// <summary>
    /// Page numbers are 1-based, so valid values run from 1 to PageCount.
    /// </summary>
    public void ProcessPage(int a)
    {
        if (a < 1 || a > GetContents().PageCount)
        {
            throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42381408), a, ManifestStrings.ResolveString(-42381391)), true);
        }
        ProcessRange(a, a);
    }

    public void ProcessPageWith(int a, StreamObject[] b)
    {
        if (a < 1 || a > GetContents().PageCount)
        {
            throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42381408), a, ManifestStrings.ResolveString(-42381391)), true);
        }
        ProcessPages(a, a, b);
    }

    /// <summary>
    /// Both ends are inclusive and b must not be below a. ProcessRange(2, 4) processes pages 2, 3
    /// and 4.
    /// </summary>
    public void ProcessRange(int a, int b)
    {
        int e = GetContents().PageCount;
        if (a < 1 || a > e)
        {
            throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42381362), a, ManifestStrings.ResolveString(-42381391)), true);
        }
        if (b < a || b > e)
        {
            throw WebAlvetor.ImageGlue.Internal.IGException.Transcode(new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42381360), b, ManifestStrings.ResolveString(-42382300)), true);
        }
        ProcessPages(a, b, null);
    }

    public bool IsVisited(IndirectObject a)
    {
        return visited.Contains(a.ObjectId);
    }

    public void ProcessItem(StreamObject a)
    {
        ProcessStream(a);
    }

    /// <summary>
    /// Maps offset b, with length e, in an object's flattened content to a stream and an offset
    /// within it. Objects that are not pages map to themselves unchanged.
    /// </summary>
    internal Tuple<StreamObject, int> ResolveSegment(IndirectObject a, int b, int e)
    {
        if (!GetFlattenOutput())
        {
            throw new Exception(ManifestStrings.ResolveString(-42382264));
        }
        if (!(a is PageRef))
        {
            return new Tuple<StreamObject, int>(a as StreamObject, b);
        }
        DocumentState g = GetState(a);
        int i = 0;
        // Stream boundaries are cumulative, with one extra position between streams. With counts
        // [10, 5], stream 0 covers 0–9 and stream 1 starts at 11. So b = 12, e = 2 gives stream 1,
        // offset 1. A span that runs past the end of its stream throws.
        for (int m = 0; m < g.GetCounts().Length; m++)
        {
            int p = i + g.GetCounts()[m];
            if (b < p)
            {
                if (b + e > p)
                {
                    throw new Exception(ManifestStrings.ResolveString(-42382164));
                }
                return new Tuple<StreamObject, int>(g.GetItems()[m], b - i);
            }
            i = p + 1;
        }
        // Reached when b lies beyond every stream of the page.
        throw new Exception(ManifestStrings.ResolveString(-42382178));
    }

    /// <summary>
    /// e must be the index of an operator in b. The range runs from the recorded offset of its
    /// first operand to the end of the operator text. Example: two operands, indexes[3] = 40,
    /// indexes[5] = 46, and text length 2 give (40, 8). Offsets exist only if flatten output was on
    /// when the object was parsed.
    /// </summary>
    public Tuple<int, int> GetRange(IndirectObject a, ArrayAtom b, int e)
    {
        DocumentState r = GetState(a);
        var g = (OperatorAtom)b[e];
        int i = OperatorAtom.FindOperands(b, e).Length;
        int m = r.GetIndexes()[e - i];
        int p = r.GetIndexes()[e] + g.Text.Length;
        return new Tuple<int, int>(m, p - m);
    }

    private void ProcessPages(int a, int b, StreamObject[] e)
    {
        // The header is added once per instance, before the first page, and only while link
        // resolving is on.
        if (GetResolveLinks() && !headerAppended)
        {
            headerAppended = true;
            StreamInspector.AppendHeader(GetContents());
        }
        for (int g = a; g <= b; g++)
        {
            // Setting PageNumber must come before reading CurrentPage, which picks the page
            // object. The cast throws if that object is not a PageRef.
            GetContents().PageNumber = g;
            var i = (PageRef)GetContents().IndirectObjectStore[GetContents().CurrentPage];
            ProcessPageObject(i, e);
        }
    }

    private void ProcessPageObject(PageRef a, StreamObject[] b)
    {
        if(a == null || visited.Contains(a.ObjectId)) { return; }
        // Marked before processing, so any reference back to this page is ignored.
        visited.Add(a.ObjectId);
        if (GetExpandAll() && StreamInspector.HasHeaderReference(a, GetValidateFields(), inspected)) a.SetHeaderReferenced(true);
        try
        {
            // Given streams replace the page's own content streams, which are used when none are
            // passed.
            if (b == null) { b = a.GetContentStreams(); }
            ProcessContent(a, null, b);
            // Items and counts are stored only for pages, and only with flatten output on.
            // ResolveSegment needs both.
            if (GetFlattenOutput())
            {
                DocumentState p = GetState(a);
                p.SetItems(b);
                p.SetCounts(a.GetObjectLengths(b));
            }
        }
        catch (Exception e)
        {
            // A failure while parsing or recording is reported with the page id. The form fields
            // are still processed below.
            AddWarning(string.Format(ManifestStrings.ResolveString(-42382085), a.ObjectId, e.Message));
        }
        if (!GetValidateFields()) return;
        foreach (Annotation2 m in a.GetFormFields())
        {
            ProcessAnnotation(m);
        }
    }

    private void ProcessAnnotation(Annotation2 a)
    {
        if (a == null || visited.Contains(a.ObjectId)) { return; }
        visited.Add(a.ObjectId);
        var i = new List<StreamObject>();
        // Registered before any lookup, so annotations with nothing to process still appear in
        // GetPageLinks.
        pageLinks[a] = i;
        var e = a.ResolveAtom(Atom.GetChild(a.Content, ManifestStrings.ResolveString(-42070976)));
        // When the sub-dictionary is missing and recovery is allowed, ThrowIfError is called and
        // the lookup is tried once more.
        if (e == null && GetAllowRecovery())
        {
            a.ThrowIfError();
            e = a.ResolveAtom(Atom.GetChild(a.Content, ManifestStrings.ResolveString(-42070976)));
        }
        if (e is null) return;
        // Each key may hold a single stream or a dictionary of streams. In a dictionary, a value
        // that is not a stream gives a warning naming the annotation and key, and the rest are
        // still processed.
        foreach (string s in GetLookupNames())
        {
            var p = Atom.GetChild(e, s);
            StreamObject b = a.ResolveObject(p) as StreamObject;
            if (b != null)
            {
                ProcessFieldObject(b);
                i.Add(b);
            }
            else
            {
                var r = a.ResolveAtom(p) as DictAtom;
                if (r != null)
                {
                    using (var t = r.GetPairEnumerator())
                    {
                        while (t.MoveNext())
                        {
                            var v = t.Current;
                            b = a.ResolveObject(v.Value) as StreamObject;
                            if (b == null)
                            {
                                AddWarning(string.Format(ManifestStrings.ResolveString(-42382047), a.ObjectId, v.Key));
                                continue;
                            }
                            ProcessFieldObject(b);
                            i.Add(b);
                        }
                    }
                }
            }
        }
    }

    private void ProcessFieldObject(StreamObject a)
    {
        ProcessStream(a);
    }

    private void ProcessColorSpace(StreamObject a)
    {
        ProcessStream(a);
    }

    /// <summary>
    /// The stream is both the owner of the result and its only source.
    /// </summary>
    private void ProcessStream(StreamObject a)
    {
        if (a == null || visited.Contains(a.ObjectId)) { return; }
        visited.Add(a.ObjectId);
        ProcessContent(a, a, null);
    }

    private void ProcessContent(IndirectObject a, StreamObject b, StreamObject[] e)
    {
        ArrayAtom g;
        IList<int> i = null;
        try
        {
            // A single stream is parsed when b is given, otherwise the array e. Only the flatten
            // variants fill i with offsets, so i stays null when flatten output is off.
            g = b != null ? (GetFlattenOutput() ? ArrayAtom.FromHandle(b, out i) : ArrayAtom.FromHandle(b)) : (GetFlattenOutput() ? ArrayAtom.FromHandles(e, out i) : ArrayAtom.FromHandles(e));
        }
        catch (Exception r)
        {
            AddWarning(r.Message);
            // After a parse failure no state is recorded and DocumentProcessed is not raised for
            // this object.
            return;
        }
        DocumentState s = GetState(a);
        // Overwrites any earlier result for the same object.
        contents[a] = g;
        s.SetStructure(g);
        s.SetIndexes(i);
        if (GetScanChildren())
        {
            var t = new HashSet<string>();
            // Collects the name in operand 0 of each matching operator. The set removes
            // duplicates, so each name is resolved once. An operator whose operands cannot be
            // found gives a warning with its token position.
            var v = OperatorAtom.GetTokens(g, new string[] { ManifestStrings.ResolveString(-42046454) });
            for (int m = 0; m < v.Count; m++)
            {
                var p = OperatorAtom.FindOperands(g, v[m].Item2);
                if (p == null)
                {
                    AddWarning(string.Format(ManifestStrings.ResolveString(-42381981), a.ObjectId, v[m].Item2));
                    continue;
                }
                t.Add(((NameAtom)p[0]).Text);
            }
            if (t.Count > 0)
            {
                var x = new Dictionary<string, Atom>();
                // The key is the same string as the fifth entry of AtomResolver.ResourceKeys.
                a.CollectEntries(a.ObjectId, ManifestStrings.ResolveString(-42064151), false, false, false, true, new HashSet<int>(), null, x);
                foreach (string y in t)
                {
                    Atom by = null;
                    x.TryGetValue(y, out by);
                    var p = a.ResolveObject(by);
                    // Missing names and values that are not streams give a warning. Of the
                    // remaining streams, only FormXObject ones are recursed into, and the visited
                    // check stops repeats.
                    if (p == null || !(p is StreamObject))
                    {
                        AddWarning(string.Format(ManifestStrings.ResolveString(-42381893), a.ObjectId, y));
                        continue;
                    }
                    if (p is FormXObject)
                    {
                        ProcessFieldObject(p as StreamObject);
                    }
                }
            }
        }
        {
            if (GetTraceEnabled())
            {
                var cs = new HashSet<string>();
                // Uses the token just before each matching operator. A number there is skipped
                // without a warning. An operator at position 0 has no previous token, so it gets a
                // warning like any other value that is not a name.
                var r = OperatorAtom.GetTokens(g, new string[] { ManifestStrings.ResolveString(-42046309), ManifestStrings.ResolveString(-42046323) });
                for (int p = 0; p < r.Count; p++)
                {
                    Atom dw = r[p].Item2 > 0 ? g[r[p].Item2 - 1] : null;
                    if (dw is NumberAtom) continue;
                    if (!(dw is NameAtom))
                    {
                        AddWarning(string.Format(ManifestStrings.ResolveString(-42381826), a.ObjectId, r[p].Item2));
                        continue;
                    }
                    cs.Add((dw as NameAtom).Text);
                }
                if (cs.Count > 0)
                {
                    var dx = new Dictionary<string, Atom>();
                    // The key is the same string as the third entry of AtomResolver.ResourceKeys.
                    a.CollectEntries(a.ObjectId, ManifestStrings.ResolveString(-42067327), false, false, false, true, new HashSet<int>(), null, dx);
                    foreach (string cn in cs)
                    {
                        Atom iy = null;
                        dx.TryGetValue(cn, out iy);
                        var p = a.ResolveObject(iy);
                        if (p == null)
                        {
                            AddWarning(string.Format(ManifestStrings.ResolveString(-42381893), a.ObjectId, cn));
                            continue;
                        }
                        var dy = p;
                        // Resolved values that are not streams are skipped without a warning. A
                        // stream that lacks one fixed child entry gives a warning and is not
                        // processed.
                        if (dy is StreamObject)
                        {
                            if (Atom.GetChild(dy.Content, ManifestStrings.ResolveString(-42020968)) == null)
                            {
                                AddWarning(string.Format(ManifestStrings.ResolveString(-42384885), a.ObjectId, cn));
                                continue;
                            }
                            ProcessColorSpace(p as StreamObject);
                        }
                    }
                }
            }
            if (DocumentProcessed != null)
            {
                DocumentProcessed(a);
            }
        }
    }

    private void AddWarning(string a)
    {
        // Each warning becomes one line.
        if (GetWarnings() == null) { SetWarnings(new StringBuilder()); }
        GetWarnings().AppendLine(a);
    }

    /// <summary>
    /// Per-object record of the parsed token array and its offsets. For flattened pages it also
    /// holds the source streams and their lengths.
    /// </summary>
    internal sealed class DocumentState
    {
        private IndirectObject document;
        private ArrayAtom structure;
        private IList<int> indexes;
        private StreamObject[] items;
        private int[] counts;

        public IndirectObject GetDocument()
        {
            return document;
        }

        public void SetDocument(IndirectObject a)
        {
            document = a;
        }

        public ArrayAtom GetStructure()
        {
            return structure;
        }

        public void SetStructure(ArrayAtom a)
        {
            structure = a;
        }

        public IList<int> GetIndexes()
        {
            return indexes;
        }

        public void SetIndexes(IList<int> a)
        {
            indexes = a;
        }

        public StreamObject[] GetItems()
        {
            return items;
        }

        public void SetItems(StreamObject[] a)
        {
            items = a;
        }

        public int[] GetCounts()
        {
            return counts;
        }

        public void SetCounts(int[] a)
        {
            counts = a;
        }
    }
}
