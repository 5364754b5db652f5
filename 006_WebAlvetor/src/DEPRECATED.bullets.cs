/// <summary>
/// Gathers the indirect objects reachable from a start object or atom in one ObjectCollection, then
/// clones them into another collection and rewrites their references to the new IDs. Objects whose
/// type name appears in Redirects are not collected; their IDs map straight to a fixed target ID
/// instead. DocumentOptions and ItemHolder are plain data holders. ContentWriter accumulates
/// drawing and text commands in a buffer and tracks the named resources they use, and Finish writes
/// those resources and the buffer to the current page of its Document2. TruncateFunction is an
/// evaluator operation that truncates the value on top of the stack toward zero.
/// </summary>
[System.ComponentModel.Category("Component")]
internal sealed class ObjectSubset {
    /// <summary>
    /// Source collection. TryAddObject throws for any object whose document's IndirectObjectStore
    /// is not this exact instance, compared by reference.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ObjectCollection store;
    /// <summary>
    /// Decides acceptance in TryAddObject. DefaultFilter can also write to RemappedIds as a side
    /// effect, so acceptance and redirection are decided in one call.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ObjectFilter filter = DefaultFilter;
    /// <summary>
    /// Maps a type name to the object ID that objects of that type are redirected to.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.Dictionary<string, int> redirects = new System.Collections.Generic.Dictionary<string, int>();
    /// <summary>
    /// Source ObjectId to target ID. A SortedDictionary keeps keys in ascending order.
    /// DefaultFilter and CopyTo both write to it, and RemapReferences reads it.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.IDictionary<int, int> remappedIds = new System.Collections.Generic.SortedDictionary<int, int>();
    /// <summary>
    /// Collected objects keyed by ObjectId. Because it is sorted, CopyTo clones and adds them in
    /// ascending source ID order.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.IDictionary<int, IndirectObject> objects = new System.Collections.Generic.SortedDictionary<int, IndirectObject>();

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Gets a dictionary used to redirect all objects of a specific type to a specific object ID.")]
    public System.Collections.Generic.IDictionary<string, int> Redirects {
        get {
            return redirects;
        }
    }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Gets the dictionary used to map object IDs from the source soup to new object IDs in the final soup. Some mappings may be populated via the RemapTypes as IndirectObjects are added. Most will be populated at the point that the CopyTo method is called.")]
    public System.Collections.Generic.IDictionary<int, int> RemappedIds {
        // The live map that CopyTo fills and RemapReferences reads. An entry added by a caller
        // stays in effect for references to objects that are not copied, unless CopyTo later
        // overwrites it.
        get {
            return remappedIds;
        }
    }

    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("Gets the collection of IndirectObjects currently contained in the subset.")]
    public System.Collections.Generic.ICollection<IndirectObject> Objects {
        get {
            // A live view over the sorted values, enumerated in ascending ObjectId order. It
            // reflects later additions.
            return objects.Values;
        }
    }

    private ObjectSubset() {
    }
    [System.ComponentModel.Category("Settings")]
    [System.ComponentModel.Description("ObjectSet constructor.")]
    public ObjectSubset(ObjectCollection source) {
        store = source;
    }
    [System.ComponentModel.Category("Settings")]
    public int AddObject(IndirectObject obj) {
        return AddObject(obj, null);
    }
    /// <summary>
    /// Returns the growth of the collected set. For example, a new object that references two more
    /// new objects returns 3. An object that is already present or filtered out returns 0, and so
    /// do the objects it references, because they are never visited. skip is called as (obj, null,
    /// null) before each object and as (owner, dict, key) before each dictionary entry. Returning
    /// true prunes that branch.
    /// </summary>
    internal int AddObject(IndirectObject obj, System.Func<IndirectObject, DictAtom, string, bool> skip) {
        int before = objects.Count;
        AddRecursive(obj, 100, skip);
        return objects.Count - before;
    }
    [System.ComponentModel.Category("Settings")]
    public int AddAtom(DictAtom atom) {
        return AddAtom(atom, null);
    }
    /// <summary>
    /// Walks the given atom as though the catalog owned it, so its references resolve through the
    /// catalog object. The atom itself is never stored; only objects reached through its references
    /// are collected.
    /// </summary>
    internal int AddAtom(DictAtom atom, System.Func<IndirectObject, DictAtom, string, bool> skip) {
        int before = objects.Count;
        IndirectObject catalog = store.Catalog;
        AddReferenced(catalog, atom, 100, skip);
        return objects.Count - before;
    }
    /// <summary>
    /// Descends into an object's content only when TryAddObject accepts it. An object already
    /// present returns false, which stops cycles and repeated visits. Redirected objects are never
    /// descended into either.
    /// </summary>
    private void AddRecursive(IndirectObject obj, int depth, System.Func<IndirectObject, DictAtom, string, bool> skip) {
        if (skip != null && skip(obj, null, null)) {
            return;
        }
        if (TryAddObject(obj)) {
            AddReferenced(obj, obj.Content, depth, skip);
        }
    }
    /// <summary>
    /// Every nesting level costs one unit of depth, whether it is a dictionary, an array or a
    /// reference hop. Atoms of any other kind are leaves and are ignored. Only dictionary entries
    /// are offered to skip; array items are always followed.
    /// </summary>
    private void AddReferenced(IndirectObject owner, WebAlvetor.IG.Atoms.Atom atom, int depth, System.Func<IndirectObject, DictAtom, string, bool> skip) {
        // Starting from 100, the call that receives -1 throws. Any chain of containers and
        // references deeper than about a hundred levels therefore aborts the whole add.
        if (depth < 0) {
            throw new System.Exception(ManifestStrings.ResolveString(-42376605));
        }
        var dict = atom as DictAtom;
        if (dict != null) {
            using (DictAtom.PairEnumerator pairs = dict.GetPairEnumerator()) {
                while (pairs.MoveNext()) {
                    System.Collections.Generic.KeyValuePair<string, WebAlvetor.IG.Atoms.Atom> pair = pairs.Current;
                    if (skip == null || !skip(owner, dict, pair.Key)) {
                        AddReferenced(owner, pair.Value, depth - 1, skip);
                    }
                }
            }
            return;
        }

        var array = atom as ArrayAtom;
        if (array != null) {
            foreach (WebAlvetor.IG.Atoms.Atom item in array) {
                AddReferenced(owner, item, depth - 1, skip);
            }
            return;
        }

        var reference = atom as ReferenceAtom2;
        if (reference != null) {
            // Resolved through the owning object. A null result still passes through skip first
            // and is then rejected by TryAddObject, which returns false for null.
            var target = owner.ResolveObject(reference);
            AddRecursive(target, depth - 1, skip);
            return;
        }
    }
    [System.ComponentModel.Category("Settings")]
    public bool TryAddObject(IndirectObject obj) {
        if (obj == null) {
            return false;
        }

        if (obj.Document == null || obj.Document.IndirectObjectStore == null) {
            throw new System.Exception(ManifestStrings.ResolveString(-42376615));
        }

        if (!object.ReferenceEquals(obj.Document.IndirectObjectStore, store)) {
            throw new System.Exception(ManifestStrings.ResolveString(-42376549));
        }

        if (objects.ContainsKey(obj.ObjectId)) {
            return false;
        }

        bool accepted = filter(this, obj);
        if (accepted) {
            objects[obj.ObjectId] = obj;
        }

        return accepted;
    }

    /// <summary>
    /// Reads a name child of the object's content. A missing child, or one that is not a NameAtom,
    /// yields an empty type name. For example, with Redirects["X"] = 7 and object 12 of type X,
    /// RemappedIds[12] becomes 7 and the object is rejected. CopyTo will then turn references to 12
    /// into references to 7.
    /// </summary>
    private static bool DefaultFilter(ObjectSubset subset, IndirectObject obj) {
        NameAtom type = obj.ResolveAtom(WebAlvetor.IG.Atoms.Atom.GetChild(obj.Content, ManifestStrings.ResolveString(-42045466))) as NameAtom;
        string typeName = type != null ? type.Text : string.Empty;
        if (subset.Redirects.ContainsKey(typeName)) {
            subset.RemappedIds[obj.ObjectId] = subset.Redirects[typeName];
            return false;
        }

        return true;
    }

    [System.ComponentModel.Category("Settings")]
    public void CopyTo(ObjectCollection target) {
        var copies = new System.Collections.Generic.List<IndirectObject>();
        foreach (System.Collections.Generic.KeyValuePair<int, IndirectObject> pair in objects) {
            var copy = pair.Value.CloneObject();
            remappedIds[pair.Value.ObjectId] = target.AddObject(copy);
            copies.Add(copy);
        }

        foreach (var copy in copies) {
            // Uses the same depth budget of 100 as collection. It throws if a copy's content nests
            // deeper than that.
            RemapReferences(copy.Content, remappedIds, 100);
        }
    }

    /// <summary>
    /// Rewrites references in place. The result is false only for a reference whose number has no
    /// entry in idMap, and the enclosing dictionary or array then replaces that slot with AtomNull.
    /// For example, with map {5→1}, an array holding references to 5 and 7 becomes a reference to 1
    /// followed by a null atom. Null atoms return true.
    /// </summary>
    private static bool RemapReferences(WebAlvetor.IG.Atoms.Atom atom, System.Collections.Generic.IDictionary<int, int> idMap, int depth) {
        if (atom == null) {
            return true;
        }

        if (depth < 0) {
            throw new System.Exception(ManifestStrings.ResolveString(-42376605));
        }

        var dict = atom as DictAtom;
        if (dict != null) {
            // The count is read once. Replacing a value by key keeps the dictionary's size, so
            // indexes stay valid during the loop.
            int count = dict.Count;
            for (int index = 0; index < count; index++) {
                if (!RemapReferences(dict.GetAtomAt(index), idMap, depth - 1)) {
                    dict[dict.GetKeyAt(index)] = new AtomNull();
                }
            }
        } else {
            var array = atom as ArrayAtom;
            if (array != null) {
                int count = array.Count;
                for (int index = 0; index < count; index++) {
                    if (!RemapReferences(array[index], idMap, depth - 1)) {
                        array[index] = new AtomNull();
                    }
                }
            } else {
                var reference = atom as ReferenceAtom2;
                if (reference != null) {
                    var newId = 0;
                    // When TryGetValue fails, newId is 0. The reference is set to 0 before the
                    // caller swaps it for AtomNull.
                    bool found = idMap.TryGetValue(reference.ObjectNumber, out newId);
                    reference.ObjectNumber = newId;
                    return found;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Signature matching DefaultFilter. It receives the subset so a filter can read Redirects and
    /// write RemappedIds.
    /// </summary>
    private delegate bool ObjectFilter(ObjectSubset subset, IndirectObject obj);
}

/// <summary>
/// Stores settings with no validation or defaults beyond field defaults. Each value is read and
/// written through a Get/Set pair.
/// </summary>
internal sealed class DocumentOptions {
    private JobPriority document;
    private string title;
    private string subject;
    private string creator;
    private System.Security.SecureString password;
    private bool encrypt;
    private string userPassword;
    private PlatformSupport encryption;
    private string filePath;
    private WebAlvetor.TaskGarden.TerminationDeleteMethod deleteMethod;
    private bool overwrite;
    private bool temporary;
    private bool hidden;
    private bool readOnly;

    public DocumentOptions() {
    }

    public JobPriority GetDocument() {
        return document;
    }
    public void SetDocument(JobPriority value) {
        document = value;
    }

    public string GetTitle() {
        return title;
    }
    public void SetTitle(string value) {
        title = value;
    }

    public string GetSubject() {
        return subject;
    }
    public void SetSubject(string value) {
        subject = value;
    }

    public string GetCreator() {
        return creator;
    }
    public void SetCreator(string value) {
        creator = value;
    }

    public System.Security.SecureString GetPassword() {
        return password;
    }
    public void SetPassword(System.Security.SecureString value) {
        password = value;
    }

    public bool GetEncrypt() {
        return encrypt;
    }
    public void SetEncrypt(bool value) {
        encrypt = value;
    }

    public string GetUserPassword() {
        return userPassword;
    }
    public void SetUserPassword(string value) {
        userPassword = value;
    }

    internal PlatformSupport GetEncryption() {
        return encryption;
    }
    internal void SetEncryption(PlatformSupport value) {
        encryption = value;
    }

    internal string GetFilePath() {
        return filePath;
    }
    internal void SetFilePath(string value) {
        filePath = value;
    }

    internal WebAlvetor.TaskGarden.TerminationDeleteMethod GetDeleteMethod() {
        return deleteMethod;
    }
    internal void SetDeleteMethod(WebAlvetor.TaskGarden.TerminationDeleteMethod value) {
        deleteMethod = value;
    }

    public bool GetOverwrite() {
        return overwrite;
    }
    public void SetOverwrite(bool value) {
        overwrite = value;
    }

    internal bool GetTemporary() {
        return temporary;
    }
    internal void SetTemporary(bool value) {
        temporary = value;
    }

    internal bool GetHidden() {
        return hidden;
    }
    internal void SetHidden(bool value) {
        hidden = value;
    }

    internal bool GetReadonly() {
        return readOnly;
    }
    internal void SetReadonly(bool value) {
        readOnly = value;
    }
    /// <summary>
    /// MemberwiseClone makes a shallow copy, so the clone shares the same SecureString password
    /// instance. Disposing it through one copy affects the other.
    /// </summary>
    internal DocumentOptions Clone() {
        return (DocumentOptions)MemberwiseClone();
    }

    /// <summary>
    /// Overwrites all fourteen fields from other, by reference for object fields. Passing null
    /// throws on the first field access.
    /// </summary>
    internal void CopyFrom(DocumentOptions other) {
        document = other.document;
        title = other.title;
        subject = other.subject;
        creator = other.creator;
        password = other.password;
        encrypt = other.encrypt;
        userPassword = other.userPassword;
        encryption = other.encryption;
        filePath = other.filePath;
        deleteMethod = other.deleteMethod;
        overwrite = other.overwrite;
        temporary = other.temporary;
        hidden = other.hidden;
        readOnly = other.readOnly;
    }
}
internal sealed class ItemHolder {
    /// <summary>
    /// A public, writable one-element array. Callers replace or fill the element directly.
    /// </summary>
    public ImageExportOptions2[] Items = new ImageExportOptions2[1];

    public ItemHolder() {
    }
}
internal sealed partial class ContentWriter {
    private readonly Document2 document;
    /// <summary>
    /// Kept in its own object so that clones made by Clone share one counter and never hand out the
    /// same resource name twice.
    /// </summary>
    private readonly ContentWriter.NameCounter nameCounter = new ContentWriter.NameCounter();
    /// <summary>
    /// The command buffer. It is the only state Clone replaces and the only text Finish writes into
    /// a content layer.
    /// </summary>
    private System.Text.StringBuilder content = new System.Text.StringBuilder();
    /// <summary>
    /// Keyed by the size after rounding in UseFontSize, so sizes that round to the same value share
    /// one resource.
    /// </summary>
    private readonly System.Collections.Generic.SortedDictionary<double, ContentWriter.NamedResource> fontSizeResources = new System.Collections.Generic.SortedDictionary<double, ContentWriter.NamedResource>();
    /// <summary>
    /// Keyed by the width after rounding in UseLineWidth.
    /// </summary>
    private readonly System.Collections.Generic.SortedDictionary<double, ContentWriter.NamedResource> lineWidthResources = new System.Collections.Generic.SortedDictionary<double, ContentWriter.NamedResource>();
    /// <summary>
    /// Keyed by the exact name string passed to UseName.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<string, ContentWriter.NamedResource> nameResources = new System.Collections.Generic.Dictionary<string, ContentWriter.NamedResource>();
    private readonly System.Collections.Generic.List<ContentWriter.NamedResource> otherResources = new System.Collections.Generic.List<ContentWriter.NamedResource>();
    private readonly System.Collections.Generic.List<ContentWriter.PendingEntry> pendingEntries = new System.Collections.Generic.List<ContentWriter.PendingEntry>();

    public ContentWriter(Document2 target) {
        document = target;
    }
    public Document2 GetHost() {
        return document;
    }
    /// <summary>
    /// Invariant number formatting makes every coordinate use '.' as the decimal separator,
    /// whatever the thread's culture.
    /// </summary>
    private static System.IFormatProvider FormatProvider() {
        return System.Globalization.NumberFormatInfo.InvariantInfo;
    }
    /// <summary>
    /// MemberwiseClone shares the document, the counter and all resource tables with the original.
    /// Only the buffer is new. A clone therefore writes its own commands, but the resources it
    /// registers appear in both writers, and Finish on either one emits them.
    /// </summary>
    public ContentWriter Clone() {
        ContentWriter copy = (ContentWriter)MemberwiseClone();
        copy.content = new System.Text.StringBuilder();
        return copy;
    }
    public void MoveTo(double x, double y) {
        // The format is assembled from resolved pieces with RuntimeSettings.GetLabel() inserted as
        // the numeric format for each argument. x and y are formatted with that format under the
        // invariant culture.
        content.AppendFormat(FormatProvider(), ManifestStrings.ResolveString(-42219828) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42219814) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42219818), x, y);
    }

    public void LineTo(double x, double y) {
        content.AppendFormat(FormatProvider(), ManifestStrings.ResolveString(-42219828) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42219814) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42219742), x, y);
    }
    public void ClosePath() {
        content.Append(ManifestStrings.ResolveString(-42185623));
    }
    public void Fill() {
        content.Append(ManifestStrings.ResolveString(-42219703));
    }

    public void Stroke() {
        content.Append(ManifestStrings.ResolveString(-42185656));
    }
    public void FillAndStroke() {
        content.Append(ManifestStrings.ResolveString(-42185625));
    }
    public void EndPath() {
        content.Append(ManifestStrings.ResolveString(-42185603));
    }

    public void Clip() {
        content.Append(ManifestStrings.ResolveString(-42219705));
    }
    public void ClipAndFill() {
        content.Append(ManifestStrings.ResolveString(-42219683));
    }
    public void Save() {
        content.Append(ManifestStrings.ResolveString(-42185728));
    }
    public void Restore() {
        content.Append(ManifestStrings.ResolveString(-42185700));
    }
    public void Concatenate() {
        content.Append(ManifestStrings.ResolveString(-42186416));
    }
    public void ResetMatrix() {
        content.Append(ManifestStrings.ResolveString(-42186322));
    }
    public void SetLineWidth(double width) {
        content.AppendFormat(FormatProvider(), ManifestStrings.ResolveString(-42219828) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42219608), width);
    }

    public void SetLineCap(int cap) {
        content.AppendFormat(FormatProvider(), ManifestStrings.ResolveString(-42185235), cap);
    }
    public void SetLineCap(string cap) {
        // Three recognised strings map to caps 0, 1 and 2. Any other string writes nothing. The
        // string for cap 1 is the same resolved string that SetLineJoin uses for join 1.
        if ((cap == ManifestStrings.ResolveString(-42292762)))
            SetLineCap(0);
        else if ((cap == ManifestStrings.ResolveString(-42044240)))
            SetLineCap(1);
        else if ((cap == ManifestStrings.ResolveString(-42044249)))
            SetLineCap(2);
    }
    public void SetLineJoin(int join) {
        content.AppendFormat(FormatProvider(), ManifestStrings.ResolveString(-42185217), join);
    }
    public void SetLineJoin(string join) {
        // Mirrors SetLineCap(string). An unrecognised join string leaves the buffer unchanged.
        if ((join == ManifestStrings.ResolveString(-42044264)))
            SetLineJoin(0);
        else if ((join == ManifestStrings.ResolveString(-42044240)))
            SetLineJoin(1);
        else if ((join == ManifestStrings.ResolveString(-42044276)))
            SetLineJoin(2);
    }
    public void SetMiterLimit(double limit) {
        content.AppendFormat(FormatProvider(), ManifestStrings.ResolveString(-42219828) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42219612), limit);
    }

    public void AppendRaw(string text) {
        // Appends a resolved terminator after the text in every case, unlike
        // AppendContent(string).
        content.Append(text).Append(ManifestStrings.ResolveString(-42219600));
    }
    /// <summary>
    /// Each dash is converted to points, formatted with the label format and separated by single
    /// spaces. The phase follows a resolved separator. For example, dashes of 3 and 2 points with
    /// phase 1 give a total of 5, so the pattern is written. An empty array, or lengths summing to
    /// zero, writes nothing at all, not even the phase.
    /// </summary>
    public void SetDashPattern(CssLength[] dashes, CssLength phase) {
        System.Text.StringBuilder pattern = new System.Text.StringBuilder(ManifestStrings.ResolveString(-42061193));
        double total = 0.0;
        for (int i = 0; i < dashes.Length; i++) {
            if (i > 0) {
                pattern.Append(' ');
            }

            double points = dashes[i].ToPoints();
            pattern.Append(points.ToString(RuntimeSettings.GetLabel(), FormatProvider()));
            total = total + points;
        }

        if (total > 0.0) {
            pattern.Append(ManifestStrings.ResolveString(-42206312));
            pattern.Append(phase.ToPoints().ToString(RuntimeSettings.GetLabel(), FormatProvider()));
            AppendRaw(pattern.ToString());
        }
    }

    /// <summary>
    /// The component count selects the colour model: 1 is gray, 3 is RGB and 4 is CMYK. A count of
    /// 0, 2 or more than 4 throws InvalidOperationException.
    /// </summary>
    public void SetFillColor(double[] components) {
        switch (components.Length) {
            case 1: {
                    SetFillGray(components[0]);
                    break;
                }
            case 3: {
                    SetFillRgb(components[0], components[1], components[2]);
                    break;
                }
            case 4: {
                    SetFillCmyk(components[0], components[1], components[2], components[3]);
                    break;
                }
            default:
                throw new System.InvalidOperationException(ManifestStrings.ResolveString(-42219633));
        }
    }

    /// <summary>
    /// Same dispatch as SetFillColor, applied to the stroke colour.
    /// </summary>
    public void SetStrokeColor(double[] components) {
        switch (components.Length) {
            case 1: {
                    SetStrokeGray(components[0]);
                    break;
                }
            case 3: {
                    SetStrokeRgb(components[0], components[1], components[2]);
                    break;
                }
            case 4: {
                    SetStrokeCmyk(components[0], components[1], components[2], components[3]);
                    break;
                }
            default:
                throw new System.InvalidOperationException(ManifestStrings.ResolveString(-42219633));
        }
    }
    public void SetFillGray(double gray) {
        content.AppendFormat(FormatProvider(), ManifestStrings.ResolveString(-42219828) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42219521), gray);
    }

    public void SetStrokeGray(double gray) {
        content.AppendFormat(FormatProvider(), ManifestStrings.ResolveString(-42219828) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42219573), gray);
    }

    public void SetFillRgb(double red, double green, double blue) {
        content.AppendFormat(FormatProvider(), ManifestStrings.ResolveString(-42219828) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42219814) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42219714) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42219577), red, green, blue);
    }

    public void SetStrokeRgb(double red, double green, double blue) {
        content.AppendFormat(FormatProvider(), ManifestStrings.ResolveString(-42219828) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42219814) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42219714) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42219568), red, green, blue);
    }

    public void AppendRawLine(string text) {
        content.Append(text).Append(ManifestStrings.ResolveString(-42220526));
    }
    public void AppendEllipse(double startAngle, double endAngle, double centerX, double centerY, double radiusX, double radiusY, double rotation, bool moveToStart) {
        // All three angles arrive in degrees and are converted to radians here.
        rotation = rotation * 3.141592653589793 / 180.0;
        startAngle = startAngle * 3.141592653589793 / 180.0;
        endAngle = endAngle * 3.141592653589793 / 180.0;
        int index;
        int offset;
        double[] xs;
        double[] ys;
        double cos;
        double sin;
        // The sweep is always split into seven equal arcs, whatever its size. For example, 0° to
        // 360° gives steps of about 51.43°.
        double step = (endAngle - startAngle) / 7.0;
        // The standard control-handle factor for approximating a circular arc of angle step with
        // one cubic Bézier curve, equal to 4/3·tan(step/4). For a 51.43° step it is about 0.304.
        double handle = 4.0 * (1.0 - System.Math.Cos(step / 2.0)) / (3.0 * System.Math.Sin(step / 2.0));
        // Eight on-curve points sit at indices 0, 3, …, 21. The fourteen control points sit beside
        // them at offset−1 and offset+1, for 22 slots in total.
        xs = new double[22];
        ys = new double[22];
        cos = 0.0;
        sin = 0.0;
        double newX = 0.0;
        double newY = 0.0;
        index = 0;
        offset = 0;
        index = 0;
        for (; index < 8; index = index + 1) {
            offset = index * 3;
            cos = System.Math.Cos(index * step + startAngle);
            sin = System.Math.Sin(index * step + startAngle);
            xs[offset] = radiusX * cos;
            ys[offset] = radiusY * sin;
            // sin and cos are reused to hold the tangent (−rx·sin t, ry·cos t) scaled by handle.
            // The following control point is the anchor plus this vector, and the preceding one is
            // the anchor minus it.
            sin = handle * radiusX * sin;
            cos = handle * radiusY * cos;
            // Skips the following control point for the last anchor (offset 21), which has no next
            // segment.
            if (offset + 1 < 22) {
                xs[offset + 1] = xs[offset] - sin;
            }

            if (offset + 1 < 22) {
                ys[offset + 1] = ys[offset] + cos;
            }

            // Skips the preceding control point for the first anchor, which has no previous
            // segment.
            if (offset > 0) {
                xs[offset - 1] = xs[offset] + sin;
            }

            if (offset > 0) {
                ys[offset - 1] = ys[offset] - cos;
            }
        }

        // Rotates every point about the local origin and then translates it to the centre. The
        // same formula applies to anchors and control points.
        cos = System.Math.Cos(rotation);
        sin = System.Math.Sin(rotation);
        index = 0;
        for (; index < 22; index = index + 1) {
            newX = xs[index] * cos - ys[index] * sin + centerX;
            newY = xs[index] * sin + ys[index] * cos + centerY;
            xs[index] = newX;
            ys[index] = newY;
        }

        // With false, the first curve continues from the current point, so the arc can join an
        // existing path.
        if (moveToStart) {
            MoveTo(xs[0], ys[0]);
        }

        index = 0;
        // Curve i uses points 3i+1 and 3i+2 as controls and ends at anchor 3i+3.
        for (; index < 7; index = index + 1) {
            offset = index * 3;
            CurveTo(xs[offset + 1], ys[offset + 1], xs[offset + 2], ys[offset + 2], xs[offset + 3], ys[offset + 3]);
        }
    }

    public void AppendContent(ContentWriter other) {
        // Copies only the other writer's command text. Its resource registrations are not merged.
        content.Append(other.content.ToString());
    }
    /// <summary>
    /// Adds the resolved terminator only when the text is non-empty and does not already end with
    /// it, so it is never doubled.
    /// </summary>
    public void AppendContent(string text) {
        content.Append(text);
        if (text.Length > 0) {
            if (!text.EndsWith(ManifestStrings.ResolveString(-42045813), System.StringComparison.Ordinal))
                content.Append(ManifestStrings.ResolveString(-42045813));
        }
    }

    /// <summary>
    /// A resource is added as a new document object only when the page has no nonzero ID stored
    /// under its key. Running Finish again on the same page does not create duplicates.
    /// </summary>
    private void AddNamedResources(System.Collections.Generic.IEnumerable<ContentWriter.NamedResource> resources) {
        foreach (ContentWriter.NamedResource resource in resources) {
            string key = ManifestStrings.ResolveString(-42220434) + resource.resourceName + ManifestStrings.ResolveString(-42071614);
            if (document.GetInfoInt(document.CurrentPage, key) == 0) {
                int id = document.AddObject(resource.BuildDictionaryEntry());
                document.SetInfo(document.CurrentPage, key, id);
            }
        }
    }
    /// <summary>
    /// Uses the same once-per-page rule as AddNamedResources, but stores the entry's raw Value text
    /// as the object.
    /// </summary>
    private void AddPendingEntries(System.Collections.Generic.IEnumerable<ContentWriter.PendingEntry> entries) {
        foreach (ContentWriter.PendingEntry entry in entries) {
            string key = ManifestStrings.ResolveString(-42220472) + entry.Key + ManifestStrings.ResolveString(-42071614);
            if (document.GetInfoInt(document.CurrentPage, key) == 0) {
                int id = document.AddObject(entry.Value);
                document.SetInfo(document.CurrentPage, key, id);
            }
        }
    }
    private void NormalizePage() {
        // GC.KeepAlive keeps document reachable until the native normalisation call returns.
        // Without it, the wrapper could be finalised while its native document is still in use.
        ImageGlueHelpers.NormalizeEntry(document.nativeDocument, document.CurrentPage);
        System.GC.KeepAlive(document);
    }
    /// <summary>
    /// Ensures a page exists, normalises it and registers resources in a fixed order: widths,
    /// sizes, names, other resources, then pending entries. Only then does it create a new content
    /// layer and store the whole buffer in it. The buffer is not cleared, so a second call writes
    /// the same commands into another layer.
    /// </summary>
    public void Finish() {
        if (document.PageCount == 0) {
            document.CurrentPage = document.AddPage();
        }

        NormalizePage();
        AddNamedResources(lineWidthResources.Values);
        AddNamedResources(fontSizeResources.Values);
        AddNamedResources(nameResources.Values);
        AddNamedResources(otherResources);
        AddPendingEntries(pendingEntries);
        int contentId = document.AddContentLayer();
        document.SetInfo(contentId, ManifestStrings.ResolveString(-42186374), content.ToString());
    }

    public void UseLineWidth(double width) {
        // Rounds to RuntimeSettings.GetCount() decimal places, so widths that differ only beyond
        // that precision reuse one resource.
        width = System.Math.Round(width, RuntimeSettings.GetCount());
        ContentWriter.NamedResource resource;
        if (!lineWidthResources.TryGetValue(width, out resource)) {
            // While no width resource exists, a width of 1 or more is dropped with no output at
            // all. For example, UseLineWidth(2) first writes nothing, then UseLineWidth(0.5)
            // registers a resource. After that, UseLineWidth(2) also registers one.
            if (lineWidthResources.Count <= 0 && !(width < 1.0)) {
                return;
            }

            resource = new ContentWriter.NamedResource();
            resource.resourceName = NextResourceName();
            resource.widthText = width.ToString(RuntimeSettings.GetLabel(), FormatProvider());
            lineWidthResources.Add(width, resource);
        }

        // Every width that gets past the check above emits a reference to its resource name with a
        // resolved suffix, whether the resource is new or reused.
        content.Append('/').Append(resource.resourceName).Append(ManifestStrings.ResolveString(-42028360));
    }
    public void UseFontSize(double size) {
        size = System.Math.Round(size, RuntimeSettings.GetCount());
        ContentWriter.NamedResource resource;
        if (!fontSizeResources.TryGetValue(size, out resource)) {
            // Same rule as for widths: while the table is empty, sizes of 1 or more are skipped
            // without output.
            if (fontSizeResources.Count <= 0 && !(size < 1.0)) {
                return;
            }

            resource = new ContentWriter.NamedResource();
            resource.resourceName = NextResourceName();
            resource.fontSizeText = size.ToString(RuntimeSettings.GetLabel(), FormatProvider());
            fontSizeResources.Add(size, resource);
        }

        content.Append('/').Append(resource.resourceName).Append(ManifestStrings.ResolveString(-42028360));
    }
    public void UseName(string name) {
        ContentWriter.NamedResource resource;
        if (!nameResources.TryGetValue(name, out resource)) {
            // While no name resource exists, the one resolved name is skipped without output. Once
            // any name is registered, it gets a resource like any other.
            if (nameResources.Count <= 0 && (name == ManifestStrings.ResolveString(-42046178))) {
                return;
            }

            resource = new ContentWriter.NamedResource();
            resource.resourceName = NextResourceName();
            resource.nameValue = name;
            nameResources.Add(name, resource);
        }

        content.Append('/').Append(resource.resourceName).Append(ManifestStrings.ResolveString(-42028360));
    }

    /// <summary>
    /// Starts at the shared counter and probes the page info for the prefixed candidate until
    /// GetInfo returns an empty string. It then moves the counter past the chosen number, so names
    /// avoid both earlier calls and entries already on the page.
    /// </summary>
    private string NextResourceName() {
        int id = nameCounter.nextId;
        while (true) {
            string name = ManifestStrings.ResolveString(-42220460) + id.ToString(FormatProvider());
            if (document.GetInfo(document.CurrentPage, ManifestStrings.ResolveString(-42220434) + name) == string.Empty) {
                nameCounter.nextId = (id + 1);
                return name;
            }

            id = id + 1;
        }
    }
    public void UseNamedResource(string name) {
        // Writes the given name directly, without registering or checking any resource.
        content.Append('/').Append(name).Append(ManifestStrings.ResolveString(-42220371));
    }
    public void UseCachedValue(int id) {
        // The parameter is replaced by an integer read from the info of object id. int.Parse
        // throws if that text is not an invariant-format integer.
        id = int.Parse(document.GetInfo(id, ManifestStrings.ResolveString(-42064151)), System.Globalization.NumberFormatInfo.InvariantInfo);
        string resourcesText = document.GetInfo(document.CurrentPage, ManifestStrings.ResolveString(-42025593));
        string name = string.Empty;
        DictAtom resources = WebAlvetor.IG.Atoms.Atom.FromString(resourcesText) as DictAtom;
        if (resources != null) {
            ReferenceAtom2 reference;
            using (DictAtom.PairEnumerator pairs = resources.GetPairEnumerator()) {
                while (pairs.MoveNext()) {
                    System.Collections.Generic.KeyValuePair<string, WebAlvetor.IG.Atoms.Atom> pair = pairs.Current;
                    reference = pair.Value as ReferenceAtom2;
                    // The first resource entry whose reference points at the parsed number
                    // supplies the name. If no entry matches, nothing is appended.
                    if (reference != null && reference.ObjectNumber == id) {
                        name = pair.Key;
                        break;
                    }
                }
            }
        }

        if (name != string.Empty) {
            content.Append('/').Append(name).Append(ManifestStrings.ResolveString(-42188171));
        }
    }
    public void BeginText() {
        content.Append(ManifestStrings.ResolveString(-42220359));
    }
    public void EndText() {
        content.Append(ManifestStrings.ResolveString(-42220364));
    }

    /// <summary>
    /// Values 4 to 7 repeat the 0 to 3 behaviours with the glyphs also added for clipping. For
    /// example, Invisible (3) plus clipping becomes AddForClipping (7).
    /// </summary>
    internal enum TextRenderMode {
        FillText = 0,
        StrokeText = 1,
        FillThenStrokeText = 2,
        Invisible = 3,
        FillTextAndAddForClipping = 4,
        StrokeTextAndAddForClipping = 5,
        FillThenStrokeTextAndAddForClipping = 6,
        AddForClipping = 7,
    }
    public void ShowText(ContentWriter.TextRenderMode mode) {
        content.AppendFormat(FormatProvider(), ManifestStrings.ResolveString(-42220413), mode);
    }
    public void SetCharacterSpacing(double spacing) {
        content.AppendFormat(FormatProvider(), ManifestStrings.ResolveString(-42219828) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42220400), spacing);
    }
    public void SetWordSpacing(double spacing) {
        content.AppendFormat(FormatProvider(), ManifestStrings.ResolveString(-42219828) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42220307), spacing);
    }
    public void SetHorizontalScale(double scale) {
        content.AppendFormat(FormatProvider(), ManifestStrings.ResolveString(-42219828) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42220290), scale);
    }
    public void SetLeading(double leading) {
        content.AppendFormat(FormatProvider(), ManifestStrings.ResolveString(-42219828) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42220341), leading);
    }
    public void SetRise(double rise) {
        content.AppendFormat(FormatProvider(), ManifestStrings.ResolveString(-42219828) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42220348), rise);
    }
    public void SelectFont(string font) {
        content.AppendFormat(ManifestStrings.ResolveString(-42220335), font);
    }
    /// <summary>
    /// Key forms part of the per-page info key, and Value is the object text passed to AddObject in
    /// Finish.
    /// </summary>
    private sealed class PendingEntry {
        public string Key = string.Empty;
        public string Value = string.Empty;
        public PendingEntry() {
        }
    }

    /// <summary>
    /// Holds the pieces of one resource. Creators set only the field matching their table;
    /// UseLineWidth, for example, sets only widthText.
    /// </summary>
    private sealed class NamedResource {
        public string resourceName = string.Empty;
        public string widthText;
        public string fontSizeText;
        public string nameValue;
        public string extra;
        public NamedResource() {
        }

        /// <summary>
        /// Wraps the non-null pieces in resolved opening and closing strings, each preceded by its
        /// own resolved key. Null pieces are omitted entirely.
        /// </summary>
        public string BuildDictionaryEntry() {
            System.Text.StringBuilder entry = new System.Text.StringBuilder(ManifestStrings.ResolveString(-42219853));
            if (widthText != null) {
                entry.Append(ManifestStrings.ResolveString(-42219880)).Append(widthText);
            }

            if (fontSizeText != null) {
                entry.Append(ManifestStrings.ResolveString(-42219884)).Append(fontSizeText);
            }

            if (nameValue != null) {
                entry.Append(ManifestStrings.ResolveString(-42219808)).Append(nameValue);
            }

            if (extra != null) {
                entry.Append(ManifestStrings.ResolveString(-42219779)).Append(extra);
            }

            entry.Append(ManifestStrings.ResolveString(-42045697));
            return entry.ToString();
        }
    }

    private sealed class NameCounter {
        public int nextId;
        public int reserved;
        public NameCounter() {
        }
    }
    /// <summary>
    /// Searches the page's font dictionary for an entry that references fontId and reuses its name.
    /// If none exists, it adds a reference under the resolved prefix plus the ID, so font 12 gets
    /// prefix + "12". It then writes the updated dictionary text back to the page. Either way, it
    /// appends the name and the size formatted with the label format.
    /// </summary>
    public void SetFontResource(int fontId, double size) {
        string fontsText = document.GetInfo(document.CurrentPage, ManifestStrings.ResolveString(-42220250));
        DictAtom fonts;
        string name = string.Empty;
        fonts = WebAlvetor.IG.Atoms.Atom.FromString(fontsText) as DictAtom;
        ReferenceAtom2 reference;
        if (fonts != null) {
            using (DictAtom.PairEnumerator pairs = fonts.GetPairEnumerator()) {
                while (pairs.MoveNext()) {
                    System.Collections.Generic.KeyValuePair<string, WebAlvetor.IG.Atoms.Atom> pair = pairs.Current;
                    reference = pair.Value as ReferenceAtom2;
                    if (reference != null && reference.ObjectNumber == fontId) {
                        name = pair.Key;
                        break;
                    }
                }
            }
        }

        if (name == string.Empty) {
            // The dictionary is created from scratch when the page text is empty or does not parse
            // to a DictAtom.
            if (fonts == null) {
                fonts = new DictAtom();
            }

            reference = new ReferenceAtom2();
            reference.ObjectNumber = fontId;
            name = ManifestStrings.ResolveString(-42220274) + fontId.ToString(FormatProvider());
            fonts.Add(name, reference);
            document.SetInfo(document.CurrentPage, ManifestStrings.ResolveString(-42220283), fonts.ToString());
        }

        content.AppendFormat(FormatProvider(), ManifestStrings.ResolveString(-42220180) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42220161), name, size);
    }
    public void NextLine() {
        content.Append(ManifestStrings.ResolveString(-42220219));
    }
    public void MoveTextPosition(double x, double y) {
        // Formats the offsets exactly as MoveTo does, but ends with a different resolved command
        // suffix.
        content.AppendFormat(FormatProvider(), ManifestStrings.ResolveString(-42219828) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42219814) + RuntimeSettings.GetLabel() + ManifestStrings.ResolveString(-42220208), x, y);
    }
}
/// <summary>
/// Abstract base that leaves both the paint kind and child lookup by ushort index to derived
/// classes.
/// </summary>
internal abstract class ItemAccessBase : IPaintable {
    [System.Runtime.CompilerServices.SpecialName]
    public abstract PaintKind GetPaintKind();
    public abstract IHierarchyNode GetChild(ushort index);
}
internal sealed class TruncateFunction : Operation {
    /// <summary>
    /// Returns null when it succeeds and an error expression when it fails. An integer on top of
    /// the stack is already whole, so it returns null and leaves the stack as it is. Any other
    /// value is converted to a number and truncated toward zero, so 2.7 becomes 2 and -2.7 becomes
    /// -2. The result goes to PopNumberOrError.
    /// </summary>
    public override Expression2 Accept(Evaluator2 evaluator) {
        Expression2 value;
        Expression2 error = evaluator.PeekValue(out value);
        if (error != null) {
            // A failed peek, for example on an empty stack, is returned through NullToDefault
            // rather than thrown.
            return evaluator.NullToDefault(error);
        }
        if (value is Expression2.IntegerValue) {
            return null;
        }
        double number;
        // Values that cannot become numbers return their conversion error, and no truncation
        // happens.
        error = value.ToNumber(evaluator, out number);
        if (error != null) {
            return evaluator.NullToDefault(error);
        }
        return evaluator.PopNumberOrError(System.Math.Truncate(number));
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override OperatorKind Kind() {
        return OperatorKind.ToInteger;
    }
    public override string ToString() {
        return ManifestStrings.ResolveString(-42058193);
    }
}
