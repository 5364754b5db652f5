/*
 * Extends a color space element with an alpha integer stored at index 2 of its array, and visits
 * an inner element, the alpha and a lookup element in that order. Any key the base class leaves
 * unclassified counts as known.
 */
using System;
using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

sealed internal partial class WrapperElement : ColorSpaceElement2 {
  public WrapperElement() {}
  public WrapperElement(Atom atom, IndirectObject document): this() { if (!Initialize(atom, document)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); }
  public WrapperElement(IndirectObject document): this() { if (!Initialize(document)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); }
  public WrapperElement(Element parent, CreateMode mode = CreateMode.Default): this() { if (mode == CreateMode.Owned) SetOwnsAtom(true); if (mode == CreateMode.Unowned) SetOwnsAtom(false); AttachDocument(parent.GetDocument()); }
  /// <summary>
  /// Any key left unclassified by the base is accepted as known, so this type never reports a key
  /// as unknown.
  /// </summary>
  public override ElementFlags GetKeyKind(String key) { var kind = base.GetKeyKind(key); if (kind != 0) { return kind; }
    return ElementFlags.Known; }
  private static class DelegateHolder {
    public static Element.ElementFactory OpenHandler;
    public static Element.ElementFactory CloseHandler;
  }
  /// <summary>
  /// EndElement runs in finally even when BeginElement declines, and exceptions go to ReportError.
  /// </summary>
  public override void Accept(ContentVisitor visitor) { try {
    if (!visitor.BeginElement(this)) return;
    base.Accept(visitor); SetVisitor(visitor);
    visitor.BeginKey(ManifestStrings.ResolveString(-42018181));
    { var inner = GetInner(); if (inner == null) { visitor.BeginBlock(); }
      if (inner != null) { inner.Accept(visitor); } }
    visitor.BeginKey(ManifestStrings.ResolveString(-42018228));
    { var alpha = GetAlpha();
      // An absent alpha opens a block, and a present value outside 0 to 255, such as 300 or -1, is
      // reported under the alpha key.
      if (!alpha.HasValue) { visitor.BeginBlock(); }
      if (alpha.HasValue && (alpha.Value < 0 || alpha.Value > 255)) { visitor.ProcessOperator(ManifestStrings.ResolveString(-42018228)); } }
    visitor.BeginKey(ManifestStrings.ResolveString(-42018216));
    { var lookup = GetLookup();
      if (lookup == null) { visitor.BeginBlock(); }
      if (lookup != null) { lookup.Accept(visitor); } }
  } catch (Exception error) { visitor.ReportError(this, error); } finally { SetVisitor(null); visitor.EndElement(this); } }
  /// <summary>
  /// Reads the third entry of the element's array as a nullable integer.
  /// </summary>
  public Int32? GetAlpha() => GetIntValueAt(GetArray(), 2);
  public void SetAlpha(Int32? value) { SetIntValueAt(GetArray(), 2, value); }
}
