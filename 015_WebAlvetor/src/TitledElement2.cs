internal sealed partial class TitledElement2 : WebAlvetor.IG.Elements.Element {
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected WebAlvetor.IG.Elements.Element Primary;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected WebAlvetor.IG.Elements.Element Secondary;
  /// <summary>
  /// Every constructor chains here, so algc(true) runs first; the copy constructor may then call
  /// algc again for its mode.
  /// </summary>
  public TitledElement2() => algc(true);
  /// <summary>
  /// Throws ArgumentException when Validate rejects the atom and context.
  /// </summary>
  public TitledElement2(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this() { if (!Validate(atom, context)) { throw new System.ArgumentException(StringTable.adwg(1990498551)); } }
  public TitledElement2(ParseContext context) : this() { if (!Validate(context)) { throw new System.ArgumentException(StringTable.adwg(1990500139)); } }
  /// <summary>
  /// InitMode.Copy calls algc(true) and Share calls algc(false); other modes keep the default. The
  /// source's algm() result is then loaded through the override below.
  /// </summary>
  public TitledElement2(WebAlvetor.IG.Elements.Element source, InitMode mode = 0) : this() { if (mode == InitMode.Copy) algc(true); if (mode == InitMode.Share) algc(false); __ne206b58d82add01ce440cdd3(source.algm()); }
  /// <summary>
  /// Wraps the context's amul in a new ContentStream and validates it; the bool result is
  /// discarded.
  /// </summary>
  protected override void __ne206b58d82add01ce440cdd3(ParseContext context) => Validate((ParseContext)new ContentStream(context.amul));
  /// <summary>
  /// Passes only when the base check succeeds and algq() yields a ContentStream.
  /// </summary>
  public override bool Validate(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) => base.Validate(atom, context) && algq() is ContentStream;
  internal override void CollectNames(System.Collections.Generic.List<string> names) { base.CollectNames(names); names.AddRange(new[] { StringTable.adwg(1990524616), StringTable.adwg(1990496977), StringTable.adwg(1990496798) }); }
  /// <summary>
  /// Base flags take precedence, then the title element's flags. Only when both are 0 are the five
  /// listed names marked Required; any other name keeps 0.
  /// </summary>
  public override ElementFlags GetFlagsForName(string name) {
    ElementFlags flags = base.GetFlagsForName(name); if (flags != 0) return flags;
    var group = GetTitleElement(); if (group != null) { flags = group.GetFlagsForName(name); if (flags != 0) return flags; }
    if (name == StringTable.adwg(1990524616)) flags = ElementFlags.Required;
    else if (name == StringTable.adwg(1990496977)) flags = ElementFlags.Required;
    else if (name == StringTable.adwg(1990496798)) flags = ElementFlags.Required;
    else if (name == StringTable.adwg(1990496992)) flags = ElementFlags.Required;
    else if (name == StringTable.adwg(1990497012)) flags = ElementFlags.Required; return flags; }
  /// <summary>
  /// Returns early when the writer's opening call for this element returns false. Each key is
  /// announced before its value, and a missing value triggers the writer's no-argument call. A name
  /// equal to the fixed default string is not written. Exceptions go to the writer's error call,
  /// and finally always clears algk and closes this element.
  /// </summary>
  public override void WriteTo(ElementWriter writer) {
    try {
      if (!writer.__n44b977c5a62e178b77d1971d(this)) return;
      base.WriteTo(writer); algk(writer); var group = GetTitleElement(); if (group != null) group.WriteTo(writer); if (group == null) writer.__n939bf9a9f8b22deef6899a7c();
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616)); var name = GetName(); if (name == null) writer.__n939bf9a9f8b22deef6899a7c(); if (name != StringTable.adwg(1990497018) && name != null) writer.__nb37deacc37298ade0c624e89(name);
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496977)); if (GetDescription() == null) writer.__n939bf9a9f8b22deef6899a7c();
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496798)); var content = kjn(); if (content == null) writer.__n939bf9a9f8b22deef6899a7c(); if (content != null) content.WriteTo(writer);
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496992)); GetLevel();
      writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497012)); var title = kjr(); if (title != null && title.algo() is NameAtom nameAtom) { _ = nameAtom.Text; } if (title != null) title.WriteTo(writer);
    } catch (System.Exception ex) { writer.__n5af374e949600c2c55db5594(this, ex); } finally { algk(null); writer.__nc727bfa483894b81e42e2a03(this); }
  }
  public ElementGroup6 GetTitleElement() => alht();
  public string GetName() => alhb(StringTable.adwg(1990524616));
  public void SetName(string value) => alhc(StringTable.adwg(1990524616), value);
  public string GetDescription() => alhb(StringTable.adwg(1990496977));
  public void SetDescription(string value) => alhc(StringTable.adwg(1990496977), value);
  public int? GetLevel() => alhd(StringTable.adwg(1990496992));
  public void SetLevel(int? value) => alhe(StringTable.adwg(1990496992), value);
  /// <summary>
  /// Drops both stored element references after the base clear.
  /// </summary>
  public override void ClearReferences() { base.ClearReferences(); Primary = null; Secondary = null; }
  private static class SharedState { public static WebAlvetor.IG.Elements.Element.ElementDefault Default; } }
