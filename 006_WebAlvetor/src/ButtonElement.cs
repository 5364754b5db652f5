/*
 * Gives a group element two optional keys, a kind string and an image action target, and feeds
 * them to a content visitor in that order. Each constructor either loads from an atom or indirect
 * object and throws when loading fails, or attaches to another element's document.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using System.Collections.Generic;

#nullable disable
internal sealed partial class ButtonElement : GroupElement15
{
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected ImageElement4 actionTarget;

  public ButtonElement()
  {
  }

  public ButtonElement(Atom a, IndirectObject b)
    : this()
  {
    if (!this.Initialize(a, b))
      throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
  }

  public ButtonElement(IndirectObject a)
    : this()
  {
    if (!this.Initialize(a))
      throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
  }

  /// <summary>
  /// Shallow makes this element own its atom and Deep makes it not own it; Default leaves whatever
  /// ownership the base constructor chose.
  /// </summary>
  public ButtonElement(Element a, CreateMode b = CreateMode.Default)
    : this()
  {
    if (b == CreateMode.Shallow)
      this.SetOwnsAtom(true);
    if (b == CreateMode.Deep)
      this.SetOwnsAtom(false);
    this.AttachDocument(a.GetDocument());
  }

  internal override void CollectKeys(List<string> a)
  {
    base.CollectKeys(a);
    a.AddRange(new string[2]
    {
      ManifestStrings.ResolveString(-42045496),
      ManifestStrings.ResolveString(-42070282)
    });
  }

  /// <summary>
  /// The base classification wins; only when the base returns zero are the two keys added by
  /// CollectKeys reported as optional.
  /// </summary>
  public override ElementFlags GetKeyKind(string a)
  {
    ElementFlags kind = base.GetKeyKind(a);
    if (kind != 0)
      return kind;
    if (a == ManifestStrings.ResolveString(-42045496) || a == ManifestStrings.ResolveString(-42070282))
      kind = ElementFlags.Optional;
    return kind;
  }

  /// <summary>
  /// A return after BeginElement declines, or after a null target, still runs the finally block, so
  /// EndElement is called and the visitor is cleared on those paths too; errors are reported to the
  /// visitor, not rethrown.
  /// </summary>
  public override void Accept(ContentVisitor a)
  {
    try
    {
      if (!a.BeginElement(this))
        return;
      base.Accept(a);
      this.SetVisitor(a);
      a.BeginKey(ManifestStrings.ResolveString(-42045496));
      string kind = this.GetKind();
      // A null kind opens an empty block; a kind equal to the one resolved constant is neither
      // blocked nor processed.
      if (kind == null)
        a.BeginBlock();
      if (!(kind == ManifestStrings.ResolveString(-42070282)) && kind != null)
        a.ProcessOperator(kind);
      a.BeginKey(ManifestStrings.ResolveString(-42070282));
      ImageElement4 target = this.GetActionTarget();
      if (target == null)
        a.BeginBlock();
      if (target == null)
        return;
      target.Accept(a);
    }
    catch (Exception ex)
    {
      a.ReportError(this, ex);
    }
    finally
    {
      this.SetVisitor(null);
      a.EndElement(this);
    }
  }

  public override void ResetElements()
  {
    base.ResetElements();
    // Clears the cached action target once the base reset has run.
    this.actionTarget = null;
  }
}
