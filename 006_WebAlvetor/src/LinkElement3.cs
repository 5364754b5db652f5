/*
 * Wraps a dictionary atom as an element with a string, an integer and a name value, all three
 * flagged Inheritable. It uses the same construction and visiting pattern as the other elements.
 * It also adds the string key to the base class's key list. During Accept the string value becomes
 * either a BeginBlock call or a ProcessOperator call on the visitor.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class LinkElement3: Element {
  public LinkElement3(): base() {}
  public LinkElement3(Atom atom, IndirectObject document)
  : this() {
    if (!(Initialize(atom, document))) {
      throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
    }
  }
  public LinkElement3(IndirectObject document)
  : this() {
    if (!(Initialize(document))) {
      throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
    }
  }
  public LinkElement3(Element source, CreateMode mode = default)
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
    return (base.Initialize(atom, document) && GetAtom()is DictAtom);
  }
  internal override void CollectKeys(List<string> keys) {
    base.CollectKeys(keys);
    // Only the string key is added; the integer and name keys are left out of this list.
    keys.AddRange(new List<string>(new string[]{ManifestStrings.ResolveString(-42045466)}));
  }
  public override ElementFlags GetKeyKind(string key) {
    ElementFlags flags;
    flags=base.GetKeyKind(key);
    // Base flags take precedence, and an unknown key yields 0.
    if (flags!=0) {
      return flags;
    }
    if (key==ManifestStrings.ResolveString(-42045466)) {
      flags=ElementFlags.Inheritable;
    } else if (key==ManifestStrings.ResolveString(-42023019)) {
      flags=ElementFlags.Inheritable;
    } else if (key==ManifestStrings.ResolveString(-42022944)) {
      flags=ElementFlags.Inheritable;
    }
    return flags;
  }
  public override void Accept(ContentVisitor visitor) {
    try {
      // Returning here still runs the finally block, so EndElement is always reached.
      if (!(visitor.BeginElement(this))) {
        return;
      }
      base.Accept(visitor);
      SetVisitor(visitor);
      visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
      string url;
      url=GetUrl();
      // A null value opens a block, a value equal to the constant below does nothing, and any
      // other value is passed as an operator. For example, null gives BeginBlock only, and any
      // other non-null value gives ProcessOperator only.
      if (url==null) {
        visitor.BeginBlock();
      }
      if (!(url==ManifestStrings.ResolveString(-42022352))&&url!=null) {
        visitor.ProcessOperator(url);
      }
      visitor.BeginKey(ManifestStrings.ResolveString(-42023019));
      GetWeight();
      visitor.BeginKey(ManifestStrings.ResolveString(-42022944));
      GetLabel();
    }
    catch (System.Exception ex) {
      // Failures are reported to the visitor rather than thrown.
      visitor.ReportError(this, ex);
    }
    finally {
      SetVisitor(null);
      visitor.EndElement(this);
    }
  }
  public string GetUrl() {
    return GetStringValue(ManifestStrings.ResolveString(-42045466));
  }
  public void SetUrl(string value) {
    SetStringValue(ManifestStrings.ResolveString(-42045466), value);
  }
  public System.Nullable<int> GetWeight() {
    return GetIntValue(ManifestStrings.ResolveString(-42023019));
  }
  public void SetWeight(System.Nullable<int> value) {
    SetIntValue(ManifestStrings.ResolveString(-42023019), value);
  }
  public string GetLabel() {
    return GetNameValue(ManifestStrings.ResolveString(-42022944));
  }
  public void SetLabel(string value) {
    SetNameValue(ManifestStrings.ResolveString(-42022944), value);
  }
  /// <summary>
  /// No element fields of its own, so only the base reset runs.
  /// </summary>
  public override void ResetElements() {
    base.ResetElements();
  }
}
