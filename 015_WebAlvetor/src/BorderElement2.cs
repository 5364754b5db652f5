internal partial class BorderElement2:
  WebAlvetor.IG.Elements.Element
  {
  /// <summary>
  /// Cleared to null by ReleaseChildren, after the base release has run.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected WebAlvetor.IG.Elements.Element innerElement;
  public BorderElement2()
    {
    }
  /// <summary>
  /// The virtual validation call dispatches to the override below, so the atom must pass the base
  /// check and also leave algo() as an AtomDictionary; otherwise construction fails with
  /// ArgumentException.
  /// </summary>
  public BorderElement2(WebAlvetor.IG.Atoms.Atom a0, ParseContext a1):
    this()
    {
    if(!this.__nd9102399f31803ef01d79549(a0,a1))
      {
      throw new System.ArgumentException(StringTable.adwg(1990498551));
      }
    }
  /// <summary>
  /// The single-argument validation overload is not overridden in this class, so no AtomDictionary
  /// check is applied on this path.
  /// </summary>
  public BorderElement2(ParseContext a0):
    this()
    {
    if(!this.__nd9102399f31803ef01d79549(a0))
      {
      throw new System.ArgumentException(StringTable.adwg(1990500139));
      }
    }
  public BorderElement2(
    WebAlvetor.IG.Elements.Element a0,
    InitMode a1=InitMode.Default):
    this()
    {
    // This class's parameterless constructor never calls algc, so with InitMode.Default the flag
    // keeps whatever value the base gives it.
    switch(a1)
      {
      case InitMode.Enabled:
        this.algc(true);
        break;
      case InitMode.Disabled:
        this.algc(false);
        break;
      } 
    // Takes a0.algm() and hands it to __ne206b58d82add01ce440cdd3; a null a0 throws
    // NullReferenceException here.
    this.__ne206b58d82add01ce440cdd3(a0.algm());
    }
  public override System.Boolean __nd9102399f31803ef01d79549(
    WebAlvetor.IG.Atoms.Atom a0,
    ParseContext a1)
    {
    // The && short-circuits: algo() is only tested after the base accepts the atom, and both
    // conditions must hold.
    return(base.__nd9102399f31803ef01d79549(a0,a1) &&
      this.algo() is AtomDictionary);
    }
  internal override void AppendAttributeNames(
    System.Collections.Generic.List<System.String> a0)
    {
    // Base names go into the list first; this class then appends two keys: the one Name() reads
    // and the one Level() reads.
    base.__ndc62295d014af4af8e78db15(a0);
    a0.AddRange(new System.String[]
      {
      StringTable.adwg(1990503502),
      StringTable.adwg(1990497220)
      });
    }
  /// <summary>
  /// A nonzero base result always wins. Otherwise the key is bucketed by length and pre-checked on
  /// one character before the full string comparison. An unmatched or null key returns
  /// default(ElementFlags).
  /// </summary>
  public override ElementFlags GetKeyKind(
    System.String a0)
    {
    ElementFlags ret=base.__n97198a6b218792c4cc6bddab(a0);
    if(ret!=default(ElementFlags))
      {
      return ret;
      }
    if(a0!=null)
      {
      switch(a0.Length)
        {
        case 6:
          // Among the six-character keys, the one Name() uses maps to Bit0 and the one Weight()
          // uses maps to Bit13|Bit4.
          if(a0[0]=='F'&&a0==StringTable.adwg(1990503502))
            {
            ret=ElementFlags.Bit0;
            }
          else if(a0[0]=='L'&&a0==StringTable.adwg(1990487614))
            {
            ret=ElementFlags.Bit13|ElementFlags.Bit4;
            }
          break;
        case 4:
          // Index 2 separates the Tone() key from the Variant() key; both give Bit5.
          if(a0[2]=='m'&&a0==StringTable.adwg(1990480702))
            {
            ret=ElementFlags.Bit5;
            }
          else if(a0[2]=='r'&&a0==StringTable.adwg(1990480705))
            {
            ret=ElementFlags.Bit5;
            }
          break;
        case 9:
          if(a0==StringTable.adwg(1990480677))
            {
            ret=ElementFlags.Bit3;
            }
          break;
        case 1:
          if(a0==StringTable.adwg(1990497220)) 
            {
            // The only case whose flags depend on state: they come from the current Level()
            // through LevelFlags. For example, Level 3 gives Bit13|Bit8|Bit4.
            ret=LevelFlags(this.Level());
            }
          break;
        case 2:
          if(a0==StringTable.adwg(1990480693))
            {
            ret=ElementFlags.Bit5;
            }
          break;
        case 3:
          if(a0==StringTable.adwg(1990480724))
            {
            ret=ElementFlags.Bit6;
            }
          break;
        default: break;
        }
      }
    return ret;
    }
  public override void Write(
    ElementWriter a0)
    {
    // A return inside the try still runs the finally block, so algk is reset and
    // __nc727bfa483894b81e42e2a03 is called on every path, including when the writer declines this
    // element.
    try
      {
      if(!a0.__n44b977c5a62e178b77d1971d(this)) 
        {
        return;
        }base.__nb9b449f3254bc431ac4e9941(a0);
      // The base part is written before algk(a0) is set. After that, each key is announced to the
      // writer in a fixed order, with its value emitted only under the conditions below.
      this.algk(a0);a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990503502));
      if(this.Name()==null)
        {
        // A null Name() makes the writer's __n939bf9a9f8b22deef6899a7c call stand in for a value.
        a0.__n939bf9a9f8b22deef6899a7c();
        }a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990480677));
      System.String valuenonprim16=this.Kind();
      // Kind is written only when it is non-null and differs from all three strings listed.
      if(!(valuenonprim16==StringTable.adwg(1990480734))&&
      !(valuenonprim16==StringTable.adwg(1990480746))&&
      !(valuenonprim16==StringTable.adwg(1990480774))&&valuenonprim16!=null)
        {
        a0.__nb37deacc37298ade0c624e89(valuenonprim16.ToString());
        }a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990497220));
      System.Nullable<System.Int32> valueprim15=this.Level();
      // Comparisons with a null Nullable<int> are false, so a null Level is never written. Only
      // levels outside 0..5 are emitted: a Level of 7 writes "7", while a Level of 3 writes
      // nothing.
      if(valueprim15<0||valueprim15>5)
        {
        a0.__nb37deacc37298ade0c624e89(valueprim15.ToString());
        }a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990487614));
      this.Weight();
      a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990480693));
      WebAlvetor.IG.Elements.Element value16=this.hxm();
      if(value16!=null)
        {
        // The element from hxm() writes itself through the same writer, between the keys that
        // surround it.
        value16.__nb9b449f3254bc431ac4e9941(a0);
        }a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990480702));
      this.Tone();
      a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990480705));
      this.Variant();
      a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990480724));
      this.Role();
      }
    catch(System.Exception ex)
      {
      // Exceptions are reported to the writer together with this element and are not rethrown.
      a0.__n5af374e949600c2c55db5594(this,ex);
      }
    finally
      {
      this.algk(null);a0.__nc727bfa483894b81e42e2a03(this);
      }
    }
  /// <summary>
  /// A null level counts as 0, which gives Bit13|Bit8|Bit0. Level 5 gives Bit12|Bit10, and any
  /// value outside 0..5 gives no flags.
  /// </summary>
  private static ElementFlags LevelFlags(
    System.Nullable<System.Int32> value)
    {
    switch(value??0)
      {
      case 0:
        return(ElementFlags.Bit13|ElementFlags.Bit8|ElementFlags.Bit0);
      case 1:
        return(ElementFlags.Bit13|ElementFlags.Bit0);
      case 2:
        return(ElementFlags.Bit13|ElementFlags.Bit4);
      case 3:
        return(ElementFlags.Bit13|ElementFlags.Bit8|ElementFlags.Bit4);
      case 4:
        return(ElementFlags.Bit13|ElementFlags.Bit5);
      case 5:
        return(ElementFlags.Bit12|ElementFlags.Bit10);
      default:
        return(default(ElementFlags));
      }
    }
  public System.String Name()
    {
    // Each accessor pair stores under the same string-table key that GetKeyKind and Write use.
    // String values go through alhb/alhc and nullable ints through alhd/alhe.
    return(this.alhb(StringTable.adwg(1990503502)));
    }
  public void SetName(
    System.String value)
    {
    this.alhc(StringTable.adwg(1990503502),value);
    }
  public System.String Kind()
    {
    return(this.alhb(StringTable.adwg(1990480677)));
    }
  public void SetKind(
    System.String value)
    {
    this.alhc(StringTable.adwg(1990480677),value);
    }
  public System.Nullable<System.Int32> Level()
    {
    return(this.alhd(StringTable.adwg(1990497220)));
    }
  public void SetLevel(
    System.Nullable<System.Int32> value)
    {
    this.alhe(StringTable.adwg(1990497220),value);
    }
  public System.Nullable<System.Int32> Weight()
    {
    return(this.alhd(StringTable.adwg(1990487614)));
    }
  public void SetWeight(
    System.Nullable<System.Int32> value)
    {
    this.alhe(StringTable.adwg(1990487614),value);
    }
  public System.String Tone()
    {
    return(this.alhb(StringTable.adwg(1990480702)));
    }
  public void SetTone(
    System.String value)
    {
    this.alhc(StringTable.adwg(1990480702),value);
    }
  public System.String Variant()
    {
    return(this.alhb(StringTable.adwg(1990480705)));
    }
  public void SetVariant(
    System.String value)
    {
    this.alhc(StringTable.adwg(1990480705),value);
    }
  public System.String Role()
    {
    return(this.alhb(StringTable.adwg(1990480724)));
    }
  public void SetRole(
    System.String value)
    {
    this.alhc(StringTable.adwg(1990480724),value);
    }
  public override void ReleaseChildren()
    {
    // The base release runs first, then innerElement is dropped.
    base.__n9ef522829c44334a86576c8e();
    this.innerElement=null;
    }
  }
