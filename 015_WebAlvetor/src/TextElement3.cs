/// <summary>
/// Element accepted only over a TextAtom; its text is read and written through the amxf field of
/// algv().
/// </summary>
internal sealed class TextElement3 : ContentElement7
{
    /// <summary>
    /// No algc call here, so algc runs only when the source constructor is given Enable or Disable.
    /// </summary>
    public TextElement3()
    {
    }
    public TextElement3(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
    : this()
    {
        if (!this.Validate(atom, context))
        {
            throw new System.ArgumentException(StringTable.adwg(1990498551));
        }
    }
    public TextElement3(ParseContext context)
    : this()
    {
        if (!this.__nd9102399f31803ef01d79549(context))
        {
            throw new System.ArgumentException(StringTable.adwg(1990500139));
        }
    }
    public TextElement3(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Default)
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
    /// Source-based construction arrives here and validates against a new TextAtom with the given
    /// context.
    /// </summary>
    protected override void __ne206b58d82add01ce440cdd3(ParseContext context)
    {
        this.Validate(new TextAtom(), context);
    }
    /// <summary>
    /// Base validation must pass before algo() is tested, and algo() must then be a TextAtom.
    /// </summary>
    public override bool Validate(WebAlvetor.IG.Atoms.Atom atom, ParseContext context)
    {
        return base.Validate(atom, context) && this.algo() is TextAtom;
    }
    public string GetText()
    {
        return this.algv().amxf;
    }
    public void SetText(string value)
    {
        this.algv().amxf = value;
    }
}
