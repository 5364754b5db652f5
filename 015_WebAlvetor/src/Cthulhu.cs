using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

#region CLASSES

/// <summary>
/// Markup element whose parse succeeds only when the base parse succeeds and the parsed atom is a
/// dictionary. It declares three named attributes, and only the second of them is added to the base
/// list at line 20.
/// </summary>
internal sealed class ItemElement : Element {
  public ItemElement() {}
  /// <summary>
  /// Throws ArgumentException when the atom cannot be parsed as a dictionary, so a constructed
  /// instance always holds one.
  /// </summary>
  public ItemElement(Atom a_atoUpper, ParseContext a_vmMachine) : this() { if (!__nd9102399f31803ef01d79549(a_atoUpper, a_vmMachine)) { throw new ArgumentException(StringTable.adwg(1990498551)); } }
  public ItemElement(ParseContext a_vmMachine) : this() { if (!__nd9102399f31803ef01d79549(a_vmMachine)) { throw new ArgumentException(StringTable.adwg(1990500139)); } }
  /// <summary>
  /// Copies the source element's contents. The mode only sets the case flag for CaseSensitive or
  /// CaseInsensitive; Default leaves it unchanged.
  /// </summary>
  public ItemElement(Element a_eleFrom, InitMode a_emMode = InitMode.Default) : this() { if (a_emMode == InitMode.CaseSensitive) { algc(true); } if (a_emMode == InitMode.CaseInsensitive) { algc(false); } __ne206b58d82add01ce440cdd3(a_eleFrom.algm()); }

  public override bool __nd9102399f31803ef01d79549(Atom a_atoFrom, ParseContext a_vm) { return base.__nd9102399f31803ef01d79549(a_atoFrom, a_vm) && algo() is AtomDictionary; }
  #region Markup
  internal override void __ndc62295d014af4af8e78db15(List<string> a_al) { base.__ndc62295d014af4af8e78db15(a_al); a_al.AddRange(new string[] { StringTable.adwg(1990524646) }); }
  /// <summary>
  /// The base answer takes priority. The three names here are reported as attributes only when the
  /// base returns None for them.
  /// </summary>
  public override ElementFlags __n97198a6b218792c4cc6bddab(string a_strAttrib) {
    ElementFlags at = base.__n97198a6b218792c4cc6bddab(a_strAttrib);
    if (at != ElementFlags.None) { return at; }
    if (a_strAttrib == StringTable.adwg(1990524616)) { return ElementFlags.Attribute; }
    if (a_strAttrib == StringTable.adwg(1990524646)) { return ElementFlags.Attribute; }
    if (a_strAttrib == StringTable.adwg(1990474640)) { return ElementFlags.Attribute; }
    return at; }
  #endregion

  /// <summary>
  /// Each attribute is written in turn, and a value equal to its fixed skip string is left out. Any
  /// exception is handed to the writer instead of propagating. The finally block always clears the
  /// context set by algk and closes this element, including after the early return.
  /// </summary>
  public override void __nb9b449f3254bc431ac4e9941(ElementWriter a_ctx) {

    try {
      // When the writer refuses to open this element, nothing is written. The finally block still
      // runs.
      if (!a_ctx.__n44b977c5a62e178b77d1971d(this)) { return; }
      base.__nb9b449f3254bc431ac4e9941(a_ctx);
      algk(a_ctx);
      a_ctx.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
      string strName = GetPrimaryKind();
      if (strName != StringTable.adwg(1990482846) && strName != null) {
        a_ctx.__nb37deacc37298ade0c624e89(strName); }
      a_ctx.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524646));
      string strDefault = GetSecondaryKind();
      // A null second value takes the writer's null path. Both checks below fail for null, so no
      // text follows it.
      if (strDefault == null) {
        a_ctx.__n939bf9a9f8b22deef6899a7c(); }
      // Two distinct values are suppressed here rather than one.
      if (strDefault != StringTable.adwg(1990478787) && strDefault != StringTable.adwg(1990474661) && strDefault != null) {
        a_ctx.__nb37deacc37298ade0c624e89(strDefault); }
      a_ctx.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990474640));
      // The result is discarded. Only the call itself runs for the third attribute.
      GetTertiaryKind();
    }
    catch (Exception x) { a_ctx.__n5af374e949600c2c55db5594(this, x); }
    finally { algk(null); a_ctx.__nc727bfa483894b81e42e2a03(this); } }

  public string GetPrimaryKind() { return alhb(StringTable.adwg(1990524616)); }
  public void SetPrimaryKind(string a_strValue) { alhc(StringTable.adwg(1990524616), a_strValue); }
  public string GetSecondaryKind() { return alhb(StringTable.adwg(1990524646)); }
  public void SetSecondaryKind(string a_strValue) { alhc(StringTable.adwg(1990524646), a_strValue); }
  /// <summary>
  /// The third attribute uses the alhh/alhi accessor pair rather than alhb/alhc.
  /// </summary>
  public string GetTertiaryKind() { return alhh(StringTable.adwg(1990474640)); }
  public void SetTertiaryKind(string a_strValue) { alhi(StringTable.adwg(1990474640), a_strValue); }
  public override void __n9ef522829c44334a86576c8e() { base.__n9ef522829c44334a86576c8e(); }

}

