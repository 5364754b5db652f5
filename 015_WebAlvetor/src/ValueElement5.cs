/// <summary>
/// Element with optional label, URL, target, width and height entries stored by key. Constructors
/// require the backing atom to be a dictionary, and WriteTo announces each key and writes string
/// values unless they are null or a listed default.
/// </summary>
internal sealed class ValueElement5 : WebAlvetor.IG.Elements.Element {
  public ValueElement5() { }
  /// <summary>
  /// Throws ArgumentException when ValidateTarget rejects the atom and context.
  /// </summary>
  public ValueElement5(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) : this() { if (!ValidateTarget(atom, context)) { throw new System.ArgumentException(StringTable.adwg(1990498551)); } }
  public ValueElement5(ParseContext context) : this() { if (!ValidateTarget(context)) { throw new System.ArgumentException(StringTable.adwg(1990500139)); } }
  /// <summary>
  /// The parameterless constructor does nothing here. Copy calls algc(true), Share calls
  /// algc(false), and other modes skip algc before the source's algm() result is loaded.
  /// </summary>
  public ValueElement5(WebAlvetor.IG.Elements.Element source, InitMode mode = 0) : this() { if (mode == InitMode.Copy) algc(true); if (mode == InitMode.Share) algc(false); __ne206b58d82add01ce440cdd3(source.algm()); }
  /// <summary>
  /// Passes only when the base check succeeds and algo() yields an AtomDictionary.
  /// </summary>
  public override bool ValidateTarget(WebAlvetor.IG.Atoms.Atom atom, ParseContext context) => base.ValidateTarget(atom, context) && algo() is AtomDictionary;
  /// <summary>
  /// A nonzero base kind takes precedence; otherwise the five keys are Optional and any other name
  /// gets 0.
  /// </summary>
  public override ElementFlags GetPropertyKind(string name) {
    ElementFlags flags = base.GetPropertyKind(name); if (flags != 0) return flags;
    if (name == StringTable.adwg(1990524616)) flags = ElementFlags.Optional;
    else if (name == StringTable.adwg(1990474005)) flags = ElementFlags.Optional;
    else if (name == StringTable.adwg(1990474010)) flags = ElementFlags.Optional;
    else if (name == StringTable.adwg(1990474031)) flags = ElementFlags.Optional;
    else if (name == StringTable.adwg(1990474045)) flags = ElementFlags.Optional; return flags; }
  /// <summary>
  /// Returns early when the writer refuses this element. Exceptions are passed to the writer's
  /// error call, and finally always clears algk and closes the element.
  /// </summary>
  public override void WriteTo(ElementWriter writer) {
    try {
      if (!writer.__n44b977c5a62e178b77d1971d(this)) return;
      base.WriteTo(writer); algk(writer); writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
      var text = GetLabel(); if (text != StringTable.adwg(1990482581) && text != null) writer.__nb37deacc37298ade0c624e89(text); writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990474005));
      // URL and target skip three fixed strings as well as null.
      text = GetUrl(); if (text != StringTable.adwg(1990474051) && text != StringTable.adwg(1990513628) && text != StringTable.adwg(1990474070) && text != null) writer.__nb37deacc37298ade0c624e89(text); writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990474010));
      text = GetTarget(); if (text != StringTable.adwg(1990474051) && text != StringTable.adwg(1990513628) && text != StringTable.adwg(1990474070) && text != null) writer.__nb37deacc37298ade0c624e89(text); writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990474031));
      // A null width compares false against 0, so nothing is written. Only a value of 0 or below
      // is written, as its ToString text; for example, -1 writes "-1".
      var size = GetWidth(); if (size <= 0) writer.__nb37deacc37298ade0c624e89(size.ToString()); writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990474045));
      size = GetHeight(); if (size <= 0) writer.__nb37deacc37298ade0c624e89(size.ToString());
    } catch (System.Exception ex) { writer.__n5af374e949600c2c55db5594(this, ex); } finally { algk(null); writer.__nc727bfa483894b81e42e2a03(this); }
  }
  public string GetLabel() => alhb(StringTable.adwg(1990524616));
  public void SetLabel(string value) => alhc(StringTable.adwg(1990524616), value);
  public string GetUrl() => alhb(StringTable.adwg(1990474005));
  public void SetUrl(string value) => alhc(StringTable.adwg(1990474005), value);
  public string GetTarget() => alhb(StringTable.adwg(1990474010));
  public void SetTarget(string value) => alhc(StringTable.adwg(1990474010), value);
  public double? GetWidth() => alhf(StringTable.adwg(1990474031));
  public void SetWidth(double? value) => alhg(StringTable.adwg(1990474031), value);
  public double? GetHeight() => alhf(StringTable.adwg(1990474045));
  public void SetHeight(double? value) => alhg(StringTable.adwg(1990474045), value);
  /// <summary>
  /// Adds nothing beyond the base clear.
  /// </summary>
  public override void ClearReferences() => base.ClearReferences(); }
