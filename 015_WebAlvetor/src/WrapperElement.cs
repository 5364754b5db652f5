internal sealed partial class WrapperElement : WebAlvetor.IG.Elements.Element
{
    /// <summary>
    /// Cached children, set to null by the reset override after the base reset.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected NamedValueElement3 ChildBlockValue;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected WebAlvetor.IG.Elements.Element InnerElement;
    /// <summary>
    /// No algc call here, so only Enable or Disable in the source constructor set it.
    /// </summary>
    public WrapperElement()
    {
    }
    public WrapperElement(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
    : this()
    {
        if (!this.__nd9102399f31803ef01d79549(atom, context))
        {
            throw new System.ArgumentException(StringTable.adwg(1990498551));
        }
    }
    public WrapperElement(ParseContext context)
    : this()
    {
        if (!this.__nd9102399f31803ef01d79549(context))
        {
            throw new System.ArgumentException(StringTable.adwg(1990500139));
        }
    }
    public WrapperElement(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default)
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
    /// <summary>
    /// Requires the base check to pass and algo() to be an AtomDictionary.
    /// </summary>
    public override bool __nd9102399f31803ef01d79549(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
    {
        return base.__nd9102399f31803ef01d79549(atom, context) && this.algo() is AtomDictionary;
    }
    internal override void __ndc62295d014af4af8e78db15(System.Collections.Generic.List<string> names)
    {
        base.__ndc62295d014af4af8e78db15(names);
        names.AddRange(new string[]{StringTable.adwg(1990484879), StringTable.adwg(1990484894)});
    }
    /// <summary>
    /// A non-None base code wins; otherwise both listed names map to Content and any other name to
    /// None.
    /// </summary>
    public override ElementFlags __n97198a6b218792c4cc6bddab(string name)
    {
        var flags = base.__n97198a6b218792c4cc6bddab(name);
        if (flags != ElementFlags.None)
        {
            return flags;
        }
        if (name == StringTable.adwg(1990484879) || name == StringTable.adwg(1990484894))
        {
            flags = ElementFlags.Content;
        }
        return flags;
    }
    public override void __nb9b449f3254bc431ac4e9941(ElementWriter writer)
    {
        try
        {
            // An early false return still passes through finally, which clears algk and closes the
            // element on the writer.
            if (!writer.__n44b977c5a62e178b77d1971d(this))
            {
                return;
            }
            base.__nb9b449f3254bc431ac4e9941(writer);
            this.algk(writer);
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484879));
            {
                var childBlock = this.vhh();
                // A missing child block is reported with __n939bf9a9f8b22deef6899a7c; a present
                // one whose algn() is null first makes the algj() parent, if any, run
                // __ne3881a5bc3975940b2d1c5f9, and is then written with WriteTo.
                if (childBlock == null)
                {
                    writer.__n939bf9a9f8b22deef6899a7c();
                }
                if (childBlock != null)
                {
                    WebAlvetor.IG.Elements.Element owner;
                    owner = childBlock.algn();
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
                    childBlock.WriteTo(writer);
                }
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484894));
            {
                var inner = this.vhj();
                if (inner != null && inner.algo() is TextAtom)
                {
                    _ = ((TextAtom)inner.algo()).amxf;
                }
                if (inner != null && inner != null)
                {
                    // The inner element is written through its virtual
                    // __nb9b449f3254bc431ac4e9941, so its own class's override runs; a null inner
                    // writes nothing after its name.
                    inner.__nb9b449f3254bc431ac4e9941(writer);
                }
            }
            return;
        }
        catch (System.Exception exception)
        {
            // Exceptions go to the writer with this element instead of propagating.
            writer.__n5af374e949600c2c55db5594(this, exception);
            return;
        }
        finally
        {
            this.algk(null);
            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }
    public override void __n9ef522829c44334a86576c8e()
    {
        // Both cached children are cleared after the base reset.
        base.__n9ef522829c44334a86576c8e();
        this.ChildBlockValue = null;
        this.InnerElement = null;
    }
    private static class DescriptorCache
    {
        public static WebAlvetor.IG.Elements.Element.ElementDefault DefaultDescriptor;
    }
}
