internal sealed partial class LabelElement2 : WebAlvetor.IG.Elements.Element {
    /// <summary>
    /// Style holds the child style element that Accept visits last, and ResetElements sets it to
    /// null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected MeasuredElement Style;
    public LabelElement2() {
    }
    /// <summary>
    /// Throws ArgumentException when Initialize returns false; the override below rejects any atom
    /// that is not a DictAtom.
    /// </summary>
    public LabelElement2(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document) :
    this()
    {
        if (!Initialize(atom, document)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    /// <summary>
    /// Applies the same failure rule when the element is created for a document.
    /// </summary>
    public LabelElement2(IndirectObject document) :
    this()
    {
        if (!Initialize(document)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    /// <summary>
    /// Mode 1 makes the element own its atom and mode 2 marks it as not owning it. The source's
    /// document is attached either way.
    /// </summary>
    public LabelElement2(WebAlvetor.IG.Elements.Element source, CreateMode mode = 0) :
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
    /// The DictAtom test runs only after base initialization succeeds.
    /// </summary>
    public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document) {
        return base.Initialize(atom, document) && GetAtom() is DictAtom;
    }
    /// <summary>
    /// Appends two keys after the base keys.
    /// </summary>
    internal override void CollectKeys(System.Collections.Generic.List<string> keys) {
        base.CollectKeys(keys);
        keys.AddRange(new string[] { ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42055035), });
    }
    /// <summary>
    /// A non-zero base kind wins. The name, kind and style keys map to kind 1, and any other key
    /// maps to 0.
    /// </summary>
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != 0) {
            return kind;
        }
        if (key == ManifestStrings.ResolveString(-42045466)
            || key == ManifestStrings.ResolveString(-42045496)
            || key == ManifestStrings.ResolveString(-42055035)) {
            kind = (ElementFlags)1;
        }
        return kind;
    }
    /// <summary>
    /// Visits name, kind and style in that order. Errors go to ReportError, and finally clears the
    /// visitor and ends the element, including on the early return.
    /// </summary>
    public override void Accept(ContentVisitor visitor) {
        try {
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string name = GetName22();
            // The name is processed only when it is non-null and differs from one resolved default
            // string.
            if (name != ManifestStrings.ResolveString(-42022576) && name != null) {
                visitor.ProcessOperator(name);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
            string kind = GetKind();
            // A null kind opens a block and is not processed. A non-null kind is processed unless
            // it equals one of three resolved strings, one of which is the style key.
            if (kind == null) {
                visitor.BeginBlock();
            }
            if (kind != ManifestStrings.ResolveString(-42070719) && kind != ManifestStrings.ResolveString(-42070790) && kind != ManifestStrings.ResolveString(-42055035) && kind != null) {
                visitor.ProcessOperator(kind);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42055035));
            MeasuredElement style = GetStyle();
            if (style != null) {
                style.Accept(visitor);
            }
        } catch (System.Exception ex) {
            visitor.ReportError(this, ex);
        } finally {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    /// <summary>
    /// Name and kind are read and written as strings under their own keys.
    /// </summary>
    public string GetName22() {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }
    public void SetName(string value) {
        SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }
    public string GetKind() {
        return GetStringValue(ManifestStrings.ResolveString(-42045496));
    }
    public void SetKind(string value) {
        SetStringValue(ManifestStrings.ResolveString(-42045496), value);
    }
    /// <summary>
    /// Drops the cached style after the base reset.
    /// </summary>
    public override void ResetElements() {
        base.ResetElements();
        Style = null;
    }
}
