internal sealed partial class RangeElement3 : WebAlvetor.IG.Elements.Element
{
    /// <summary>
    /// Cached link children; the reset override sets both to null after the base reset.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ImageLayerElement StartLink;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ImageLayerElement EndLink;
    /// <summary>
    /// Every other constructor chains here, so algc(true) runs before any further setup.
    /// </summary>
    public RangeElement3()
    {
        this.algc(true);
    }
    /// <summary>
    /// A failed check in this or the context-only constructor throws ArgumentException.
    /// </summary>
    public RangeElement3(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
    : this()
    {
        if (!this.__nd9102399f31803ef01d79549(atom, context))
        {
            throw new System.ArgumentException(StringTable.adwg(1990498551));
        }
    }
    public RangeElement3(ParseContext context)
    : this()
    {
        if (!this.__nd9102399f31803ef01d79549(context))
        {
            throw new System.ArgumentException(StringTable.adwg(1990500139));
        }
    }
    /// <summary>
    /// Enable repeats algc(true), Disable turns it off; then source.algm() goes to
    /// __ne206b58d82add01ce440cdd3.
    /// </summary>
    public RangeElement3(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default)
    : this()
    {
        if (mode == InitMode.Enable)
        {
            this.algc(true);
        }
        if (mode == InitMode.Disable)
        {
            this.algc(false);
        }
        this.__ne206b58d82add01ce440cdd3(source.algm());
    }
    public override bool __nd9102399f31803ef01d79549(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
    {
        // The && short-circuits, so algo() is tested only after base validation passes, and must
        // then be an AtomDictionary.
        return base.__nd9102399f31803ef01d79549(atom, context) && this.algo() is AtomDictionary;
    }
    internal override void __ndc62295d014af4af8e78db15(System.Collections.Generic.List<string> names)
    {
        base.__ndc62295d014af4af8e78db15(names);
        // Lists three table names; the label name is recognised by the code lookup below but not
        // listed here.
        names.AddRange(
        new string[] { StringTable.adwg(1990476371), StringTable.adwg(1990475797), StringTable.adwg(1990475800) });
    }
    /// <summary>
    /// A non-None base code wins; otherwise the four names here map to Simple and any other name to
    /// None.
    /// </summary>
    public override ElementFlags __n97198a6b218792c4cc6bddab(string name)
    {
        var flags = base.__n97198a6b218792c4cc6bddab(name);
        if (flags != ElementFlags.None)
        {
            return flags;
        }
        if (name == StringTable.adwg(1990524616)
            || name == StringTable.adwg(1990476371)
            || name == StringTable.adwg(1990475797)
            || name == StringTable.adwg(1990475800))
        {
            flags = ElementFlags.Simple;
        }
        return flags;
    }
    public override void __nb9b449f3254bc431ac4e9941(ElementWriter writer)
    {
        try
        {
            // A false return still runs the finally block, which clears algk and closes the
            // element on the writer.
            if (!writer.__n44b977c5a62e178b77d1971d(this))
            {
                return;
            }
            base.__nb9b449f3254bc431ac4e9941(writer);
            this.algk(writer);
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
            {
                var label = this.GetLabel();
                // The label is skipped when null or equal to the table string; a null label gets
                // no separate writer call.
                if (label != StringTable.adwg(1990496332) && label != null)
                {
                    writer.__nb37deacc37298ade0c624e89(label);
                }
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476371));
            {
                // A start link whose algn() is null first makes this element's algj() parent, if
                // any, run __ne3881a5bc3975940b2d1c5f9; the end link below follows the same steps.
                var startLink = this.vgw();
                if (startLink != null)
                {
                    WebAlvetor.IG.Elements.Element owner;
                    owner = startLink.algn();
                    if (owner == null)
                    {
                        WebAlvetor.IG.Elements.Element parent;
                        parent = this.algj();
                        if (parent != null)
                        {
                            {
                                parent.__ne3881a5bc3975940b2d1c5f9();
                            }
                        }
                    }
                    startLink.WriteTo(writer);
                }
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990475797));
            {
                var endLink = this.vgy();
                if (endLink != null)
                {
                    WebAlvetor.IG.Elements.Element owner;
                    owner = endLink.algn();
                    if (owner == null)
                    {
                        WebAlvetor.IG.Elements.Element parent;
                        parent = this.algj();
                        if (parent != null)
                        {
                            {
                                parent.__ne3881a5bc3975940b2d1c5f9();
                            }
                        }
                    }
                    endLink.WriteTo(writer);
                }
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990475800));
            this.GetLimit();
            return;
        }
        catch (System.Exception exception)
        {
            // Exceptions are handed to the writer with this element rather than rethrown.
            writer.__n5af374e949600c2c55db5594(this, exception);
            return;
        }
        finally
        {
            this.algk(null);
            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }
    public string GetLabel()
    {
        return this.alhb(StringTable.adwg(1990524616));
    }
    public void SetLabel(string value)
    {
        this.alhc(StringTable.adwg(1990524616), value);
    }
    /// <summary>
    /// Limit is a nullable int stored through alhd and alhe under the last table key listed in the
    /// property names.
    /// </summary>
    public System.Nullable<int> GetLimit()
    {
        return this.alhd(StringTable.adwg(1990475800));
    }
    public void SetLimit(System.Nullable<int> value)
    {
        this.alhe(StringTable.adwg(1990475800), value);
    }
    public override void __n9ef522829c44334a86576c8e()
    {
        base.__n9ef522829c44334a86576c8e();
        this.StartLink = null;
        this.EndLink = null;
    }
}
