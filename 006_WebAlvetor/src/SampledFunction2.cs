internal sealed partial class SampledFunction2 : WebAlvetor.IG.Elements.Element {
    /// <summary>
    /// Cached child elements, one per linked key, all cleared together in ResetElements.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element ParentItem;
    /// <summary>
    /// Four of the cached links are typed as SampledFunction2 itself, so elements of this class can
    /// point to each other.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected SampledFunction2 Header;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected SampledFunction2 Footer;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected SampledFunction2 FirstItem;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected SampledFunction2 LastItem;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element Body;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected GroupElement15 ActionItem;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element StructureItem;
    /// <summary>
    /// Cached numeric array behind the color key; Accept attaches the visitor to it while checking
    /// the components.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Values;
    /// <summary>
    /// Static factory slot shared across instances.
    /// </summary>
    private static class CallbackCache {
        public static WebAlvetor.IG.Elements.Element.ElementFactory Factory;
    }
    /// <summary>
    /// Every constructor chains here, so an element starts out owning its atom; only
    /// CreateMode.ShareAtom in the source constructor turns that off.
    /// </summary>
    public SampledFunction2() {
        SetOwnsAtom(true);
    }
    public SampledFunction2(WebAlvetor.IG.Atoms.Atom atom, IndirectObject reference) : this() {
        // A failed load throws rather than leaving a half-built element; Initialize in this class
        // also rejects any atom that is not a dictionary.
        if (!Initialize(atom, reference)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    /// <summary>
    /// Throws ArgumentException when loading from the reference alone fails, so no partly loaded
    /// element is returned.
    /// </summary>
    public SampledFunction2(IndirectObject reference) : this() {
        if (!Initialize(reference)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    /// <summary>
    /// Takes only ownership and the source's document. With Default, ownership stays true from the
    /// default constructor, and OwnAtom sets the same value again.
    /// </summary>
    public SampledFunction2(WebAlvetor.IG.Elements.Element source, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.OwnAtom) {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.ShareAtom) {
            SetOwnsAtom(false);
        }
        AttachDocument(source.GetDocument());
    }
    public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject reference) {
        return base.Initialize(atom, reference) && GetAtom() is DictAtom;
    }
    /// <summary>
    /// Lists seven keys. GetKeyKind also recognizes further keys, including "A", "C" and "F", that
    /// are not added here.
    /// </summary>
    internal override void CollectKeys(System.Collections.Generic.List<string> keys) {
        base.CollectKeys(keys);
        keys.AddRange(new string[]{ManifestStrings.ResolveString(-42010767), ManifestStrings.ResolveString(-42010631), ManifestStrings.ResolveString(-42008849), ManifestStrings.ResolveString(-42070440), ManifestStrings.ResolveString(-42019971), ManifestStrings.ResolveString(-42020549), ManifestStrings.ResolveString(-42020554)});
    }
    /// <summary>
    /// A nonzero base result wins. Otherwise eight keys map to Version10, "A" to Version11, one key
    /// to Version13, and "C" or "F" to Version14; for example GetKeyKind("F") returns Version14
    /// unless the base already flags it. A null key returns 0.
    /// </summary>
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != 0) {
            return kind;
        }
        if (key != null) {
            if (key == ManifestStrings.ResolveString(-42010767)
                || key == ManifestStrings.ResolveString(-42010631)
                || key == ManifestStrings.ResolveString(-42008849)
                || key == ManifestStrings.ResolveString(-42070440)
                || key == ManifestStrings.ResolveString(-42019971)
                || key == ManifestStrings.ResolveString(-42020549)
                || key == ManifestStrings.ResolveString(-42020554)
                || key == ManifestStrings.ResolveString(-42018501)) {
                kind = ElementFlags.Version10;
            } else if (key == "A") {
                kind = ElementFlags.Version11;
            } else if (key == ManifestStrings.ResolveString(-42020606)) {
                kind = ElementFlags.Version13;
            } else if (key == "C" || key == "F") {
                kind = ElementFlags.Version14;
            }
        }
        return kind;
    }
    /// <summary>
    /// Walks the keys in a fixed order with BeginKey before each. The finally clears the visitor
    /// and calls EndElement on every path, including the early return and a caught exception.
    /// </summary>
    public override void Accept(ContentVisitor visitor) {
        try {
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42010767));
            // A missing title is signalled with BeginBlock.
            if (GetTitle() == null) {
                visitor.BeginBlock();
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42010631));
            // The parent is visited without the EndBlock step that the same-class links get.
            WebAlvetor.IG.Elements.Element parent = GetParent();
            if (parent != null) {
                parent.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42008849));
            // Each same-class link whose GetReference is null gets an EndBlock on the current
            // visitor before it is visited. GetVisitor is set by SetVisitor above.
            SampledFunction2 previous = GetPrevious();
            if (previous != null) {
                if (previous.GetReference() == null && GetVisitor() != null) {
                    GetVisitor().EndBlock();
                }
                previous.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42070440));
            SampledFunction2 next = GetNext();
            if (next != null) {
                if (next.GetReference() == null && GetVisitor() != null) {
                    GetVisitor().EndBlock();
                }
                next.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42019971));
            SampledFunction2 first = GetFirst();
            if (first != null) {
                if (first.GetReference() == null && GetVisitor() != null) {
                    GetVisitor().EndBlock();
                }
                first.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42020549));
            SampledFunction2 last = GetLast();
            if (last != null) {
                if (last.GetReference() == null && GetVisitor() != null) {
                    GetVisitor().EndBlock();
                }
                last.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42020554));
            GetCount();
            visitor.BeginKey(ManifestStrings.ResolveString(-42018501));
            WebAlvetor.IG.Elements.Element destination = GetDestination();
            if (destination != null && destination.GetAtom() is NameAtom) {
                _ = ((NameAtom)destination.GetAtom()).Text;
            }
            if (destination != null && destination.GetAtom() is StringAtom) {
                _ = ((StringAtom)destination.GetAtom()).Text;
            }
            if (destination != null) {
                destination.Accept(visitor);
            }
            // The action child is visited directly, with no EndBlock step, unlike the same-class
            // links.
            visitor.BeginKey(ManifestStrings.ResolveString(-42067397));
            GroupElement15 action = GetAction();
            if (action != null) {
                action.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42020606));
            // The structure link follows the same rule as the same-class links: EndBlock first
            // when its reference is null.
            WebAlvetor.IG.Elements.Element structure = GetStructure();
            if (structure != null) {
                if (structure.GetReference() == null && GetVisitor() != null) {
                    GetVisitor().EndBlock();
                }
                structure.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42070798));
            // The color array is expected to hold three numbers. A different count is reported
            // with SetSize(3, count), but every entry is still range-checked. For [0.2, 1.5,
            // -0.1], both 1.5 and -0.1 go to ProcessOperator, formatted by ToString in the current
            // culture. NaN fails both comparisons and is not reported.
            System.Collections.Generic.IList<double> color = GetColor();
            if (color != null) {
                int count = color.Count;
                if (count != 3) {
                    visitor.SetSize(3, count);
                }
                // The finally detaches the visitor from Values even when a visitor call throws.
                try {
                    Values.SetVisitor(GetVisitor());
                    for (int index = 0; index < count; index++) {
                        double component = color[index];
                        if (component < 0d) {
                            visitor.ProcessOperator(component.ToString());
                        }
                        if (component > 1d) {
                            visitor.ProcessOperator(component.ToString());
                        }
                    }
                } finally {
                    Values.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42070790));
            GetLength();
        } catch (System.Exception exception) {
            visitor.ReportError(this, exception);
        } finally {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    /// <summary>
    /// Each accessor maps one fixed key to the base name or integer helper.
    /// </summary>
    public string GetTitle() {
        return GetNameValue(ManifestStrings.ResolveString(-42010767));
    }
    public void SetTitle(string value) {
        SetNameValue(ManifestStrings.ResolveString(-42010767), value);
    }
    public System.Nullable<int> GetCount() {
        return GetIntValue(ManifestStrings.ResolveString(-42020554));
    }
    public void SetCount(System.Nullable<int> value) {
        SetIntValue(ManifestStrings.ResolveString(-42020554), value);
    }
    public System.Nullable<int> GetLength() {
        return GetIntValue(ManifestStrings.ResolveString(-42070790));
    }
    public void SetLength(System.Nullable<int> value) {
        SetIntValue(ManifestStrings.ResolveString(-42070790), value);
    }
    /// <summary>
    /// Clears all nine cached child fields after the base reset, so none keeps pointing at earlier
    /// children.
    /// </summary>
    public override void ResetElements() {
        base.ResetElements();
        ParentItem = null;
        Header = null;
        Footer = null;
        FirstItem = null;
        LastItem = null;
        Body = null;
        ActionItem = null;
        StructureItem = null;
        Values = null;
    }
}
