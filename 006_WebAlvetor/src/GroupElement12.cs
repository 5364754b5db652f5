internal sealed partial class GroupElement12 : WebAlvetor.IG.Elements.Element {
    /// <summary>
    /// Cached child element for the first array key; ResetElements sets it back to null together
    /// with Entries, Container and Data.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<CompositeElement5> Items;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.ArrayElement<CompositeElement5> Entries;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ContainerElement8 Container;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element Data;
    /// <summary>
    /// Static holder for element factory delegates, shared by all GroupElement12 instances rather
    /// than stored per object.
    /// </summary>
    private static class ChildCallbackCache {
        public static WebAlvetor.IG.Elements.Element.ElementFactory Factory;
        public static WebAlvetor.IG.Elements.Element.ElementFactory ReadHandler;
    }
    public GroupElement12() {
    }
    /// <summary>
    /// A false result from Initialize becomes an ArgumentException, so a constructed instance is
    /// always loaded; here that includes the check that the atom is a dictionary.
    /// </summary>
    public GroupElement12(WebAlvetor.IG.Atoms.Atom atom, IndirectObject reference) : this() {
        if (!Initialize(atom, reference)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    public GroupElement12(IndirectObject reference) : this() {
        if (!Initialize(reference)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    /// <summary>
    /// Only the atom-ownership setting and the source's document are taken from source, and no keys
    /// are copied. CreateMode.Default leaves ownership at whatever the base class sets.
    /// </summary>
    public GroupElement12(WebAlvetor.IG.Elements.Element source, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.OwnAtom) {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.ShareAtom) {
            SetOwnsAtom(false);
        }
        AttachDocument(source.GetDocument());
    }
    /// <summary>
    /// Succeeds only when the base load succeeds and the loaded atom is a DictAtom. Any other atom
    /// makes this return false, which the loading constructors turn into an exception.
    /// </summary>
    public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject reference) {
        return base.Initialize(atom, reference) && GetAtom() is DictAtom;
    }
    /// <summary>
    /// Base keys come first, then this class's two array keys; GetKeyKind recognizes more keys than
    /// are listed here.
    /// </summary>
    internal override void CollectKeys(System.Collections.Generic.List<string> keys) {
        base.CollectKeys(keys);
        keys.AddRange(new string[]{ManifestStrings.ResolveString(-42024209), ManifestStrings.ResolveString(-42011760)});
    }
    /// <summary>
    /// A nonzero base result wins, so this mapping applies only to keys the base leaves at 0. Null
    /// and unknown keys also come back as 0. Flags can combine: the second key checked yields
    /// Version10 | Deprecated.
    /// </summary>
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != 0) {
            return kind;
        }
        if (key != null) {
            if (key == ManifestStrings.ResolveString(-42024209)) {
                kind = ElementFlags.Version10;
            } else if (key == ManifestStrings.ResolveString(-42018126)) {
                kind = ElementFlags.Version10 | ElementFlags.Deprecated;
            } else if (key == ManifestStrings.ResolveString(-42018172)) {
                kind = ElementFlags.Version13;
            } else if (key == ManifestStrings.ResolveString(-42011760)) {
                kind = ElementFlags.Version13;
            } else if (key == ManifestStrings.ResolveString(-42009371)
                || key == ManifestStrings.ResolveString(-42023983)
                || key == ManifestStrings.ResolveString(-42046420)) {
                kind = ElementFlags.Version10;
            } else if (key == ManifestStrings.ResolveString(-42018153)) {
                kind = ElementFlags.Version15 | ElementFlags.Deprecated;
            }
        }
        return kind;
    }
    /// <summary>
    /// Visits keys in a fixed order and calls BeginKey before each value. The early return sits
    /// inside try, so the finally still clears the visitor and calls EndElement even when
    /// BeginElement declines the element.
    /// </summary>
    public override void Accept(ContentVisitor visitor) {
        try {
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42024209));
            WebAlvetor.IG.Elements.ArrayElement<CompositeElement5> items = GetItems();
            // A missing first array is signalled with BeginBlock; the second array gets no such
            // signal when it is missing.
            if (items == null) {
                visitor.BeginBlock();
            }
            if (items != null) {
                int itemCount = items.Count;
                // The finally detaches the visitor from Items even when a child's Accept throws.
                // That exception then reaches the outer catch and ends the walk.
                try {
                    Items.SetVisitor(GetVisitor());
                    for (int index = 0; index < itemCount; index++) {
                        CompositeElement5 item = items[index];
                        if (item != null) {
                            item.Accept(visitor);
                        }
                    }
                } finally {
                    Items.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42018126));
            GetFlag();
            visitor.BeginKey(ManifestStrings.ResolveString(-42018172));
            GetLimit();
            visitor.BeginKey(ManifestStrings.ResolveString(-42011760));
            WebAlvetor.IG.Elements.ArrayElement<CompositeElement5> entries = GetEntries();
            if (entries != null) {
                int entryCount = entries.Count;
                try {
                    Entries.SetVisitor(GetVisitor());
                    for (int index = 0; index < entryCount; index++) {
                        CompositeElement5 entry = entries[index];
                        if (entry != null) {
                            entry.Accept(visitor);
                        }
                    }
                } finally {
                    Entries.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42009371));
            // The default-resources container is visited as a single child, with no block signal
            // when it is absent.
            ContainerElement8 container = GetDefaultResources();
            if (container != null) {
                container.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42023983));
            GetTitle();
            visitor.BeginKey(ManifestStrings.ResolveString(-42046420));
            GetOrder();
            visitor.BeginKey(ManifestStrings.ResolveString(-42018153));
            WebAlvetor.IG.Elements.Element data = GetData();
            // Children are enumerated one by one only when data's runtime type is a constructed
            // ArrayElement<>, which the IList cast relies on. Any non-null data, array or not, is
            // also visited as a whole afterwards.
            if (data != null && data.GetType().IsGenericType && data.GetType().GetGenericTypeDefinition() == typeof(WebAlvetor.IG.Elements.ArrayElement<>)) {
                System.Collections.Generic.IList<WebAlvetor.IG.Elements.Element> children = (System.Collections.Generic.IList<WebAlvetor.IG.Elements.Element>)data;
                int childCount = children.Count;
                for (int index = 0; index < childCount; index++) {
                    WebAlvetor.IG.Elements.Element child = children[index];
                    if (child != null) {
                        child.Accept(visitor);
                    }
                }
            }
            if (data != null) {
                data.Accept(visitor);
            }
        } catch (System.Exception exception) {
            visitor.ReportError(this, exception);
        } finally {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    /// <summary>
    /// Each accessor pair wraps a base value helper under one fixed key, and the nullable result is
    /// passed through as the helper returns it.
    /// </summary>
    public System.Nullable<bool> GetFlag() {
        return GetBoolValue(ManifestStrings.ResolveString(-42018126));
    }
    public void SetFlag(System.Nullable<bool> value) {
        SetBoolValue(ManifestStrings.ResolveString(-42018126), value);
    }
    public System.Nullable<int> GetLimit() {
        return GetIntValue(ManifestStrings.ResolveString(-42018172));
    }
    public void SetLimit(System.Nullable<int> value) {
        SetIntValue(ManifestStrings.ResolveString(-42018172), value);
    }
    public string GetTitle() {
        return GetNameValue(ManifestStrings.ResolveString(-42023983));
    }
    public void SetTitle(string value) {
        SetNameValue(ManifestStrings.ResolveString(-42023983), value);
    }
    public System.Nullable<int> GetOrder() {
        return GetIntValue(ManifestStrings.ResolveString(-42046420));
    }
    public void SetOrder(System.Nullable<int> value) {
        SetIntValue(ManifestStrings.ResolveString(-42046420), value);
    }
    /// <summary>
    /// After the base reset, drops all four child references cached by this class.
    /// </summary>
    public override void ResetElements() {
        base.ResetElements();
        Items = null;
        Entries = null;
        Container = null;
        Data = null;
    }
}
