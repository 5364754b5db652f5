internal sealed class ScaledElement2 : CompositeElement5
{
    public ScaledElement2()
    {
        // New instances own their atom unless the mode says otherwise.
        SetOwnsAtom(true);
    }
    public ScaledElement2(WebAlvetor.IG.Atoms.Atom atom, IndirectObject reference) : this()
    {
        if (!Initialize(atom, reference))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }
    public ScaledElement2(IndirectObject reference) : this()
    {
        if (!Initialize(reference))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }
    public ScaledElement2(WebAlvetor.IG.Elements.Element source, CreateMode mode = 0) : this()
    {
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
    public override ElementFlags GetKeyKind(string key)
    {
        ElementFlags kind = base.GetKeyKind(key);
        if (kind != 0)
        {
            return kind;
        }
        // Only the scale key is classified here, and only when the base class gives no kind.
        if (key == ManifestStrings.ResolveString(-42031570))
        {
            kind = (ElementFlags)1024;
        }
        return kind;
    }
    public override void Accept(ContentVisitor visitor)
    {
        try
        {
            if (!visitor.BeginElement(this))
            {
                return;
            }
            base.Accept(visitor);
            SetVisitor(visitor);
            visitor.BeginKey(ManifestStrings.ResolveString(-42031570));
            // The value read is thrown away; the key is announced but nothing is visited under it.
            GetScale();
            return;
        }
        catch (System.Exception exception)
        {
            visitor.ReportError(this, exception);
            return;
        }
        finally
        {
            SetVisitor(null);
            visitor.EndElement(this);
        }
    }
    public System.Nullable<double> GetScale()
    {
        // Null when the key is absent.
        return GetDoubleValue(ManifestStrings.ResolveString(-42031570));
    }
    public void SetScale(System.Nullable<double> value)
    {
        SetDoubleValue(ManifestStrings.ResolveString(-42031570), value);
    }
    public override void ResetElements()
    {
        base.ResetElements();
    }
}
