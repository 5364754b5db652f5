internal partial class PageElement2 : ChoiceFieldBase {
  /// <summary>
  /// Each field caches one child section and is hidden from the debugger; ResetState sets all
  /// eleven back to null. Samples is the only field WriteElement uses directly: it calls
  /// algk(algj()) before the samples loop and algk(null) in a finally block. The other sections are
  /// read through their getters.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected RectangleElement Title;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected WebAlvetor.IG.Elements.AtomicArrayElement<double> Samples;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected BorderElement Border;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected StyleElement Color;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected PairElement Font;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected WebAlvetor.IG.Elements.DictElement<ElementWrapper3> Options;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected MetadataElement Style;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected WebAlvetor.IG.Elements.Element Content;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected TextElement5 Shape;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected GroupElement2 Image;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected WebAlvetor.IG.Elements.DictElement<ColorSpaceElement> Events;
  /// <summary>Default constructor.</summary>
  public PageElement2() {
    // Every other constructor chains here, so algc(true) runs first for each instance. The element
    // constructor's Clone mode then calls algc(false) after it, and Deep mode calls algc(true) a
    // second time.
    algc(true);
  }
  /// <summary>Atom constructor.</summary>
  public PageElement2(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this() {
    // A failed check on the atom, or on the context in the next constructor, throws
    // ArgumentException with its own table message.
    if (!__nd9102399f31803ef01d79549(atom, context)) {
      throw new System.ArgumentException(StringTable.adwg(1990498551));
    }
  }
  /// <summary>Context constructor.</summary>
  public PageElement2(ParseContext context) : this() {
    if (!__nd9102399f31803ef01d79549(context)) {
      throw new System.ArgumentException(StringTable.adwg(1990500139));
    }
  }
  /// <summary>Element constructor.</summary>
  public PageElement2(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Shallow) : this() {
    if (mode == InitMode.Deep) {
      algc(true);
    }
    if (mode == InitMode.Clone) {
      algc(false);
    }
    // Values are copied from source.algm(), so a null source throws NullReferenceException before
    // anything is copied.
    __ne206b58d82add01ce440cdd3(source.algm());
  }
  internal override void AddAttributeNames(System.Collections.Generic.List<string> names) {
    // Seven keys are appended after the base names; the last is the same key that GetHint and
    // SetHint use.
    base.AddAttributeNames(names);
    names.AddRange(new string[] {
                  StringTable.adwg(1990499613), 
                  StringTable.adwg(1990524546), 
                  StringTable.adwg(1990524530), 
                  StringTable.adwg(1990481799), 
                  StringTable.adwg(1990499644), 
                  StringTable.adwg(1990481810), 
                  StringTable.adwg(1990487697)});
  }
  public override ElementFlags ResolveFlags(string name) {
    // A non-None base result wins. The remaining keys map to the sections WriteElement announces:
    // label, rank, title and samples are Standard; border is Extended; color, font, the list item,
    // tooltip and events are Legacy; options, caption and both widths are Optional; style is
    // Deprecated with Extended; content is Required; hint is Deprecated, Indirect and Standard
    // together; shape and image are Restricted.
    ElementFlags flags = base.ResolveFlags(name);
    if (flags != ElementFlags.None) {
      return flags;
    }
    if (name == StringTable.adwg(1990499613) || name == StringTable.adwg(1990481852) || name == StringTable.adwg(1990524546) || name == StringTable.adwg(1990517117)) {
      flags = ElementFlags.Standard;
    }
    else if (name == StringTable.adwg(1990524530)) {
      flags = ElementFlags.Extended;
    }
    else if (name == StringTable.adwg(1990524500) || name == StringTable.adwg(1990481875) || name == StringTable.adwg(1990496354)
        || name == StringTable.adwg(1990481859) || name == StringTable.adwg(1990484428)) {
      flags = ElementFlags.Legacy;
    }
    else if (name == StringTable.adwg(1990496475) || name == StringTable.adwg(1990481799) || name == StringTable.adwg(1990499644) || name == StringTable.adwg(1990481810)) {
      flags = ElementFlags.Optional;
    }
    else if (name == StringTable.adwg(1990481893)) {
      flags = ElementFlags.Deprecated|ElementFlags.Extended;
    }
    else if (name == StringTable.adwg(1990500047)) {
      flags = ElementFlags.Required;
    }
    else if (name == StringTable.adwg(1990487697)) {
      flags = ElementFlags.Deprecated|ElementFlags.Indirect|ElementFlags.Standard;
    }
    else if (name == StringTable.adwg(1990481838) || name == StringTable.adwg(1990482736)) {
      flags = ElementFlags.Restricted;
    }
    return flags;
  }
  public override void WriteElement(ElementWriter writer) {
    // A false result from writer.__n44b977c5a62e178b77d1971d(this) returns early. Any exception is
    // handed to writer.__n5af374e949600c2c55db5594. The finally block runs algk(null) and
    // writer.__nc727bfa483894b81e42e2a03(this) on every path, including the early return.
    try {
      if (!writer.__n44b977c5a62e178b77d1971d(this)) {
        return;
      }
      // Base content is written before algk(writer) is set; each section below is introduced by
      // announcing its key, in a fixed order.
      base.WriteElement(writer);
      algk(writer);
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
      string label = GetLabel();
      // A null label is reported through writer.__n939bf9a9f8b22deef6899a7c. A non-null label is
      // written unless it equals the one table string it is compared with.
      if (label == null) {
        writer.__n939bf9a9f8b22deef6899a7c();
      }
      if (!(label == StringTable.adwg(1990482136)) && (label != null)) {
        writer.__nb37deacc37298ade0c624e89(label);
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990481852));
      {
        System.Nullable<int> rank = GetRank();
        // Rank is written only when it is present and not 1. A rank of 3 is written as "3", while
        // 1 and an absent rank produce nothing, not even an absence report.
        if (rank.HasValue && rank.GetValueOrDefault() != 1) {
          writer.__nb37deacc37298ade0c624e89(rank.ToString());
        }
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524546));
      {
        RectangleElement title = GetTitle();
        // The title is the only object section that reports its absence; each object section below
        // is skipped when its getter returns null.
        if (title == null) {
          writer.__n939bf9a9f8b22deef6899a7c();
        }
        if (title != null) {
          title.WriteTo(writer);
        }
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990517117));
      {
        System.Collections.Generic.IList<double> samples = GetSamples();
        if (samples != null) {
          int count = samples.Count;
          // The sample list is expected to hold six values. Any other count, such as four, is
          // reported as writer.__n5db584360d07c81a5d3b3759(6, 4), and the method carries on.
          if (count != 6) {
            writer.__n5db584360d07c81a5d3b3759(6,count);
          }
          try {
            Samples.algk(algj());
            for (int index=0; index<count; index++) {
              _ = samples[index];
            }
          }
          finally {
            Samples.algk(null);
          }
        }
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524530));
      {
        BorderElement border = GetBorder();
        if (border != null) {
          // Border, font, style and content, and each value in events, are written through
          // __nb9b449f3254bc431ac4e9941. Color is written through Write, and shape and image
          // through WriteTo.
          border.__nb9b449f3254bc431ac4e9941(writer);
        }
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524500));
      {
        StyleElement color = GetColor();
        if (color != null) {
          color.Write(writer);
        }
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990481875));
      {
        PairElement font = GetFont();
        if (font != null) {
          font.__nb9b449f3254bc431ac4e9941(writer);
        }
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496354));
      {
        ListItemElement item = alhz();
        if (item != null) {
          // The item comes from alhz(). When its algn() is null and algj() is non-null,
          // algj().__ne3881a5bc3975940b2d1c5f9() is called before the item is written.
          if (item.algn() == null && algj() != null) {
            algj().__ne3881a5bc3975940b2d1c5f9();
          }
          item.__nb9b449f3254bc431ac4e9941(writer);
        }
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496475));
      {
        WebAlvetor.IG.Elements.DictElement<ElementWrapper3> options = GetOptions();
        if (options != null) {
          // The using block disposes the enumerator from ales() even if a Render call throws.
          // Entries with null values are skipped, and the keys themselves are not written here.
          using (WebAlvetor.IG.Elements.DictElement<ElementWrapper3>.dnr enumerator=options.ales()) {
            while (enumerator.MoveNext()) {
              System.Collections.Generic.KeyValuePair<string, ElementWrapper3> pair = enumerator.Current;
              if (pair.Value != null) {
                pair.Value.Render(writer);
              }
            }
          }
        }
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990481799));
      GetCaption();
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499644));
      GetMinWidth();
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990481810));
      GetMaxWidth();
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990481893));
      {
        MetadataElement style = GetStyle();
        if (style != null) {
          style.__nb9b449f3254bc431ac4e9941(writer);
        }
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990500047));
      {
        WebAlvetor.IG.Elements.Element content = GetContent();
        if (content != null) {
          content.__nb9b449f3254bc431ac4e9941(writer);
        }
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487697));
      GetHint();
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990481838));
      {
        TextElement5 shape = GetShape();
        if (shape != null) {
          shape.WriteTo(writer);
        }
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990482736));
      {
        GroupElement2 image = GetImage();
        if (image != null) {
          image.WriteTo(writer);
        }
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990481859));
      GetTooltip();
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484428));
      {
        WebAlvetor.IG.Elements.DictElement<ColorSpaceElement> events = GetEvents();
        if (events != null) {
          // Events follow the same pattern as options, calling __nb9b449f3254bc431ac4e9941 for
          // each non-null value.
          using (WebAlvetor.IG.Elements.DictElement<ColorSpaceElement>.dnr enumerator=events.ales()) {
            while (enumerator.MoveNext()) {
              System.Collections.Generic.KeyValuePair<string, ColorSpaceElement> pair = enumerator.Current;
              if (pair.Value != null) {
                pair.Value.__nb9b449f3254bc431ac4e9941(writer);
              }
            }
          }
        }
      }
    }
    catch (System.Exception exception) {
      writer.__n5af374e949600c2c55db5594(this,exception);
    }
    finally {
      algk(null);
      writer.__nc727bfa483894b81e42e2a03(this);
    }
  }
  public string GetLabel() {
    // Label and hint use alhb/alhc, and caption and tooltip use alhh/alhi. Rank and both widths
    // use alhd/alhe as nullable ints. Each is stored under the key WriteElement announces for it.
    return alhb(StringTable.adwg(1990499613));
  }
  public void SetLabel(string value) {
    alhc(StringTable.adwg(1990499613),value);
  }
  public System.Nullable<int> GetRank() {
    return alhd(StringTable.adwg(1990481852));
  }
  public void SetRank(System.Nullable<int> value) {
    alhe(StringTable.adwg(1990481852),value);
  }
  public string GetCaption() {
    return alhh(StringTable.adwg(1990481799));
  }
  public void SetCaption(string value) {
    alhi(StringTable.adwg(1990481799),value);
  }
  public System.Nullable<int> GetMinWidth() {
    return alhd(StringTable.adwg(1990499644));
  }
  public void SetMinWidth(System.Nullable<int> value) {
    alhe(StringTable.adwg(1990499644),value);
  }
  public System.Nullable<int> GetMaxWidth() {
    return alhd(StringTable.adwg(1990481810));
  }
  public void SetMaxWidth(System.Nullable<int> value) {
    alhe(StringTable.adwg(1990481810),value);
  }
  public string GetHint() {
    return alhb(StringTable.adwg(1990487697));
  }
  public void SetHint(string value) {
    alhc(StringTable.adwg(1990487697),value);
  }
  public string GetTooltip() {
    return alhh(StringTable.adwg(1990481859));
  }
  public void SetTooltip(string value) {
    alhi(StringTable.adwg(1990481859),value);
  }
  public override void ResetState() {
    // The base state is cleared first, then all eleven cached section fields are set to null.
    base.ResetState();
    Title = null;
    Samples = null;
    Border = null;
    Color = null;
    Font = null;
    Options = null;
    Style = null;
    Content = null;
    Shape = null;
    Image = null;
    Events = null;
  }
  private static class SharedKeys {
    public static WebAlvetor.IG.Elements.Element.ElementDefault PrimaryKey;
    public static WebAlvetor.IG.Elements.Element.ElementDefault SecondaryKey;
    public static WebAlvetor.IG.Elements.Element.ElementDefault TertiaryKey;
  }
}
