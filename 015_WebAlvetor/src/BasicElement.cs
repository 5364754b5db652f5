/// <summary>
/// Builds an ArrayBase element that starts with algc(true). It is then set up in one of three ways:
/// validation from an atom and parse context, validation from a parse context alone, or copying
/// a0.algm() from another element. A failed validation throws ArgumentException, and the release
/// override only defers to the base.
/// </summary>
internal sealed class BasicElement:ArrayBase
  {
  public BasicElement()
    {
    this.algc(true);
    }
  public BasicElement(WebAlvetor.IG.Atoms.Atom a0, ParseContext a1):
    this()
    {
    if(!this.__nd9102399f31803ef01d79549(a0,a1))
      {
      throw new System.ArgumentException(StringTable.adwg(1990498551));
      }
    }
  public BasicElement(ParseContext a0):
    this()
    {
    if(!this.__nd9102399f31803ef01d79549(a0))
      {
      throw new System.ArgumentException(StringTable.adwg(1990500139));
      }
    }
  public BasicElement(
    WebAlvetor.IG.Elements.Element a0,
    InitMode a1=InitMode.Default):
    this()
    {
    // InitMode.Default, or any value not listed, keeps the algc(true) set by the parameterless
    // constructor.
    switch(a1)
      {
      case InitMode.Enabled:
        this.algc(true);
        break;
      case InitMode.Disabled:
        this.algc(false);
        break;
      } 
    this.__ne206b58d82add01ce440cdd3(a0.algm());
    }
  public override void __n9ef522829c44334a86576c8e()
    {
    base.__n9ef522829c44334a86576c8e();
    }
  }
