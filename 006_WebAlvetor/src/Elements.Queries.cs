internal sealed partial class GroupElement3 : WebAlvetor.IG.Elements.Element
{
    /// <summary>
    /// The four cached child functions are visited in Accept and set back to null by ResetElements.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected StitchingFunction Title = null;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected StitchingFunction Body = null;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected StitchingFunction Footer = null;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected StitchingFunction Appendix = null;

    /// <summary>
    /// Unlike FlagElement, this constructor leaves atom ownership unchanged.
    /// </summary>
    public GroupElement3()
    {
    }

    public GroupElement3(WebAlvetor.IG.Atoms.Atom atom, IndirectObject defaults) : this()
    {
        if (!Initialize(atom, defaults))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
        }
    }

    public GroupElement3(IndirectObject defaults) : this()
    {
        if (!Initialize(defaults))
        {
            throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
        }
    }

    /// <summary>
    /// Ownership changes only for ClearAll (owned) or Detach (not owned). Every option attaches the
    /// model's document.
    /// </summary>
    public GroupElement3(WebAlvetor.IG.Elements.Element model, CreateMode options = CreateMode.CopyAll) : this()
    {
        if (options == CreateMode.ClearAll)
        {
            SetOwnsAtom(true);
        }

        if (options == CreateMode.Detach)
        {
            SetOwnsAtom(false);
        }

        AttachDocument(model.GetDocument());
    }

    public override bool Initialize(WebAlvetor.IG.Atoms.Atom atom, IndirectObject defaults)
    {
        // Success needs both a successful base initialisation and a dictionary atom. Because of
        // the short-circuit, the atom type is not checked when the base call fails. Either failure
        // makes the constructors above throw.
        return base.Initialize(atom, defaults) && GetAtom() is DictAtom;
    }

    public override ElementFlags GetKeyKind(string name)
    {
        // Base keys take priority. Each of the four resolved names below is classified as Single,
        // and any other name stays Void.
        ElementFlags rs2 = base.GetKeyKind(name);
        if (rs2 != ElementFlags.Void)
        {
            return rs2;
        }

        if (name == ManifestStrings.ResolveString(-42073351))
        {
            rs2 = ElementFlags.Single;
        }
        else if (name == ManifestStrings.ResolveString(-42073397))
        {
            rs2 = ElementFlags.Single;
        }
        else if (name == ManifestStrings.ResolveString(-42073382))
        {
            rs2 = ElementFlags.Single;
        }
        else if (name == ManifestStrings.ResolveString(-42073388))
        {
            rs2 = ElementFlags.Single;
        }

        return rs2;
    }

    public override void Accept(ContentVisitor queries)
    {
        try
        {
            // When BeginElement declines, the early return still passes through finally, so the
            // visitor is cleared and EndElement is called.
            if (!queries.BeginElement(this)) return;
            base.Accept(queries);
            SetVisitor(queries);

            // The keys are announced in a fixed order: title, body, footer, appendix. Each key is
            // announced even when its function is null, so the visitor sees the key with no
            // content after it.
            queries.BeginKey(ManifestStrings.ResolveString(-42073351));
            {
                StitchingFunction e = GetTitle();
                if (e != null) e.Accept(queries);
            }

            queries.BeginKey(ManifestStrings.ResolveString(-42073397));
            {
                StitchingFunction g = GetBody();
                if (g != null) g.Accept(queries);
            }

            queries.BeginKey(ManifestStrings.ResolveString(-42073382));
            {
                StitchingFunction i = GetFooter();
                if (i != null) i.Accept(queries);
            }

            queries.BeginKey(ManifestStrings.ResolveString(-42073388));
            {
                StitchingFunction k = GetAppendix();
                if (k != null) k.Accept(queries);
            }
        }
        catch (System.Exception __0Query)
        {
            // Any exception from a child is reported against this element and not rethrown, so the
            // remaining keys for this element are skipped.
            queries.ReportError(this, __0Query);
        }
        finally
        {
            SetVisitor(null);
            queries.EndElement(this);
        }
    }

    public override void ResetElements()
    {
        // The base reset runs first, then the four cached function references are dropped.
        base.ResetElements();
        Title = null;
        Body = null;
        Footer = null;
        Appendix = null;
    }
}
