/*
 * Wraps a dictionary atom as a form field element, with string, boolean and child block entries
 * read and written through accessors keyed by resolved strings. GetKeyKind classifies keys after
 * the base class has had its say. Accept walks the entries in a fixed order and passes a value to
 * the visitor's ProcessOperator only when it is not null and differs from a small set of resolved
 * strings. The visitor is attached for the walk and detached in finally, and any exception is
 * reported to the visitor instead of escaping.
 */
using System;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

sealed internal partial class FormFieldElement : Element {
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected ContainerElement20 childBlock;
  public FormFieldElement() {}
  /// <summary>
  /// Throws ArgumentException when Initialize rejects the atom, for instance one that is not a
  /// DictAtom.
  /// </summary>
  public FormFieldElement(Atom atom, IndirectObject document): this() { if (!Initialize(atom, document)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); }
  public FormFieldElement(IndirectObject document): this() { if (!Initialize(document)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); }
  /// <summary>
  /// Default leaves atom ownership as it is; Owned and Unowned set it explicitly before the
  /// parent's document is attached.
  /// </summary>
  public FormFieldElement(Element parent, CreateMode mode = CreateMode.Default): this() { if (mode == CreateMode.Owned) SetOwnsAtom(true); if (mode == CreateMode.Unowned) SetOwnsAtom(false); AttachDocument(parent.GetDocument()); }
  /// <summary>
  /// The &amp;&amp; skips the DictAtom check when base initialization already failed.
  /// </summary>
  public override Boolean Initialize(Atom atom, IndirectObject document) => base.Initialize(atom, document) && GetAtom() is DictAtom;
  /// <summary>
  /// A nonzero base result wins, and a null key returns it unchanged. Otherwise keys are bucketed
  /// by length and first character, so at most one string comparison runs, and anything unmatched
  /// returns the base value.
  /// </summary>
  public override ElementFlags GetKeyKind(String key) { var kind = base.GetKeyKind(key); if (kind != 0) { return kind; } if (key == null) { return kind; }
    switch (key.Length) {
      case 1 :
        switch (key[0]) {
          // The single-character keys A and D are known without a string comparison.
          case 'A' :
          case 'D' : return ElementFlags.Known;
        }
        break;
      case 3 :
        switch (key[0]) {
          case 'A' : if (key == ManifestStrings.ResolveString(-42008610)) { return ElementFlags.Known; } break;
          case 'D' : if (key == ManifestStrings.ResolveString(-42008620)) { return ElementFlags.Known; } break;
        }
        break;
      case 2 :
        switch (key[0]) {
          case 'N' : if (key == ManifestStrings.ResolveString(-42009541)) { return ElementFlags.Optional; } break;
          case 'T' : if (key == ManifestStrings.ResolveString(-42009566)) { return ElementFlags.Optional; } break;
        }
        break;
      // Lengths 5, 6 and 11 each match a single key, classed as an extension.
      case 5 : if (key == ManifestStrings.ResolveString(-42009552)) { return ElementFlags.Extension; }
        break;
      case 6 : if (key == ManifestStrings.ResolveString(-42009588)) { return ElementFlags.Extension; }
        break;
      case 11 : if (key == ManifestStrings.ResolveString(-42009575)) { return ElementFlags.Extension; }
        break;
    }
    return kind; }
  public override void Accept(ContentVisitor visitor) { try {
    // Declining the element returns at once, yet EndElement still runs in finally.
    if (!visitor.BeginElement(this)) return;
    base.Accept(visitor); SetVisitor(visitor);
    visitor.BeginKey(ManifestStrings.ResolveString(-42067397));
    { var label = GetLabel();
    // A value equal to any listed resolved string is not reported; C# string inequality compares
    // ordinally.
    if (label != ManifestStrings.ResolveString(-42070068) && label != ManifestStrings.ResolveString(-42070062) && label != ManifestStrings.ResolveString(-42009489) && label != null) { visitor.ProcessOperator(label); } }
    visitor.BeginKey(ManifestStrings.ResolveString(-42008610));
    { var value = GetValue();
    if (value != ManifestStrings.ResolveString(-42070719) && value != ManifestStrings.ResolveString(-42054987) && value != null) { visitor.ProcessOperator(value); } }
    visitor.BeginKey(ManifestStrings.ResolveString(-42071005));
    { var caption = GetCaption();
    if (caption != ManifestStrings.ResolveString(-42070075) && caption != ManifestStrings.ResolveString(-42055357) && caption != ManifestStrings.ResolveString(-42009500) && caption != null) { visitor.ProcessOperator(caption); } }
    visitor.BeginKey(ManifestStrings.ResolveString(-42008620));
    { var altText = GetAltText();
    if (altText != ManifestStrings.ResolveString(-42070981) && altText != ManifestStrings.ResolveString(-42070719) && altText != ManifestStrings.ResolveString(-42054987) && altText != null) { visitor.ProcessOperator(altText); } }
    visitor.BeginKey(ManifestStrings.ResolveString(-42009566));
    // The boolean entries are read and the results discarded; the read happens inside the try, so
    // a bad value reaches ReportError.
    GetFlagOne();
    visitor.BeginKey(ManifestStrings.ResolveString(-42009541));
    GetFlagTwo();
    visitor.BeginKey(ManifestStrings.ResolveString(-42009552));
    { String code = GetCode();
    if (code != ManifestStrings.ResolveString(-42009475) && code != ManifestStrings.ResolveString(-42009524) && code != null) { visitor.ProcessOperator(code); } }
    visitor.BeginKey(ManifestStrings.ResolveString(-42009588));
    {
      // The child block is visited with the same visitor, and only when present.
      var child = GetChildBlock(); if (child != null) { child.Accept(visitor); }
    }
    visitor.BeginKey(ManifestStrings.ResolveString(-42009575));
    GetFlagThree();
  } catch (Exception error) { visitor.ReportError(this, error); } finally { SetVisitor(null); visitor.EndElement(this); } }
  /// <summary>
  /// Each accessor pair reads and writes one dictionary entry under the same key that Accept
  /// announces.
  /// </summary>
  public String GetLabel() => GetStringValue(ManifestStrings.ResolveString(-42067397));
  public void SetLabel(String value) { SetStringValue(ManifestStrings.ResolveString(-42067397), value); }
  public String GetValue() => GetStringValue(ManifestStrings.ResolveString(-42008610));
  public void SetValue(String value) { SetStringValue(ManifestStrings.ResolveString(-42008610), value); }
  public String GetCaption() => GetStringValue(ManifestStrings.ResolveString(-42071005));
  public void SetCaption(String value) { SetStringValue(ManifestStrings.ResolveString(-42071005), value); }
  public String GetAltText() => GetStringValue(ManifestStrings.ResolveString(-42008620));
  public void SetAltText(String value) { SetStringValue(ManifestStrings.ResolveString(-42008620), value); }
  public Boolean? GetFlagOne() => GetBoolValue(ManifestStrings.ResolveString(-42009566));
  public void SetFlagOne(Boolean? value) { SetBoolValue(ManifestStrings.ResolveString(-42009566), value); }
  public Boolean? GetFlagTwo() => GetBoolValue(ManifestStrings.ResolveString(-42009541));
  public void SetFlagTwo(Boolean? value) { SetBoolValue(ManifestStrings.ResolveString(-42009541), value); }
  public String GetCode() => GetStringValue(ManifestStrings.ResolveString(-42009552));
  public void SetCode(String value) { SetStringValue(ManifestStrings.ResolveString(-42009552), value); }
  public Boolean? GetFlagThree() => GetBoolValue(ManifestStrings.ResolveString(-42009575));
  public void SetFlagThree(Boolean? value) { SetBoolValue(ManifestStrings.ResolveString(-42009575), value); }
  /// <summary>
  /// Clears the cached child block along with the base state.
  /// </summary>
  public override void ResetElements() { base.ResetElements(); childBlock = null; }
}
