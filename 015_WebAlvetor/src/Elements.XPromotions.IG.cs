internal sealed partial class FormElement3 : WebAlvetor.IG.Elements.Element {
  /// <summary>
  /// Entries, Notes, Rules, Children, Extras and Markers each back one list section of WriteTo.
  /// Before that list is written from its getter, WriteTo calls algk(algj()) on the field. It calls
  /// algk(null) in a finally block, so the field is reset even when writing a child throws.
  /// </summary>
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected WebAlvetor.IG.Elements.ArrayElement<TextListElement> Entries;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected WebAlvetor.IG.Elements.ArrayElement<TextListElement> Notes;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected WebAlvetor.IG.Elements.AtomicArrayElement<string> Tags;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected WebAlvetor.IG.Elements.ArrayElement<ListElement3> Rules;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> Children;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> Extras;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected WebAlvetor.IG.Elements.ArrayElement<TextListElement> Markers;
  /// <summary>Default constructor.</summary>
  public FormElement3() {
  }
  /// <summary>Atom constructor.</summary>
  public FormElement3(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this() {
    // Throws ArgumentException when Accepts returns false. In this class Accepts also requires
    // algo() to be an AtomDictionary.
    if (!Accepts(atom, context)) {
      throw new System.ArgumentException(StringTable.adwg(1990498551));
    }
  }
  /// <summary>Context constructor.</summary>
  public FormElement3(ParseContext context) : this() {
    if (!__nd9102399f31803ef01d79549(context)) {
      throw new System.ArgumentException(StringTable.adwg(1990500139));
    }
  }
  /// <summary>Element constructor.</summary>
  public FormElement3(WebAlvetor.IG.Elements.Element source, InitMode mode = InitMode.Shallow) : this() {
    // Deep mode calls algc(true), Clone mode calls algc(false), and Shallow (the default) calls
    // neither. Any other mode value is treated like Shallow. The copy step reads source.algm(), so
    // a null source throws NullReferenceException.
    if (mode == InitMode.Deep) {
      algc(true);
    }
    if (mode == InitMode.Clone) {
      algc(false);
    }
    __ne206b58d82add01ce440cdd3(source.algm());
  }
  public override bool Accepts(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) {
    // The && short-circuits, so algo() is consulted only after the base check passes. A null
    // result, or anything that is not an AtomDictionary or a subclass of it, is rejected.
    return base.Accepts(atom, context) && algo() is AtomDictionary;
  }
  public override ElementFlags GetAttributeFlags(string name) {
    // A non-None flag from the base class is returned as is; only names the base leaves as None
    // are classified below.
    ElementFlags flags = base.GetAttributeFlags(name);
    if (flags != ElementFlags.None) {
      return flags;
    }
    // The Inheritable key is the same table string that WriteTo announces before the markers list.
    if (name == StringTable.adwg(1990476407)) {
      flags = ElementFlags.Inheritable;
    }
    else if (name == StringTable.adwg(1990487697) || name == StringTable.adwg(1990485616) || name == StringTable.adwg(1990476391)
        || name == StringTable.adwg(1990481062) || name == StringTable.adwg(1990481071) || name == StringTable.adwg(1990478592)
        || name == StringTable.adwg(1990499627) || name == StringTable.adwg(1990476420) || name == StringTable.adwg(1990476424)
        || name == StringTable.adwg(1990476447)) {
      // Ten keys map to Standard. A name matching none of the branches is returned as None.
      flags = ElementFlags.Standard;
    }
    return flags;
  }
  public override void WriteTo(ElementWriter writer) {
    // An exception from any getter or child write is passed to
    // writer.__n5af374e949600c2c55db5594(this, exception) instead of escaping. The finally block
    // runs algk(null) and writer.__nc727bfa483894b81e42e2a03(this) on every path.
    try {
      // When the writer's check on this element returns false, nothing further is written. The
      // return still passes through the finally block.
      if (!writer.__n44b977c5a62e178b77d1971d(this)) {
        return;
      }
      // Base content is written before algk(writer) is set. Each section after it is introduced by
      // passing its key to writer.__n44b977c5a62e178b77d1971d, in the fixed order below.
      base.WriteTo(writer);
      algk(writer);
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990487697));
      GetTitle();
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990485616));
      GetSubtitle();
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476391));
      string alias = GetAlias();
      // The alias is written only when it is non-null and differs from each of the three table
      // strings it is compared with.
      if (!(alias == StringTable.adwg(1990481062)) && !(alias == StringTable.adwg(1990481071)) && !(alias == StringTable.adwg(1990476462)) && (alias != null)) {
        writer.__nb37deacc37298ade0c624e89(alias);
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990481062));
      {
        // The list is fetched once and its count is captured before the loop. Null items are
        // skipped, so a list of three with one null writes two entries.
        WebAlvetor.IG.Elements.ArrayElement<TextListElement> entries = GetEntries();
        if (entries != null) {
          int count = entries.Count;
          try {
            Entries.algk(algj());
            for (int index=0; index<count; index++) {
              TextListElement entry = entries[index];
              if (entry != null) {
                entry.WriteTo(writer);
              }
            }
          }
          finally {
            Entries.algk(null);
          }
        }
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990481071));
      {
        WebAlvetor.IG.Elements.ArrayElement<TextListElement> notes = GetNotes();
        if (notes != null) {
          int count = notes.Count;
          try {
            Notes.algk(algj());
            for (int index=0; index<count; index++) {
              TextListElement note = notes[index];
              if (note != null) {
                note.WriteTo(writer);
              }
            }
          }
          finally {
            Notes.algk(null);
          }
        }
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499627));
      {
        WebAlvetor.IG.Elements.ArrayElement<ListElement3> rules = GetRules();
        if (rules != null) {
          int count = rules.Count;
          try {
            Rules.algk(algj());
            for (int index=0; index<count; index++) {
              ListElement3 rule = rules[index];
              if (rule != null) {
                // Rules, children and extras are written through __nb9b449f3254bc431ac4e9941,
                // while entries, notes and markers use WriteTo.
                rule.__nb9b449f3254bc431ac4e9941(writer);
              }
            }
          }
          finally {
            Rules.algk(null);
          }
        }
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476420));
      {
        WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> children = GetChildren();
        if (children != null) {
          int count = children.Count;
          try {
            Children.algk(algj());
            for (int index=0; index<count; index++) {
              WebAlvetor.IG.Elements.Element child = children[index];
              if (child != null) {
                child.__nb9b449f3254bc431ac4e9941(writer);
              }
            }
          }
          finally {
            Children.algk(null);
          }
        }
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476424));
      string summary = GetSummary();
      // The summary is written only when it is non-null and differs from both table strings it is
      // compared with.
      if (!(summary == StringTable.adwg(1990476478)) && !(summary == StringTable.adwg(1990476493)) && (summary != null)) {
        writer.__nb37deacc37298ade0c624e89(summary);
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476447));
      {
        WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> extras = GetExtras();
        if (extras != null) {
          int count = extras.Count;
          try {
            Extras.algk(algj());
            for (int index=0; index<count; index++) {
              WebAlvetor.IG.Elements.Element extra = extras[index];
              if (extra != null) {
                extra.__nb9b449f3254bc431ac4e9941(writer);
              }
            }
          }
          finally {
            Extras.algk(null);
          }
        }
      }
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990476407));
      {
        WebAlvetor.IG.Elements.ArrayElement<TextListElement> markers = GetMarkers();
        if (markers != null) {
          int count = markers.Count;
          try {
            Markers.algk(algj());
            for (int index=0; index<count; index++) {
              TextListElement marker = markers[index];
              if (marker != null) {
                marker.WriteTo(writer);
              }
            }
          }
          finally {
            Markers.algk(null);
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
  /// <summary>
  /// Title and subtitle are read and stored through alhh/alhi, while alias and summary use
  /// alhb/alhc. Each uses the same key string that WriteTo announces for that value.
  /// </summary>
  public string GetTitle() {
    return alhh(StringTable.adwg(1990487697));
  }
  public void SetTitle(string value) {
    alhi(StringTable.adwg(1990487697),value);
  }
  public string GetSubtitle() {
    return alhh(StringTable.adwg(1990485616));
  }
  public void SetSubtitle(string value) {
    alhi(StringTable.adwg(1990485616),value);
  }
  public string GetAlias() {
    return alhb(StringTable.adwg(1990476391));
  }
  public void SetAlias(string value) {
    alhc(StringTable.adwg(1990476391),value);
  }
  public string GetSummary() {
    return alhb(StringTable.adwg(1990476424));
  }
  public void SetSummary(string value) {
    alhc(StringTable.adwg(1990476424),value);
  }
  public override void Reset() {
    // The base state is reset first, then all seven cached fields, Tags included, are set to null.
    base.Reset();
    Entries = null;
    Notes = null;
    Tags = null;
    Rules = null;
    Children = null;
    Extras = null;
    Markers = null;
  }
  private static class SharedDefaults {
    public static WebAlvetor.IG.Elements.Element.ElementDefault PrimaryDefault;
  }
}
