/*
 * Wraps a dictionary atom that holds a name, a title, two integer arrays, two booleans and a
 * string list, with typed accessors keyed by resolved strings. CollectKeys adds one extra key to
 * the base list, and GetKeyKind classifies keys. Accept reports to a visitor: a missing title
 * opens a block, negative integers are passed as text, and the boolean and label entries are only
 * read. Each array element has the visitor attached only while its items are read.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

sealed internal partial class IndexedListElement : Element {
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<Int32> primaryInts;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<Int32> secondaryInts;
  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<String> labels;
  public IndexedListElement() {}
  public IndexedListElement(Atom atom, IndirectObject document): this() { if (!Initialize(atom, document)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); }
  public IndexedListElement(IndirectObject document): this() { if (!Initialize(document)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); }
  public IndexedListElement(Element parent, CreateMode mode = CreateMode.Default): this() { if (mode == CreateMode.Owned) SetOwnsAtom(true); if (mode == CreateMode.Unowned) SetOwnsAtom(false); AttachDocument(parent.GetDocument()); }
  /// <summary>
  /// Only dictionary atoms pass, and only when base initialization succeeds.
  /// </summary>
  public override Boolean Initialize(Atom atom, IndirectObject document) => base.Initialize(atom, document) && GetAtom() is DictAtom;
  /// <summary>
  /// Adds the title key to whatever the base class collected.
  /// </summary>
  internal override void CollectKeys(List<String> keys) { base.CollectKeys(keys); keys.AddRange(new String[] { ManifestStrings.ResolveString(-42070981) } ); }
  /// <summary>
  /// The base classification wins. Otherwise the single letters H, L and U are known outright,
  /// longer keys need one full comparison after bucketing, and unmatched keys return the base
  /// value.
  /// </summary>
  public override ElementFlags GetKeyKind(String key) { var kind = base.GetKeyKind(key); if (kind != 0) { return kind; } if (key == null) { return kind; }
    switch (key.Length) {
      case 1 :
        switch (key[0]) {
          case 'H' :
          case 'L' :
          case 'U' : return ElementFlags.Known;
        }
        break;
      case 2 :
        switch (key[0]) {
          case 'H' : if (key == ManifestStrings.ResolveString(-42029246)) { return ElementFlags.Known; } break;
          case 'L' : if (key == ManifestStrings.ResolveString(-42029195)) { return ElementFlags.Known; } break;
          case 'O' : if (key == ManifestStrings.ResolveString(-42019662)) { return ElementFlags.Known; } break;
        }
        break;
      case 4 : if (key == ManifestStrings.ResolveString(-42045466)) { return ElementFlags.Known; }
        break;
    }
    return kind; }
  /// <summary>
  /// Keys are visited in a fixed order, and each is read through its getter so that a malformed
  /// value raises inside the try block. Any exception is handed to ReportError rather than
  /// propagated. EndElement always runs, even when BeginElement(this) declines the element early.
  /// </summary>
  public override void Accept(ContentVisitor visitor) { try {
    if (!visitor.BeginElement(this)) return;
    base.Accept(visitor); SetVisitor(visitor);
    visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
    { String name = GetName13();
    // A null name, or one equal to the listed resolved string, is skipped.
    if (name != ManifestStrings.ResolveString(-42022641) && name != null) { visitor.ProcessOperator(name); } }
    visitor.BeginKey(ManifestStrings.ResolveString(-42070981));
    // A missing title makes the visitor open a block; a present title needs no further call.
    if (GetTitle() == null) { visitor.BeginBlock(); }
    visitor.BeginKey(ManifestStrings.ResolveString(-42054987));
    // The count is taken once before the loop. Only negative entries are reported, as their
    // ToString text, so -3 is passed on while 0 or 7 produce nothing. The array's visitor is reset
    // in finally even if an item read throws.
    IList<Int32> primary = GetPrimaryInts(); if (primary != null) { Int32 primaryCount = primary.Count; try { primaryInts.SetVisitor(GetVisitor()); for (Int32 index = 0; index < primaryCount; index++) { Int32 value = primary[index];
      if (value < 0) { visitor.ProcessOperator(value.ToString()); }
    } } finally { primaryInts.SetVisitor(null); } }
    visitor.BeginKey(ManifestStrings.ResolveString(-42029195));
    GetEnabled();
    visitor.BeginKey(ManifestStrings.ResolveString(-42072751));
    IList<Int32> secondary = GetSecondaryInts(); if (secondary != null) { Int32 secondaryCount = secondary.Count; try { secondaryInts.SetVisitor(GetVisitor()); for (Int32 index = 0; index < secondaryCount; index++) { Int32 value = secondary[index];
      if (value < 0) { visitor.ProcessOperator(value.ToString()); }
    } } finally { secondaryInts.SetVisitor(null); } }
    visitor.BeginKey(ManifestStrings.ResolveString(-42029246));
    GetVisible();
    visitor.BeginKey(ManifestStrings.ResolveString(-42019662));
    // Labels are fetched one by one and discarded, each read while the visitor is attached.
    IList<String> labelList = GetLabels(); if (labelList != null) { Int32 labelCount = labelList.Count; try { labels.SetVisitor(GetVisitor()); for (Int32 index = 0; index < labelCount; index++) { _ = labelList[index];
    } } finally { labels.SetVisitor(null); } }
  } catch (Exception error) { visitor.ReportError(this, error); } finally { SetVisitor(null); visitor.EndElement(this); } }
  public String GetName13() => GetStringValue(ManifestStrings.ResolveString(-42045466));
  public void SetName(String value) { SetStringValue(ManifestStrings.ResolveString(-42045466), value); }
  /// <summary>
  /// The title is stored as a name value, unlike the name entry, which is a string value.
  /// </summary>
  public String GetTitle() => GetNameValue(ManifestStrings.ResolveString(-42070981));
  public void SetTitle(String value) { SetNameValue(ManifestStrings.ResolveString(-42070981), value); }
  public Boolean? GetEnabled() => GetBoolValue(ManifestStrings.ResolveString(-42029195));
  public void SetEnabled(Boolean? value) { SetBoolValue(ManifestStrings.ResolveString(-42029195), value); }
  public Boolean? GetVisible() => GetBoolValue(ManifestStrings.ResolveString(-42029246));
  public void SetVisible(Boolean? value) { SetBoolValue(ManifestStrings.ResolveString(-42029246), value); }
  /// <summary>
  /// Clears the three cached array elements after the base reset.
  /// </summary>
  public override void ResetElements() { base.ResetElements(); primaryInts = null; secondaryInts = null; labels = null; }
}
