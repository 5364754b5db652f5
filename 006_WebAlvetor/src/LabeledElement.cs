internal sealed partial class LabeledElement : WebAlvetor.IG.Elements.Element {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected StyleRule content;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element fallbackElement;
    public LabeledElement() {
    }
    /// <summary>
    /// Both lookup constructors throw ArgumentException when initialization fails; for this
    /// overload that includes an atom that is not a DictAtom.
    /// </summary>
    public LabeledElement(WebAlvetor.IG.Atoms.Atom atom, IndirectObject reference) : this() {
        if (!Initialize(atom, reference)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    public LabeledElement(IndirectObject reference) : this() {
        if (!Initialize(reference)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    /// <summary>
    /// Mode 1 marks the element as owning its atom and mode 2 as not owning it, while the default 0
    /// leaves ownership as the base sets it. Only the source's document is taken over.
    /// </summary>
    public LabeledElement(WebAlvetor.IG.Elements.Element source, CreateMode mode = 0) : this() {
        if (mode == (CreateMode)1) {
            SetOwnsAtom(true);
        }
        if (mode == (CreateMode)2) {
            SetOwnsAtom(false);
        }
        AttachDocument(source.GetDocument());
    }
    /// <summary>
    /// Initialization succeeds only when the base accepts the atom and the resulting atom is a
    /// DictAtom.
    /// </summary>
    public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject reference) {
        return base.Initialize(atom, reference) && GetAtom() is DictAtom;
    }
    internal override void CollectKeys(System.Collections.Generic.List<string> keys) {
        base.CollectKeys(keys);
        keys.AddRange(new string[]{ManifestStrings.ResolveString(-42045466), ManifestStrings.ResolveString(-42019993)});
    }
    /// <summary>
    /// A non-zero kind from the base always wins. Otherwise the three keys this element reads while
    /// visiting get kind 1, and any other key stays 0.
    /// </summary>
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != 0) {
            return kind;
        }
        if (key == ManifestStrings.ResolveString(-42045466) || key == ManifestStrings.ResolveString(-42018473) || key == ManifestStrings.ResolveString(-42019993)) {
            kind = (ElementFlags)1;
        }
        return kind;
    }
    public override void Accept(ContentVisitor visitor) {
        try {
            // Returning here still runs the finally block, so the visitor is detached and
            // EndElement is called even for an element the visitor declined.
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string label = GetLabel();
            // A missing label opens a block instead. The label is passed as an operator only when
            // it is present and differs from the one excluded value.
            if (label == null) {
                visitor.BeginBlock();
            }
            if (!(label == ManifestStrings.ResolveString(-42022298)) && label != null) {
                visitor.ProcessOperator(label);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42018473));
            StyleRule rule = GetContent();
            if (rule != null) {
                // A content rule with no reference closes the visitor's block before the rule
                // visits itself.
                if (rule.GetReference() == null && GetVisitor() != null) {
                    GetVisitor().EndBlock();
                }
                rule.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42019993));
            WebAlvetor.IG.Elements.Element fallback = GetFallbackElement();
            // A missing fallback opens a block, and a present one is handed over as a resource by
            // its reference.
            if (fallback == null) {
                visitor.BeginBlock();
            }
            if (fallback != null && GetVisitor() != null) {
                GetVisitor().ProcessResource(fallback.GetReference());
            }
        } catch (System.Exception error) {
            // Errors are reported to the visitor rather than rethrown, and the finally block still
            // closes the element.
            visitor.ReportError(this, error);
        } finally {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    public string GetLabel() {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }
    public void SetLabel(string label) {
        SetStringValue(ManifestStrings.ResolveString(-42045466), label);
    }
    /// <summary>
    /// Drops the cached content and fallback along with the base state.
    /// </summary>
    public override void ResetElements() {
        base.ResetElements();
        content = null;
        fallbackElement = null;
    }
}
