internal sealed partial class CompositeElement3 : WebAlvetor.IG.Elements.Element
{
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ContentElement4 LeadPart;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ContentElement4 SecondPart;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ContentElement4 ThirdPart;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ContentElement4 FourthPart;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ContentElement4 FifthPart;
    public CompositeElement3()
    {
    }
    public CompositeElement3(WebAlvetor.IG.Atoms.Atom atom, IndirectObject reference) : this()
    {
        // Throws if the atom and reference fail the element's validation.
        if (!Initialize(atom, reference))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    public CompositeElement3(IndirectObject reference) : this()
    {
        if (!Initialize(reference))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    public CompositeElement3(WebAlvetor.IG.Elements.Element source, CreateMode mode = 0) : this()
    {
        // Mode 0 leaves atom ownership as it is. Modes 1 and 2 set it explicitly.
        if (mode == (CreateMode)1)
        {
            SetOwnsAtom(true);
        }
        if (mode == (CreateMode)2)
        {
            SetOwnsAtom(false);
        }
        AttachDocument(source.GetDocument());
    }
    public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject reference)
    {
        // Besides the base checks, the atom must be a DictAtom.
        return base.Initialize(atom, reference) && (!((GetAtom() is DictAtom) == false));
    }
    public override ElementFlags GetKeyKind(string key)
    {
        // A kind from the base class wins. The five part keys are only classified when the base
        // returns 0.
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != 0)
        {
            return kind;
        }
        if (key == ManifestStrings.ResolveString(-42010851)
            || key == ManifestStrings.ResolveString(-42010774)
            || key == ManifestStrings.ResolveString(-42010781)
            || key == ManifestStrings.ResolveString(-42010760)
            || key == ManifestStrings.ResolveString(-42060254))
        {
            kind = (ElementFlags)16;
        }
        return kind;
    }
    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            // If the visitor declines the element, the early return still runs the finally block,
            // so EndElement is always called.
            if (!visitor.BeginElement(this))
            {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            // The key is announced before each part is visited, even when that part is absent, so
            // the visitor always sees all five keys in a fixed order.
            visitor.BeginKey(ManifestStrings.ResolveString(-42010851));
            ContentElement4 lead = GetLeadPart();
            if (lead != null)
            {
                lead.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42010774));
            ContentElement4 second = GetSecondPart();
            if (second != null)
            {
                second.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42010781));
            ContentElement4 third = GetThirdPart();
            if (third != null)
            {
                third.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42010760));
            ContentElement4 fourth = GetFourthPart();
            if (fourth != null)
            {
                fourth.Accept(visitor);
            }
            visitor.BeginKey(ManifestStrings.ResolveString(-42060254));
            ContentElement4 fifth = GetFifthPart();
            if (fifth != null)
            {
                fifth.Accept(visitor);
            }
            return;
        }
        catch (System.Exception exception)
        {
            // An exception stops the visit of the remaining parts. It is reported rather than
            // thrown.
            visitor.ReportError(this, exception);
            return;
        }
        finally
        {
            // Clearing the visitor and calling EndElement also happen when the visit fails or is
            // declined.
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    public override void ResetElements()
    {
        base.ResetElements();
        // Drops the cached parts so they are read again.
        LeadPart = null;
        SecondPart = null;
        ThirdPart = null;
        FourthPart = null;
        FifthPart = null;
    }
}
