/// <summary>
/// Dictionary-backed element with one text property: it requires an AtomDictionary atom, lists and
/// classifies that property name, and writes it through ElementWriter in a try/catch/finally
/// sequence. GetText and SetText use alhb and alhc under the same table key the writer emits.
/// </summary>
internal sealed class ValueElement2 : WebAlvetor.IG.Elements.Element
{
    /// <summary>
    /// No algc call here, so only Enable or Disable in the source constructor set it.
    /// </summary>
    public ValueElement2()
    {
    }
    public ValueElement2(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
    : this()
    {
        // A failed check in this or the context-only constructor throws ArgumentException.
        if (!this.__nd9102399f31803ef01d79549(atom, context))
        {
            throw new System.ArgumentException(StringTable.adwg(1990498551));
        }
    }
    public ValueElement2(ParseContext context)
    : this()
    {
        if (!this.__nd9102399f31803ef01d79549(context))
        {
            throw new System.ArgumentException(StringTable.adwg(1990500139));
        }
    }
    public ValueElement2(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default)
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
        return base.__nd9102399f31803ef01d79549(atom, context) && this.algo() is AtomDictionary;
    }
    internal override void __ndc62295d014af4af8e78db15(System.Collections.Generic.List<string> names)
    {
        base.__ndc62295d014af4af8e78db15(names);
        names.AddRange(new string[]{StringTable.adwg(1990475781)});
    }
    /// <summary>
    /// A non-None base code wins; otherwise only the text property name maps to Simple.
    /// </summary>
    public override ElementFlags __n97198a6b218792c4cc6bddab(string name)
    {
        var flags = base.__n97198a6b218792c4cc6bddab(name);
        if (flags != ElementFlags.None)
        {
            return flags;
        }
        if (name == StringTable.adwg(1990475781))
        {
            flags = ElementFlags.Simple;
        }
        return flags;
    }
    public override void __nb9b449f3254bc431ac4e9941(ElementWriter writer)
    {
        try
        {
            // A false return ends early, but finally still clears algk and closes the element on
            // the writer.
            if (!writer.__n44b977c5a62e178b77d1971d(this))
            {
                return;
            }
            base.__nb9b449f3254bc431ac4e9941(writer);
            this.algk(writer);
            writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990475781));
            {
                var text = this.GetText();
                // Null text triggers __n939bf9a9f8b22deef6899a7c and is not written; non-null text
                // equal to either table string is also skipped.
                if (text == null)
                {
                    writer.__n939bf9a9f8b22deef6899a7c();
                }
                if (text != StringTable.adwg(1990481062)
                             && text != StringTable.adwg(1990481071)
                             && text != null)
                {
                    writer.__nb37deacc37298ade0c624e89(text);
                }
            }
            return;
        }
        catch (System.Exception exception)
        {
            // Exceptions are reported to the writer with this element, not rethrown.
            writer.__n5af374e949600c2c55db5594(this, exception);
            return;
        }
        finally
        {
            this.algk(null);
            writer.__nc727bfa483894b81e42e2a03(this);
        }
    }
    public string GetText()
    {
        return this.alhb(StringTable.adwg(1990475781));
    }
    public void SetText(string value)
    {
        this.alhc(StringTable.adwg(1990475781), value);
    }
    public override void __n9ef522829c44334a86576c8e()
    {
        base.__n9ef522829c44334a86576c8e();
    }
}
