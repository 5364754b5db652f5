/// <summary>
/// Wraps a dictionary-backed element with name, target and caption keys. The constructors throw
/// ArgumentException when initialization fails, and Initialize also requires a DictAtom. GetKeyKind
/// returns a non-zero base kind, otherwise kind 1 for those three keys. GetTarget builds and caches
/// a plain Element for the target atom only when it resolves to a NumberAtom or StringAtom; any
/// other target stays null and is looked up again on the next call. Accept processes the alias
/// unless it is null or equals one resolved default. Errors go to ReportError, EndElement always
/// runs, and ResetElements clears the cached target.
/// </summary>
internal sealed class LinkElement2 : WebAlvetor.IG.Elements.Element {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element Target;
    public LinkElement2() {
    }
    public LinkElement2(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document) :
    this()
    {
        if (!Initialize(atom, document)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    public LinkElement2(IndirectObject document) :
    this()
    {
        if (!Initialize(document)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    public LinkElement2(WebAlvetor.IG.Elements.Element source, CreateMode mode = 0) :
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
    public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject document) {
        return base.Initialize(atom, document) && GetAtom() is DictAtom;
    }
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != 0) {
            return kind;
        }
        if (key == ManifestStrings.ResolveString(-42045466)
            || key == ManifestStrings.ResolveString(-42071005)
            || key == ManifestStrings.ResolveString(-42071027)) {
            kind = (ElementFlags)1;
        }
        return kind;
    }
    public override void Accept(ContentVisitor visitor) {
        try {
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
            string alias = GetAlias();
            if (alias != ManifestStrings.ResolveString(-42067383) && alias != null) {
                visitor.ProcessOperator(alias);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42071005));
            WebAlvetor.IG.Elements.Element target = GetTarget();
            if ((target != null && target.GetAtom() is NumberAtom)) {
                NumberAtom number = (NumberAtom)(object)target.GetAtom();
                _ = number.RealValue;
            }
            if ((target != null && target.GetAtom() is StringAtom)) {
                StringAtom text = (StringAtom)(object)target.GetAtom();
                string value = text.Text;
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42071027));
            string caption = GetCaption();
        } catch (System.Exception ex) {
            visitor.ReportError(this, ex);
        } finally {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    public string GetAlias() {
        return GetStringValue(ManifestStrings.ResolveString(-42045466));
    }
    public void SetAlias(string value) {
        SetStringValue(ManifestStrings.ResolveString(-42045466), value);
    }
    public WebAlvetor.IG.Elements.Element GetTarget() {
        if (Target == null) {
            WebAlvetor.IG.Atoms.Atom atom = GetDictionary()[ManifestStrings.ResolveString(-42071005)];
            WebAlvetor.IG.Atoms.Atom resolved = GetDocument().ResolveAtom(atom);
            if (resolved != null) {
                if (resolved is NumberAtom) {
                    Target = new WebAlvetor.IG.Elements.Element(atom, GetDocument());
                } else if (resolved is StringAtom) {
                    Target = new WebAlvetor.IG.Elements.Element(atom, GetDocument());
                }
            }
        }
        return Target;
    }
    public string GetCaption() {
        return GetNameValue(ManifestStrings.ResolveString(-42071027));
    }
    public void SetCaption(string value) {
        SetNameValue(ManifestStrings.ResolveString(-42071027), value);
    }
    public override void ResetElements() {
        base.ResetElements();
        Target = null;
    }
    private static class LinkStateCache {
        public static WebAlvetor.IG.Elements.Element.ElementFactory Factory;
    }
}
