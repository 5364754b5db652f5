/*
 * Wraps a dictionary atom and exposes four persistent keys: the ones read by GetId, GetLabel,
 * GetStrings and GetElements. Initialize accepts only a DictAtom, and the constructors that take
 * an atom or an indirect object throw ArgumentException when it fails. CollectKeys and GetKeyKind
 * report the same four keys and always defer to the base class first. Accept walks the keys in a
 * fixed order for a ContentVisitor, passing string values to ProcessOperator and recursing into
 * child elements. StringCache and ElementCache hold the visitor only during their loops, and
 * ResetElements drops both caches.
 */
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
internal sealed partial class ContainerElement2 :
  Element
{
  /// <summary>
  /// Set to the current visitor only while Accept loops over the strings, then set back to null in
  /// a finally block; ResetElements sets the field to null.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected WebAlvetor.IG.Elements.AtomicArrayElement<string> StringCache;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> ElementCache;
  /// <summary>
  /// The other constructors chain through this one, so each of them starts from the base default
  /// state.
  /// </summary>
  public ContainerElement2(
    ) :
    base()
  {
  }
  public ContainerElement2(
    WebAlvetor.IG.Atoms.Atom a,
    IndirectObject b) :
    this()
  {
    // Fails when the base initialization fails or when the atom is not a DictAtom; the constructor
    // then throws instead of returning a half-built element.
    if (!Initialize(a, b)) {
      throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));
    }
  }
  public ContainerElement2(
    IndirectObject a) :
    this()
  {
    if (!Initialize(a)) {
      throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));
    }
  }
  public ContainerElement2(
    WebAlvetor.IG.Elements.Element a,
    CreateMode b = CreateMode.Default) :
    this()
  {
    // Owned and NotOwned set ownership explicitly, and Default leaves whatever the base
    // constructor chose; the element is then attached to a's document, so a must not be null.
    if ((b == CreateMode.Owned)) {
      SetOwnsAtom(true);
    }
    if ((b == CreateMode.NotOwned)) {
      SetOwnsAtom(false);
    }
    AttachDocument(a.GetDocument());
  }
  public override bool Initialize(
    WebAlvetor.IG.Atoms.Atom a,
    IndirectObject b)
  {
    // The && short-circuits, so the DictAtom check runs only after the base has accepted the atom
    // and the indirect object.
    return (base.Initialize(a, b) && (GetAtom() is DictAtom));
  }
  internal override void CollectKeys(
    List<string> a)
  {
    base.CollectKeys(a);
    // Added after the base keys, in the same order that Accept visits them.
    a.AddRange(([ManifestStrings.ResolveString(-42045466), ManifestStrings.ResolveString(-42070989), ManifestStrings.ResolveString(-42073897), ManifestStrings.ResolveString(-42018860)]));
  }
  public override ElementFlags GetKeyKind(
    string a)
  {
    // The base classification wins; only when it returns None are the four keys checked, and any
    // other key stays None. For example, the key GetLabel reads gives Persistent.
    ElementFlags b = base.GetKeyKind(a);
    if ((b != ElementFlags.None)) {
      return b;
    }
    if (!((a != ManifestStrings.ResolveString(-42045466)))) {
      b = ElementFlags.Persistent;
    } else {
      if (!((a != ManifestStrings.ResolveString(-42070989)))) {
        b = ElementFlags.Persistent;
      } else {
        if (!((a != ManifestStrings.ResolveString(-42073897)))) {
          b = ElementFlags.Persistent;
        } else {
          if (!((a != ManifestStrings.ResolveString(-42018860)))) {
            b = ElementFlags.Persistent;
          }
        }
      }
    }
    return b;
  }
  public override void Accept(
    ContentVisitor a)
  {
    try {
      // An early return still runs the finally block, so SetVisitor(null) and EndElement are
      // called even when BeginElement declines the element.
      if (!a.BeginElement(this)) {
        return;
      }
      base.Accept(a);
      // Set before the keys are visited so that GetVisitor can hand the visitor on to the caches.
      SetVisitor(a);
      a.BeginKey(ManifestStrings.ResolveString(-42045466));
      string c = GetId();
      // A null value produces BeginBlock and no operator; a value equal to one particular resolved
      // string produces neither.
      if (c == null) {
        a.BeginBlock();
      }
      if (!((c == ManifestStrings.ResolveString(-42022370)))) {
        if (c != null) {
          a.ProcessOperator(c);
        }
      }
      a.BeginKey(ManifestStrings.ResolveString(-42070989));
      string d = GetLabel();
      if (d == null) {
        a.BeginBlock();
      }
      if (!((d == ManifestStrings.ResolveString(-42022406)))) {
        if (d != null) {
          a.ProcessOperator(d);
        }
      }
      a.BeginKey(ManifestStrings.ResolveString(-42073897));
      System.Collections.Generic.IList<string> e = GetStrings();
      if (e == null) {
        a.BeginBlock();
      }
      if ((e != null)) {
        // Count is read once, before the loop starts.
        var t = e.Count;
        try {
          StringCache.SetVisitor(GetVisitor());
          for (var o = 0; (o < t); o++) {
            string g = e[o];
            // Null items and items equal to any of three resolved strings are skipped; every other
            // item goes to ProcessOperator.
            if (!((g == ManifestStrings.ResolveString(-42019805)))) {
              if (!((g == ManifestStrings.ResolveString(-42019783)))) {
                if (!((g == ManifestStrings.ResolveString(-42019785)))) {
                  if (g != null) {
                    a.ProcessOperator(g);
                  }
                }
              }
            }
          }
        } finally {
          // Runs even when ProcessOperator throws, so the cache never keeps a stale visitor.
          StringCache.SetVisitor(null);
        }
      }
      a.BeginKey(ManifestStrings.ResolveString(-42018860));
      WebAlvetor.IG.Elements.ArrayElement<WebAlvetor.IG.Elements.Element> i = GetElements();
      if (i == null) {
        a.BeginBlock();
      }
      if ((i != null)) {
        var x = i.Count;
        try {
          ElementCache.SetVisitor(GetVisitor());
          for (var v = 0; (v < x); v++) {
            WebAlvetor.IG.Elements.Element h = i[v];
            // Null children are skipped, and each child runs its own BeginElement and EndElement
            // pair.
            if ((h != null)) {
              h.Accept(a);
            }
          }
        } finally {
          ElementCache.SetVisitor(null);
        }
      }
    } catch (System.Exception y) {
      a.ReportError(this, y);
    } finally {
      SetVisitor(null);
      a.EndElement(this);
    }
  }
  public string GetId(
    ) {
    return GetStringValue(ManifestStrings.ResolveString(-42045466));
  }
  public void SetId(
    string a) {
    SetStringValue(ManifestStrings.ResolveString(-42045466), a);
  }
  public string GetLabel(
    ) {
    return GetStringValue(ManifestStrings.ResolveString(-42070989));
  }
  public void SetLabel(
    string a) {
    SetStringValue(ManifestStrings.ResolveString(-42070989), a);
  }
  public override void ResetElements(
    ) {
    base.ResetElements();
    // The caches are cleared after the base reset.
    StringCache = null;
    ElementCache = null;
  }
  private static class Defaults
  {
    public static WebAlvetor.IG.Elements.Element.ElementFactory DefaultValue;
  }
}
