/*
 * Wraps a document's dictionary atom as a typed element with five keys: an integer, three name
 * values and one child element. Failed initialization makes the constructors throw
 * ArgumentException. GetKeyKind gives each key's flags to the base class, and Accept walks the
 * keys in a fixed order for a ContentVisitor, visiting the child when one exists.
 */
using System;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed partial class ArticleElement: Element {
  [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
  protected OffsetElement ChildElement;
  public ArticleElement(): base() {}
  public ArticleElement(Atom atom, IndirectObject document)
  : this() {
    if (!(Initialize(atom, document))) {
      throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
    }
  }
  public ArticleElement(IndirectObject document)
  : this() {
    if (!(Initialize(document))) {
      throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
    }
  }
  /// <summary>
  /// Takes only the ownership flag and the source's document, not its atom; ownership changes only
  /// for Owned or NotOwned.
  /// </summary>
  public ArticleElement(Element source, CreateMode mode = default)
  : this() {
    if (mode==CreateMode.Owned) {
      SetOwnsAtom(true);
    }
    if (mode==CreateMode.NotOwned) {
      SetOwnsAtom(false);
    }
    AttachDocument(source.GetDocument());
  }
  public override bool Initialize(Atom atom, IndirectObject document) {
    // The atom's type is checked only after the base initialization succeeds; any atom other than
    // a DictAtom fails.
    return (base.Initialize(atom, document) && GetAtom()is DictAtom);
  }
  public override ElementFlags GetKeyKind(string key) {
    ElementFlags flags;
    flags=base.GetKeyKind(key);
    // A nonzero kind from the base class wins, and a key matching none below returns 0.
    if (flags!=0) {
      return flags;
    }
    if (key==ManifestStrings.ResolveString(-42072690)) {
      flags=ElementFlags.Optional;
    } else if (key==ManifestStrings.ResolveString(-42072681)) {
      flags=ElementFlags.Optional;
    } else if (key==ManifestStrings.ResolveString(-42072699)) {
      flags=ElementFlags.Optional;
    } else if (key==ManifestStrings.ResolveString(-42021684)) {
      flags=ElementFlags.Optional | ElementFlags.Child;
    } else if (key==ManifestStrings.ResolveString(-42021670)) {
      flags=ElementFlags.Optional;
    }
    return flags;
  }
  public override void Accept(ContentVisitor visitor) {
    try {
      // Returning here still runs the finally block, so EndElement is called and the visitor
      // cleared even for a skipped element.
      if (!(visitor.BeginElement(this))) {
        return;
      }
      base.Accept(visitor);
      SetVisitor(visitor);
      // The getter results are not used; each call is made while SetVisitor holds the visitor.
      visitor.BeginKey(ManifestStrings.ResolveString(-42072690));
      GetLevel();
      visitor.BeginKey(ManifestStrings.ResolveString(-42072681));
      GetTitle();
      visitor.BeginKey(ManifestStrings.ResolveString(-42072699));
      GetDescription();
      visitor.BeginKey(ManifestStrings.ResolveString(-42021684));
      OffsetElement child;
      child=GetChild();
      if (child!=null) {
        child.Accept(visitor);
      }
      visitor.BeginKey(ManifestStrings.ResolveString(-42021670));
      GetFooter();
    }
    catch (System.Exception ex) {
      visitor.ReportError(this, ex);
    }
    finally {
      SetVisitor(null);
      visitor.EndElement(this);
    }
  }
  public System.Nullable<int> GetLevel() {
    return GetIntValue(ManifestStrings.ResolveString(-42072690));
  }
  public void SetLevel(System.Nullable<int> value) {
    SetIntValue(ManifestStrings.ResolveString(-42072690), value);
  }
  public string GetTitle() {
    return GetNameValue(ManifestStrings.ResolveString(-42072681));
  }
  public void SetTitle(string value) {
    SetNameValue(ManifestStrings.ResolveString(-42072681), value);
  }
  public string GetDescription() {
    return GetNameValue(ManifestStrings.ResolveString(-42072699));
  }
  public void SetDescription(string value) {
    SetNameValue(ManifestStrings.ResolveString(-42072699), value);
  }
  public string GetFooter() {
    return GetNameValue(ManifestStrings.ResolveString(-42021670));
  }
  public void SetFooter(string value) {
    SetNameValue(ManifestStrings.ResolveString(-42021670), value);
  }
  public override void ResetElements() {
    base.ResetElements();
    ChildElement=null;
  }
}
