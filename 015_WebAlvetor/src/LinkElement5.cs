internal sealed partial class LinkElement5:
  WebAlvetor.IG.Elements.Element
  {
  /// <summary>
  /// The three child slots are cleared together by the release override at the end of the class.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected ChildElement2 primaryChild;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected ChildElement2 secondaryChild;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected ValueElement5 auxiliaryChild;
  public LinkElement5()
    {
    }
  public LinkElement5(WebAlvetor.IG.Atoms.Atom a0, ParseContext a1):
    this()
    {
    // Dispatches to the override below, so an atom that does not leave algo() as an AtomDictionary
    // makes construction throw ArgumentException.
    if(!this.__nd9102399f31803ef01d79549(a0,a1))
      {
      throw new System.ArgumentException(StringTable.adwg(1990498551));
      }
    }
  public LinkElement5(ParseContext a0):
    this()
    {
    if(!this.__nd9102399f31803ef01d79549(a0))
      {
      throw new System.ArgumentException(StringTable.adwg(1990500139));
      }
    }
  public LinkElement5(
    WebAlvetor.IG.Elements.Element a0,
    InitMode a1=InitMode.Default):
    this()
    {
    // Any InitMode other than Enabled or Disabled leaves algc as the base sets it, since this
    // class's parameterless constructor does not call it.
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
  public override System.Boolean __nd9102399f31803ef01d79549(
    WebAlvetor.IG.Atoms.Atom a0,
    ParseContext a1)
    {
    // Requires both the base check and an AtomDictionary from algo(); the latter is only examined
    // when the base succeeds.
    return(base.__nd9102399f31803ef01d79549(a0,a1) &&
      this.algo() is AtomDictionary);
    }
  public override ElementFlags __n97198a6b218792c4cc6bddab(
    System.String a0)
    {
    // The base result takes priority. Otherwise the Title() key and the three keys announced
    // before the child elements each map to Bit10, and any other key gets no flags.
    ElementFlags ret=base.__n97198a6b218792c4cc6bddab(a0);
    if(ret!=default(ElementFlags))
      {
      return ret;
      }
    if(a0==StringTable.adwg(1990524616)||
      a0==StringTable.adwg(1990504587)||
      a0==StringTable.adwg(1990504607)||
      a0==StringTable.adwg(1990495034))
      {
      ret=ElementFlags.Bit10;
      }
    return ret;
    }
  public override void __nb9b449f3254bc431ac4e9941(
    ElementWriter a0)
    {
    try
      {
      // An early return still runs the finally block, which resets algk and calls
      // __nc727bfa483894b81e42e2a03 on this element.
      if(!a0.__n44b977c5a62e178b77d1971d(this)) 
        {
        return;
        }base.__nb9b449f3254bc431ac4e9941(a0);
      this.algk(a0);a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990524616));
      System.String valuenonprim16=this.Title();
      // Title is written only when it is non-null and differs from the one listed string.
      if(!(valuenonprim16==StringTable.adwg(1990482296))&&valuenonprim16!=null)
        {
        a0.__nb37deacc37298ade0c624e89(valuenonprim16);
        }a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990504587));
      // The two children from hxz() and hyb() reuse one variable and are written in that order
      // through the same writer, each only when non-null.
      ChildElement2 valueprim15=this.hxz();
      if(valueprim15!=null)
        {
        valueprim15.__nb9b449f3254bc431ac4e9941(a0);
        }a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990504607));
      valueprim15=this.hyb();
      if(valueprim15!=null)
        {
        valueprim15.__nb9b449f3254bc431ac4e9941(a0);
        }a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990495034));
      ValueElement5 valueprim17=this.hyd();if(valueprim17!=null)
        {
        // The hyd() value is written through its own WriteTo rather than
        // __nb9b449f3254bc431ac4e9941.
        valueprim17.WriteTo(a0);
        }}
    catch(System.Exception ex)
      {
      // Any failure during writing is handed to the writer along with this element instead of
      // propagating.
      a0.__n5af374e949600c2c55db5594(this,ex);
      }
    finally
      {
      this.algk(null);a0.__nc727bfa483894b81e42e2a03(this);
      }
    }
  public System.String Title()
    {
    return(this.alhb(StringTable.adwg(1990524616)));
    }
  public void SetTitle(
    System.String value)
    {
    this.alhc(StringTable.adwg(1990524616),value);
    }
  public override void __n9ef522829c44334a86576c8e()
    {
    // The base release runs before the three child fields are set to null.
    base.__n9ef522829c44334a86576c8e();
    this.primaryChild=
      null;this.secondaryChild=
      null;this.auxiliaryChild=
      null;}
  }