#endregion


#region CLASSES

/// <summary>
/// Same shape as ItemElement but with two attributes. The second value is suppressed when it
/// matches any entry in a fixed set.
/// </summary>
internal sealed class ValueElement : Element {
  public ValueElement() {}
  public ValueElement(Atom a_atoUpper, ParseContext a_vmMachine) : this() { if (!__nd9102399f31803ef01d79549(a_atoUpper, a_vmMachine)) { throw new ArgumentException(StringTable.adwg(1990498551)); } }
  public ValueElement(ParseContext a_vmMachine) : this() { if (!__nd9102399f31803ef01d79549(a_vmMachine)) { throw new ArgumentException(StringTable.adwg(1990500139)); } }
  public ValueElement(Element a_eleFrom, InitMode a_emMode = InitMode.Default) : this() { if (a_emMode == InitMode.CaseSensitive) { algc(true); } if (a_emMode == InitMode.CaseInsensitive) { algc(false); } __ne206b58d82add01ce440cdd3(a_eleFrom.algm()); }

  public override bool __nd9102399f31803ef01d79549(Atom a_atoFrom, ParseContext a_vm) { return base.__nd9102399f31803ef01d79549(a_atoFrom, a_vm) && algo() is AtomDictionary; }
  #region Markup
  internal override void __ndc62295d014af4af8e78db15(List<string> a_al) { base.__ndc62295d014af4af8e78db15(a_al); a_al.AddRange(new string[] { StringTable.adwg(1990499613) }); }
  public override ElementFlags __n97198a6b218792c4cc6bddab(string a_strAttrib) {
    ElementFlags at = base.__n97198a6b218792c4cc6bddab(a_strAttrib);
    if (at != ElementFlags.None) { return at; }
    if (a_strAttrib == StringTable.adwg(1990524616)) { return ElementFlags.Attribute; }
    if (a_strAttrib == StringTable.adwg(1990499613)) { return ElementFlags.Attribute; }
    return at; }
  #endregion

  public override void __nb9b449f3254bc431ac4e9941(ElementWriter a_ctx) {

    try {
      if (!a_ctx.__n44b977c5a62e178b77d1971d(this)) { return; }
      base.__nb9b449f3254bc431ac4e9941(a_ctx);
      algk(a_ctx);
      a_ctx.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
      string strName = GetPrimaryKind();
      if (strName != StringTable.adwg(1990487258) && strName != null) {
        a_ctx.__nb37deacc37298ade0c624e89(strName); }
      a_ctx.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499613));
      string strFile = GetSecondaryKind();
      // A null value goes through the writer's null path and is never compared with the set.
      if (strFile == null) {
        a_ctx.__n939bf9a9f8b22deef6899a7c(); }
      if (strFile != null) {
        // Exact ordinal string comparison; a value matching any entry is not written.
        bool known =
          strFile == StringTable.adwg(1990487281) ||
          strFile == StringTable.adwg(1990484743) ||
          strFile == StringTable.adwg(1990523923) ||
          strFile == StringTable.adwg(1990484757) ||
          strFile == StringTable.adwg(1990484760) ||
          strFile == StringTable.adwg(1990484771) ||
          strFile == StringTable.adwg(1990484790) ||
          strFile == StringTable.adwg(1990484794) ||
          strFile == StringTable.adwg(1990484814) ||
          strFile == StringTable.adwg(1990484816) ||
          strFile == StringTable.adwg(1990484826) ||
          strFile == StringTable.adwg(1990484844);
        if (!known) {
          a_ctx.__nb37deacc37298ade0c624e89(strFile); } }
    }
    catch (Exception x) { a_ctx.__n5af374e949600c2c55db5594(this, x); }
    finally { algk(null); a_ctx.__nc727bfa483894b81e42e2a03(this); } }

  public string GetPrimaryKind() { return alhb(StringTable.adwg(1990524616)); }
  public void SetPrimaryKind(string a_strValue) { alhc(StringTable.adwg(1990524616), a_strValue); }
  public string GetSecondaryKind() { return alhb(StringTable.adwg(1990499613)); }
  public void SetSecondaryKind(string a_strValue) { alhc(StringTable.adwg(1990499613), a_strValue); }
  public override void __n9ef522829c44334a86576c8e() { base.__n9ef522829c44334a86576c8e(); }

}

#endregion
