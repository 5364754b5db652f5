internal sealed partial class TableElement:
  WebAlvetor.IG.Elements.Element
  {
  /// <summary>
  /// For labels, counts, items and indices, algk is set to this.algj() only while their loop in the
  /// write method runs, and reset to null in a finally block.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected WebAlvetor.IG.Elements.AtomicArrayElement<System.String> labels;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected WebAlvetor.IG.Elements.AtomicArrayElement<System.Int32> counts;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected WebAlvetor.IG.Elements.ArrayElement<ColorSpaceElement2> items;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected WebAlvetor.IG.Elements.AtomicArrayElement<System.Int32> indices;
  /// <summary>
  /// Only the release override touches contentElement, clearing it to null.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]protected WebAlvetor.IG.Elements.Element contentElement;
  public TableElement()
    {
    // Every other constructor chains here, so algc starts true and only InitMode.Disabled turns it
    // off.
    this.algc(true);
    }
  public TableElement(WebAlvetor.IG.Atoms.Atom a0, ParseContext a1):
    this()
    {
    // Dispatches to the override below, which adds the AtomDictionary requirement; failure throws
    // ArgumentException.
    if(!this.__nd9102399f31803ef01d79549(a0,a1))
      {
      throw new System.ArgumentException(StringTable.adwg(1990498551));
      }
    }
  public TableElement(ParseContext a0):
    this()
    {
    if(!this.__nd9102399f31803ef01d79549(a0))
      {
      throw new System.ArgumentException(StringTable.adwg(1990500139));
      }
    }
  public TableElement(
    WebAlvetor.IG.Elements.Element a0,
    InitMode a1=InitMode.Default):
    this()
    {
    switch(a1)
      {
      case InitMode.Enabled:
        this.algc(true);
        break;
      case InitMode.Disabled:
        this.algc(false);
        break;
      } 
    // Takes a0.algm(); a null a0 throws NullReferenceException.
    this.__ne206b58d82add01ce440cdd3(a0.algm());
    }
  public override System.Boolean __nd9102399f31803ef01d79549(
    WebAlvetor.IG.Atoms.Atom a0,
    ParseContext a1)
    {
    // The base check must pass before algo() is tested, and both must succeed.
    return(base.__nd9102399f31803ef01d79549(a0,a1) &&
      this.algo() is AtomDictionary);
    }
  internal override void __ndc62295d014af4af8e78db15(
    System.Collections.Generic.List<System.String> a0)
    {
    // Base names come first. Four keys follow, including the ones Header() and Summary() use and
    // the keys announced before the labels and counts arrays.
    base.__ndc62295d014af4af8e78db15(a0);
    a0.AddRange(new System.String[]
      {
      StringTable.adwg(1990503502),
      StringTable.adwg(1990503908),
      StringTable.adwg(1990480541),
      StringTable.adwg(1990473729)
      });
    }
  public override ElementFlags __n97198a6b218792c4cc6bddab(
    System.String a0)
    {
    // A nonzero base result is returned unchanged. Otherwise the key is bucketed by length and
    // pre-filtered on one character before the full comparison, and anything unmatched, null
    // included, yields no flags.
    ElementFlags ret=base.__n97198a6b218792c4cc6bddab(a0);
    if(ret!=default(ElementFlags))
      {
      return ret;
      }
    if(a0!=null)
      {
      System.String s;
      switch(a0.Length)
        {
        case 4:
          if(a0[0]=='T'&&a0==StringTable.adwg(1990524616))
            {
            ret=ElementFlags.Bit0;
            }
          else if(a0[0]=='C'&&a0==StringTable.adwg(1990480541))
            {
            ret=ElementFlags.Bit0;
            }
          else if(a0[0]=='N'&&a0==StringTable.adwg(1990487697))
            {
            ret=ElementFlags.Bit0;
            }
          break;
        case 6:
          if(a0[0]=='F'&&a0==StringTable.adwg(1990503502))
            {
            ret=ElementFlags.Bit0;
            }
          else if(a0[0]=='R'&&a0==StringTable.adwg(1990473745))
            {
            ret=ElementFlags.Bit0;
            }
          break;
        case 9:
          if(a0[0]=='B'&&a0==StringTable.adwg(1990473729))
            {
            ret=ElementFlags.Bit0;
            }
          else if(a0[0]=='R'&&a0==StringTable.adwg(1990473766))
            {
            ret=ElementFlags.Bit5;
            }
          else if(a0[0]=='S'&&a0==StringTable.adwg(1990480677))
            {
            // The Status key is the only one here that depends on state. It always carries Bit3,
            // and Bit13 is added when the current Status() equals either of the two strings below;
            // any other status, including null, gives just Bit3.
            ret=ElementFlags.Bit3;
            s=this.Status();
            if(s!=null&&(s==StringTable.adwg(1990473925)||s==StringTable.adwg(1990473950)))
              {
              ret|=ElementFlags.Bit13;
              }
            }
          break;
        case 8:
          if(a0[0]=='C'&&a0==StringTable.adwg(1990503908))
            {
            ret=ElementFlags.Bit0;
            }
          else if(a0[0]=='L'&&a0==StringTable.adwg(1990473782))
            {
            ret=ElementFlags.Bit0;
            }
          break;
        case 1:
          // One-character keys are matched on that character alone, with no table comparison: M
          // gives Bit0, R gives Bit13|Bit0 and V gives Bit5.
          if(a0[0]=='M')
            {
            ret=ElementFlags.Bit0;
            }
          else if(a0[0]=='R')
            {
            ret=ElementFlags.Bit13|ElementFlags.Bit0;
            }
          else if(a0[0]=='V')
            {
            ret=ElementFlags.Bit5;
            }
          break;
        case 11:
          if(a0[0]=='C'&&a0==StringTable.adwg(1990473803))
            {
            ret=ElementFlags.Bit0;
            }
          else if(a0[0]=='D'&&a0==StringTable.adwg(1990473829))
            {
            // The key checked here carries Bit14 alongside Bit5, as does the fourteen-character
            // key below.
            ret=ElementFlags.Bit14|ElementFlags.Bit5;
            }
          break;
        case 13:
          // Index 10 distinguishes the Ordinal() key from the Category() key; both give Bit5.
          if(a0[10]=='i'&&a0==StringTable.adwg(1990473856))
            {
            ret=ElementFlags.Bit5;
            }
          else if(a0[10]=='y'&&a0==StringTable.adwg(1990473884))
            {
            ret=ElementFlags.Bit5;
            }
          break;
        case 7:
          if(a0==StringTable.adwg(1990473797))
            {
            ret=ElementFlags.Bit0;
            }
          break;
        case 10:
          if(a0==StringTable.adwg(1990473847))
            {
            ret=ElementFlags.Bit5;
            }
          break;
        case 14:
          if(a0==StringTable.adwg(1990473896))
            {
            ret=ElementFlags.Bit14|ElementFlags.Bit5;
            }
          break;
        default: break;
        }
      }
    return ret;
    }
  public override void __nb9b449f3254bc431ac4e9941(
    ElementWriter a0)
    {
    try
      {
      // The finally block runs even on this early return, so algk is reset and
      // __nc727bfa483894b81e42e2a03 is always called.
      if(!a0.__n44b977c5a62e178b77d1971d(this)) 
        {
        return;
        }base.__nb9b449f3254bc431ac4e9941(a0);
      this.algk(a0);a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990524616));
      System.String valuenonprim16=this.Caption();
      // Caption is written only when it is non-null and differs from the one listed string.
      if(!(valuenonprim16==StringTable.adwg(1990482215))&&valuenonprim16!=null)
        {
        a0.__nb37deacc37298ade0c624e89(valuenonprim16);
        }a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990503502));
      if(this.Header()==null)
        {
        // A null Header or Summary leads to the writer's __n939bf9a9f8b22deef6899a7c call in place
        // of a value.
        a0.__n939bf9a9f8b22deef6899a7c();
        }a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990480677));
      this.Status();
      a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990503908));
      if(this.Summary()==null)
        {
        a0.__n939bf9a9f8b22deef6899a7c();
        }a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990480541));
      System.Collections.Generic.IList<System.String> value17=this.hys();
      if(value17!=null)
        {
        int count17=value17.Count;
        try
          {
          // algk on the labels array is set only for the loop; the finally block clears it even if
          // reading an entry throws.
          this.labels.algk(this.algj());
          for(var x17=0;x17<count17;x17++)
            {
            _=value17[x17];
            }}
        finally
          {
          this.labels.algk(null);
          }
        }a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990473729));
      System.Collections.Generic.IList<System.Int32> value18=this.hyu();
      if(value18!=null)
        {
        int count18=value18.Count;
        try
          {
          // Same pattern as labels: counts gets algk(this.algj()) for the loop and null
          // afterwards.
          this.counts.algk(this.algj());
          for(var x18=0;x18<count18;x18++)
            {
            _=value18[x18];
            }}
        finally
          {
          this.counts.algk(null);
          }
        }a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990473766));
      WebAlvetor.IG.Elements.ArrayElement<ColorSpaceElement2> value19=this.hyw();
      if(value19!=null)
        {
        int count56=value19.Count;
        ColorSpaceElement2 value;
        try
          {
          this.items.algk(this.algj());
          for(var x59=0;x59<count56;x59++)
            {
            value=value19[x59];
            // Null entries in the items array are skipped; every other entry writes itself through
            // WriteTo with the same writer.
            if(value!=null)
              {
              value.WriteTo(a0);
              }}}
        finally
          {
          this.items.algk(null);
          }
        }a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990473797));
      var value60=this.hyy();
      if(value60!=null)
        {
        var count61=value60.Count;
        // A count other than three is reported to the writer with the expected 3 and the actual
        // count. This method does not stop there, and the loop still covers all count61 entries
        // unless that call throws.
        if(count61!=3) 
          {
          a0.__n5db584360d07c81a5d3b3759(3,count61);
          }try
          {
          this.indices.algk(this.algj());
          for(var x62=0;x62<count61;x62++)
            {
            _=value60[x62];
            }}
        finally
          {
          this.indices.algk(null);
          }
        }WebAlvetor.IG.Elements.Element valueprim0;
      a0.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487697));
      this.Notes();
      a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990524359));
      this.Remarks();
      a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990473782));
      this.Owner();
      a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990473745));
      this.Source();
      a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990473803));
      this.Reference();
      a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990515619));
      this.Priority();
      a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990497220));
      this.Rank();
      a0.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473847));
      valueprim0=this.hzo();
      // The element from hzo() is not written through a0. Its algn() value is passed to algj()'s
      // __nf263c38df661fc96378e06d6, and only when both are non-null.
      if(valueprim0!=null&&this.algj()!=null)
        {
        this.algj().__nf263c38df661fc96378e06d6(valueprim0.algn());
        }a0.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990473856));
      this.Ordinal();
      a0.__n44b977c5a62e178b77d1971d(
        StringTable.adwg(1990473884));
      System.String valuenonprim20=this.Category();
      // Category is emitted only when it is non-null and differs from all three strings listed.
      if(!(valuenonprim20==StringTable.adwg(1990473972))&&
      !(valuenonprim20==StringTable.adwg(1990473982))&&
      !(valuenonprim20==StringTable.adwg(1990475533))&&valuenonprim20!=null)
        {
        a0.__nb37deacc37298ade0c624e89(valuenonprim20);
        }}
    catch(System.Exception ex)
      {
      // Exceptions from any step are reported to the writer along with this element and are not
      // rethrown.
      a0.__n5af374e949600c2c55db5594(this,ex);
      }
    finally
      {
      this.algk(null);a0.__nc727bfa483894b81e42e2a03(this);
      }
    }
  public System.String Caption()
    {
    // Caption, Header, Status and Category go through alhb/alhc. Summary, Notes, Remarks, Owner,
    // Source and Reference use alhh/alhi. Priority, Rank and Ordinal are nullable ints via
    // alhd/alhe. All of them are keyed by the same string-table entries that the write method and
    // flag lookup use.
    return(this.alhb(StringTable.adwg(1990524616)));
    }
  public void SetCaption(
    System.String value)
    {
    this.alhc(StringTable.adwg(1990524616),value);
    }
  public System.String Header()
    {
    return(this.alhb(StringTable.adwg(1990503502)));
    }
  public void SetHeader(
    System.String value)
    {
    this.alhc(StringTable.adwg(1990503502),value);
    }
  public System.String Status()
    {
    return(this.alhb(StringTable.adwg(1990480677)));
    }
  public void SetStatus(
    System.String value)
    {
    this.alhc(StringTable.adwg(1990480677),value);
    }
  public System.String Summary()
    {
    return(this.alhh(StringTable.adwg(1990503908)));
    }
  public void SetSummary(
    System.String value)
    {
    this.alhi(StringTable.adwg(1990503908),value);
    }
  public System.String Notes()
    {
    return(this.alhh(StringTable.adwg(1990487697)));
    }
  public void SetNotes(
    System.String value)
    {
    this.alhi(StringTable.adwg(1990487697),value);
    }
  public System.String Remarks()
    {
    return(this.alhh(StringTable.adwg(1990524359)));
    }
  public void SetRemarks(
    System.String value)
    {
    this.alhi(StringTable.adwg(1990524359),value);
    }
  public System.String Owner()
    {
    return(this.alhh(StringTable.adwg(1990473782)));
    }
  public void SetOwner(
    System.String value)
    {
    this.alhi(StringTable.adwg(1990473782),value);
    }
  public System.String Source()
    {
    return(this.alhh(StringTable.adwg(1990473745)));
    }
  public void SetSource(
    System.String value)
    {
    this.alhi(StringTable.adwg(1990473745),value);
    }
  public System.String Reference()
    {
    return(this.alhh(StringTable.adwg(1990473803)));
    }
  public void SetReference(
    System.String value)
    {
    this.alhi(StringTable.adwg(1990473803),value);
    }
  public System.Nullable<System.Int32> Priority()
    {
    return(this.alhd(StringTable.adwg(1990515619)));
    }
  public void SetPriority(
    System.Nullable<System.Int32> value)
    {
    this.alhe(StringTable.adwg(1990515619),value);
    }
  public System.Nullable<System.Int32> Rank()
    {
    return(this.alhd(StringTable.adwg(1990497220)));
    }
  public void SetRank(
    System.Nullable<System.Int32> value)
    {
    this.alhe(StringTable.adwg(1990497220),value);
    }
  public System.Nullable<System.Int32> Ordinal()
    {
    return(this.alhd(StringTable.adwg(1990473856)));
    }
  public void SetOrdinal(
    System.Nullable<System.Int32> value)
    {
    this.alhe(StringTable.adwg(1990473856),value);
    }
  public System.String Category()
    {
    return(this.alhb(StringTable.adwg(1990473884)));
    }
  public void SetCategory(
    System.String value)
    {
    this.alhc(StringTable.adwg(1990473884),value);
    }
  public override void __n9ef522829c44334a86576c8e()
    {
    // The base release runs first, then all five child fields are cleared.
    base.__n9ef522829c44334a86576c8e();
    this.labels=
      null;this.counts=
      null;this.items=
      null;this.indices=
      null;this.contentElement=
      null;}
  }
