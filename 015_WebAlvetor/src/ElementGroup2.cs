internal sealed partial class ElementGroup2 : Annotation
{
    /// <summary>
    /// Cached child elements; Reset sets all six to null after the base reset.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected RangeCheckElement Summary;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected FormField Notes;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected LayoutElement Body;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected CompositeElement3 Footer;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected ArrayBase Reference;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    protected TextRunStyle Extras;
    /// <summary>
    /// Every other constructor chains here first, so algc(true) runs on each construction path.
    /// </summary>
    public ElementGroup2()
    {
        this.algc(true);
    }
    /// <summary>
    /// This and the context-only constructor below run the parameterless setup, then
    /// __nd9102399f31803ef01d79549; a false result throws ArgumentException.
    /// </summary>
    public ElementGroup2(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
    : this()
    {
        if (!this.__nd9102399f31803ef01d79549(atom, context))
        {
            throw new System.ArgumentException(StringTable.adwg(1990498551));
        }
    }
    public ElementGroup2(ParseContext context)
    : this()
    {
        if (!this.__nd9102399f31803ef01d79549(context))
        {
            throw new System.ArgumentException(StringTable.adwg(1990500139));
        }
    }
    /// <summary>
    /// Enable repeats algc(true), Disable replaces the constructor's true with false, and Default
    /// or any other value keeps it; afterwards source.algm() is passed to
    /// __ne206b58d82add01ce440cdd3.
    /// </summary>
    public ElementGroup2(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default)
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
    internal override void CollectPropertyNames(System.Collections.Generic.List<string> names)
    {
        base.CollectPropertyNames(names);
        // Appends three table names after the base names; GetPropertyCode recognises the same
        // three, two as Simple and one as Content.
        names.AddRange(new string[]{StringTable.adwg(1990499613), StringTable.adwg(1990485719), StringTable.adwg(1990469822)});
    }
    /// <summary>
    /// Lookup order matters: a non-None base code wins, then the notes element's code, and only
    /// then this class's own name table; an unmatched name returns None.
    /// </summary>
    public override ElementFlags GetPropertyCode(string name)
    {
        var flags = base.GetPropertyCode(name);
        if (flags != ElementFlags.None)
        {
            return flags;
        }
        var notesElement = this.GetNotesElement();
        if (notesElement != null)
        {
            flags = notesElement.__n97198a6b218792c4cc6bddab(name);
            if (flags != ElementFlags.None)
            {
                return flags;
            }
        }
        // Names are compared with string ==, so matching is exact and case-sensitive: "a" falls
        // through to None.
        if (name == "A")
        {
            flags = ElementFlags.Array;
        }
        else if (name == "H")
        {
            flags = ElementFlags.Simple;
        }
        else if (name == StringTable.adwg(1990474174))
        {
            flags = ElementFlags.Simple;
        }
        else if (name == StringTable.adwg(1990496384))
        {
            flags = ElementFlags.Indirect;
        }
        else if (name == StringTable.adwg(1990497665))
        {
            flags = ElementFlags.Indirect;
        }
        else if (name == StringTable.adwg(1990499613))
        {
            flags = ElementFlags.Simple;
        }
        else if (name == StringTable.adwg(1990485719))
        {
            flags = ElementFlags.Simple;
        }
        else if (name == StringTable.adwg(1990469822))
        {
            flags = ElementFlags.Content;
        }
        return flags;
    }
    public override void Serialize(ElementWriter writer)
    {
        try
        {
            // A false answer stops writing here, but the finally block still runs, so algk(null)
            // and the closing writer call happen on every path, including after an exception.
            if (!writer.__n44b977c5a62e178b77d1971d(this))
            {
                return;
            }
            base.Serialize(writer);
            this.algk(writer);
            ArrayBase reference;
            // The notes element, when present, is written before any named property; the reference
            // variable is reused later for vgd().
            reference = this.GetNotesElement();
            if (reference != null)
            {
                reference.__nb9b449f3254bc431ac4e9941(writer);
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
            {
                // A null kind calls __n939bf9a9f8b22deef6899a7c, and a value equal to the table
                // string is skipped, so only other non-null values reach
                // __nb37deacc37298ade0c624e89.
                var kind = this.GetKind();
                if (kind == null)
                {
                    writer.__n939bf9a9f8b22deef6899a7c();
                }
                if (kind != StringTable.adwg(1990483908) && kind != null)
                {
                    writer.__nb37deacc37298ade0c624e89(kind);
                }
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497407));
            {
                // Kind3 is written only when non-null and different from all five table strings;
                // unlike kind, a null gets no separate writer call.
                var kind3 = this.GetKind3();
                if (kind3 != StringTable.adwg(1990503333)
                             && kind3 != StringTable.adwg(1990499439)
                             && kind3 != StringTable.adwg(1990499519)
                             && kind3 != StringTable.adwg(1990499619)
                             && kind3 != StringTable.adwg(1990515627)
                             && kind3 != null)
                {
                    writer.__nb37deacc37298ade0c624e89(kind3);
                }
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990474174));
            {
                var summary = this.vfv();
                if (summary != null)
                {
                    summary.__nb9b449f3254bc431ac4e9941(writer);
                }
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990494997));
            {
                var formField = this.vfx();
                if (formField != null)
                {
                    formField.Write(writer);
                }
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496384));
            {
                var body = this.vfz();
                if (body != null)
                {
                    body.WriteTo(writer);
                }
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497665));
            {
                var footer = this.vgb();
                if (footer != null)
                {
                    footer.__nb9b449f3254bc431ac4e9941(writer);
                }
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990485719));
            // When the reference child's algn() is null and this element's algj() is not, that
            // parent's __ne3881a5bc3975940b2d1c5f9 runs before the child is written.
            reference = this.vgd();
            if (reference != null)
            {
                WebAlvetor.IG.Elements.Element owner;
                owner = reference.algn();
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
                reference.__nb9b449f3254bc431ac4e9941(writer);
            }
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990469822));
            {
                var extras = this.vgf();
                if (extras != null)
                {
                    TextRunStyle style;
                    style = extras;
                    style.__nb9b449f3254bc431ac4e9941(writer);
                }
            }
            return;
        }
        catch (System.Exception exception)
        {
            // Exceptions go to the writer together with this element instead of propagating to the
            // caller.
            writer.__n5af374e949600c2c55db5594(this, exception);
            return;
        }
        finally
        {
            this.algk(null);
            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }
    public ArrayBase GetNotesElement()
    {
        return this.alhu();
    }
    /// <summary>
    /// Kind3 is read and stored through alhb and alhc under the same table key that Serialize
    /// writes before its value.
    /// </summary>
    public string GetKind3()
    {
        return this.alhb(StringTable.adwg(1990497407));
    }
    public void SetKind3(string value)
    {
        this.alhc(StringTable.adwg(1990497407), value);
    }
    public override void Reset()
    {
        base.Reset();
        this.Summary = null;
        this.Notes = null;
        this.Body = null;
        this.Footer = null;
        this.Reference = null;
        this.Extras = null;
    }
    private static class DescriptorHolder
    {
        public static WebAlvetor.IG.Elements.Element.ElementDefault FirstDescriptor;
        public static WebAlvetor.IG.Elements.Element.ElementDefault SecondDescriptor;
    }
}
