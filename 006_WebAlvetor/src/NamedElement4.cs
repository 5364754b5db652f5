internal sealed partial class NamedElement4 : GroupElement15 {
    /// <summary>
    /// Cached child elements for the page and target keys, cleared by ResetElements.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected PageElement2 PageItem;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element TargetItem;
    /// <summary>
    /// Static factory slot shared by all instances.
    /// </summary>
    private static class LabelCallbackCache {
        public static WebAlvetor.IG.Elements.Element.ElementFactory Factory;
    }
    public NamedElement4() {
    }
    /// <summary>
    /// Throws ArgumentException when Initialize fails. This class adds no dictionary check, so the
    /// atom test is whatever GroupElement15 applies.
    /// </summary>
    public NamedElement4(WebAlvetor.IG.Atoms.Atom atom, IndirectObject reference) : this() {
        if (!Initialize(atom, reference)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    public NamedElement4(IndirectObject reference) : this() {
        if (!Initialize(reference)) {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    /// <summary>
    /// Takes only atom ownership and the source's document; Default leaves ownership as inherited.
    /// </summary>
    public NamedElement4(WebAlvetor.IG.Elements.Element source, CreateMode mode = CreateMode.Default) : this() {
        if (mode == CreateMode.OwnAtom) {
            SetOwnsAtom(true);
        }
        if (mode == CreateMode.ShareAtom) {
            SetOwnsAtom(false);
        }
        AttachDocument(source.GetDocument());
    }
    /// <summary>
    /// Appends this class's three keys after the base keys.
    /// </summary>
    internal override void CollectKeys(System.Collections.Generic.List<string> keys) {
        base.CollectKeys(keys);
        keys.AddRange(new string[]{ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42023771), ManifestStrings.ResolveString(-42073366)});
    }
    /// <summary>
    /// A nonzero base result wins. Otherwise each of the three own keys maps to Version10, and any
    /// other key, null included, stays 0.
    /// </summary>
    public override ElementFlags GetKeyKind(string key) {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != 0) {
            return kind;
        }
        if (key == ManifestStrings.ResolveString(-42045496)
            || key == ManifestStrings.ResolveString(-42023771)
            || key == ManifestStrings.ResolveString(-42073366)) {
            kind = ElementFlags.Version10;
        }
        return kind;
    }
    /// <summary>
    /// Each key is announced with BeginKey and errors go to ReportError. The finally guarantees
    /// EndElement on every path, including when BeginElement returns false.
    /// </summary>
    public override void Accept(ContentVisitor visitor) {
        try {
            if (!visitor.BeginElement(this)) {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42045496));
            string kindName = GetKind();
            // A null kind triggers BeginBlock. Any other value except one fixed name is passed to
            // ProcessOperator, so only that one name is accepted silently.
            if (kindName == null) {
                visitor.BeginBlock();
            }
            if (kindName != ManifestStrings.ResolveString(-42070170) && kindName != null) {
                visitor.ProcessOperator(kindName);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42023771));
            PageElement2 page = GetPage();
            // A missing page is signalled with BeginBlock; a present page is visited recursively.
            if (page == null) {
                visitor.BeginBlock();
            }
            if (page != null) {
                page.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42073366));
            WebAlvetor.IG.Elements.Element target = GetTarget();
            if (target != null && target.GetAtom() is NumberAtom) {
                _ = ((NumberAtom)target.GetAtom()).IntValue;
            }
            // Only name atoms get a value check: a name outside the five fixed names goes to
            // ProcessOperator. Any non-null target, whatever its atom, is still visited below.
            if (target != null && target.GetAtom() is NameAtom) {
                string name = ((NameAtom)target.GetAtom()).Text;
                if (name != ManifestStrings.ResolveString(-42070790)
                    && name != ManifestStrings.ResolveString(-42054987)
                    && name != ManifestStrings.ResolveString(-42059125)
                    && name != ManifestStrings.ResolveString(-42071027)
                    && name != ManifestStrings.ResolveString(-42071005)
                    && name != null) {
                    visitor.ProcessOperator(name);
                }
            }
            if (target != null && target.GetAtom() is StringAtom) {
                _ = ((StringAtom)target.GetAtom()).Text;
            }
            if (target != null) {
                target.Accept(visitor);
            }
        } catch (System.Exception exception) {
            visitor.ReportError(this, exception);
        } finally {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    /// <summary>
    /// Clears both cached children after the base class clears its own.
    /// </summary>
    public override void ResetElements() {
        base.ResetElements();
        PageItem = null;
        TargetItem = null;
    }
}
