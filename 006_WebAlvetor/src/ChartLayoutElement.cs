internal sealed partial class ChartLayoutElement : WebAlvetor.IG.Elements.Element {
    /// <summary>
    /// Layout, Format, Border and Tags hold child elements. The attribute hides them from debugger
    /// variable views, and ResetElements sets all four to null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected PageElement3 Layout;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected StyledElement Format;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected DocumentInfoElement Border;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.AtomicArrayElement<string> Tags;
    /// <summary>
    /// Parameterless constructor; each of the other constructors chains to it before doing its own
    /// setup.
    /// </summary>
    public ChartLayoutElement() {
    }
    /// <summary>
    /// Wraps an existing atom in a document and throws ArgumentException when Initialize returns
    /// false, which the override below does for any atom that is not a DictAtom.
    /// </summary>
    public ChartLayoutElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document) :
    this()
    {
        if (!Initialize(atom, document)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    /// <summary>
    /// Creates the element for a document through Initialize(document); a false result becomes an
    /// ArgumentException.
    /// </summary>
    public ChartLayoutElement(IndirectObject document) :
    this()
    {
        if (!Initialize(document)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    /// <summary>
    /// Mode 1 makes the element own its atom and mode 2 marks it as not owning it. The default 0
    /// leaves ownership unchanged, and in every mode the element is attached to the source
    /// element's document.
    /// </summary>
    public ChartLayoutElement(WebAlvetor.IG.Elements.Element source, CreateMode mode = 0) :
    this()
    {
        if (mode == (CreateMode)1) {
            SetOwnsAtom(true);
        }
        if (mode == (CreateMode)2) {
            SetOwnsAtom(false);
        }
        AttachDocument(source.GetDocument());
    }
    /// <summary>
    /// The DictAtom test runs only when base initialization succeeds, because of short-circuit
    /// evaluation.
    /// </summary>
    public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document) {
        return base.Initialize(atom, document) && GetAtom() is DictAtom;
    }
    /// <summary>
    /// Appends this element's five keys after the base keys, so the base keys come first in the
    /// list.
    /// </summary>
    internal override void CollectKeys(System.Collections.Generic.List<string> keys) {
        base.CollectKeys(keys);
        keys.AddRange(new string[]{
                        ManifestStrings.ResolveString(-42072690), ManifestStrings.ResolveString(-42008849), ManifestStrings.ResolveString(-42008838), ManifestStrings.ResolveString(-42008847),
                        ManifestStrings.ResolveString(-42008893),
                    });
    }
    /// <summary>
    /// The base classification wins, so any non-zero base kind is returned at once. Otherwise seven
    /// keys map to kind 1, two keys map to kind 2, and any other key stays 0.
    /// </summary>
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != 0) {
            return kind;
        }
        if (key == ManifestStrings.ResolveString(-42072690)
            || key == ManifestStrings.ResolveString(-42008849)
            || key == ManifestStrings.ResolveString(-42008838)
            || key == ManifestStrings.ResolveString(-42008872)
            || key == ManifestStrings.ResolveString(-42045466)
            || key == ManifestStrings.ResolveString(-42024854)
            || key == ManifestStrings.ResolveString(-42008816)) {
            kind = (ElementFlags)1;
        } else if (key == ManifestStrings.ResolveString(-42008847)
            || key == ManifestStrings.ResolveString(-42008893)) {
            kind = (ElementFlags)2;
        }
        return kind;
    }
    /// <summary>
    /// Visits the keys in a fixed order: start limit, end limit, layout, format, border, tags,
    /// count. The visitor is stored for the walk and cleared in finally, and any exception goes to
    /// ReportError. EndElement runs even when BeginElement returns false, because that return
    /// passes through finally.
    /// </summary>
    public override void Accept(ContentVisitor visitor) {
        try {
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42072690));
            System.Nullable<int> startLimit = GetStartLimit();
            // A missing start limit opens a block. A value of zero or below, for example -3, is
            // passed to ProcessOperator as the text "-3".
            if (!startLimit.HasValue) {
                visitor.BeginBlock();
            }
            if (startLimit.HasValue && startLimit.Value <= 0) {
                visitor.ProcessOperator(startLimit.ToString());
            }
            // When the start-limit key holds a reference, its value text is also passed, so a
            // referenced value of 0 reaches ProcessOperator twice.
            if (ContainsReferenceForKey(ManifestStrings.ResolveString(-42072690))) {
                visitor.ProcessOperator(startLimit.ToString());
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42008849));
            System.Nullable<int> endLimit = GetEndLimit();
            // Only negative end limits are processed here, so zero is skipped, and a missing end
            // limit opens no block.
            if (endLimit.HasValue && endLimit.Value < 0) {
                visitor.ProcessOperator(endLimit.ToString());
            }
            // The start limit's reference rule applies to the end limit too.
            if (ContainsReferenceForKey(ManifestStrings.ResolveString(-42008849))) {
                visitor.ProcessOperator(endLimit.ToString());
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42008838));
            PageElement3 layout = GetLayout();
            if (layout == null) {
                visitor.BeginBlock();
            }
            if (layout != null) {
                // A layout with no reference of its own ends the stored visitor's current block
                // before it is visited.
                if (layout.GetReference() == null && GetVisitor() != null) {
                    GetVisitor().EndBlock();
                }
                layout.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42008847));
            StyledElement format = GetFormat();
            if (format != null) {
                format.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42008872));
            DocumentInfoElement border = GetBorder();
            if (border != null) {
                // A border without a reference of its own likewise ends the current block before
                // it is visited.
                if (border.GetReference() == null && GetVisitor() != null) {
                    GetVisitor().EndBlock();
                }
                border.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42008893));
            System.Collections.Generic.IList<string> tags = GetTags();
            if (tags != null) {
                int tagCount = tags.Count;
                // Two is the expected tag count, so any other count, for example 3, is reported as
                // SetSize(2, 3).
                if (tagCount != 2) {
                    visitor.SetSize(2, tagCount);
                }
                try {
                    // The Tags field holds the stored visitor only while the entries are read, and
                    // finally clears it even if reading an entry throws.
                    Tags.SetVisitor(GetVisitor());
                    for (int index = 0; index < tagCount; index++) {
                        string tag = tags[index];
                    }
                } finally {
                    Tags.SetVisitor(null);
                }
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42024854));
            System.Nullable<int> itemCount = GetCount();
            // Count is processed only when it is zero or below. A missing count is skipped.
            if (itemCount.HasValue && itemCount.Value <= 0) {
                visitor.ProcessOperator(itemCount.ToString());
            }
        } catch (System.Exception ex) {
            visitor.ReportError(this, ex);
        } finally {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    /// <summary>
    /// The limit and count accessors read and write nullable integers under their own keys, and
    /// Accept treats a null result as absent.
    /// </summary>
    public System.Nullable<int> GetStartLimit() {
        return GetIntValue(ManifestStrings.ResolveString(-42072690));
    }
    public void SetStartLimit(System.Nullable<int> value) {
        SetIntValue(ManifestStrings.ResolveString(-42072690), value);
    }
    public System.Nullable<int> GetEndLimit() {
        return GetIntValue(ManifestStrings.ResolveString(-42008849));
    }
    public void SetEndLimit(System.Nullable<int> value) {
        SetIntValue(ManifestStrings.ResolveString(-42008849), value);
    }
    public System.Nullable<int> GetCount() {
        return GetIntValue(ManifestStrings.ResolveString(-42024854));
    }
    public void SetCount(System.Nullable<int> value) {
        SetIntValue(ManifestStrings.ResolveString(-42024854), value);
    }
    /// <summary>
    /// Drops the four cached child references after the base reset.
    /// </summary>
    public override void ResetElements() {
        base.ResetElements();
        Layout = null;
        Format = null;
        Border = null;
        Tags = null;
    }
    private static class ElementStateCache {
        public static WebAlvetor.IG.Elements.Element.ElementFactory Factory;
    }
}
