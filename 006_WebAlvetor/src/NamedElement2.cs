/*
 * Models a dictionary element with four required keys: a name string, a class name, a simple
 * content element and a parent element. Loading fails unless the atom is a DictAtom, and the
 * loading constructors throw on failure. Accept walks the four keys in that order, and
 * ResetElements drops the two cached child elements.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using System.Collections.Generic;

#nullable disable
internal sealed partial class NamedElement2 : Element
{
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected SimpleElement3 contentElement;
  [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
  protected Element parentElement;

  /// <summary>
  /// Every constructor chains here, so each element starts out owning its atom.
  /// </summary>
  public NamedElement2() => this.SetOwnsAtom(true);

  public NamedElement2(Atom a, IndirectObject b)
    : this()
  {
    if (!this.Initialize(a, b))
      throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
  }

  public NamedElement2(IndirectObject a)
    : this()
  {
    if (!this.Initialize(a))
      throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
  }

  /// <summary>
  /// Because ownership is already on, Shallow changes nothing, Deep turns ownership off, and
  /// Default keeps it on.
  /// </summary>
  public NamedElement2(Element a, CreateMode b = CreateMode.Default)
    : this()
  {
    if (b == CreateMode.Shallow)
      this.SetOwnsAtom(true);
    if (b == CreateMode.Deep)
      this.SetOwnsAtom(false);
    this.AttachDocument(a.GetDocument());
  }

  /// <summary>
  /// Base loading must succeed first; any loaded atom other than a DictAtom makes this return
  /// false, so the constructors throw.
  /// </summary>
  public override bool Initialize(Atom a, IndirectObject b)
    => base.Initialize(a, b) && this.GetAtom() is DictAtom;

  internal override void CollectKeys(List<string> a)
  {
    base.CollectKeys(a);
    a.AddRange(new string[1]
    {
      ManifestStrings.ResolveString(-42073443)
    });
  }

  /// <summary>
  /// The base classification takes precedence; only keys the base leaves unclassified can match the
  /// four required ones here.
  /// </summary>
  public override ElementFlags GetKeyKind(string a)
  {
    ElementFlags kind = base.GetKeyKind(a);
    if (kind != 0)
      return kind;
    if (a == ManifestStrings.ResolveString(-42045466) || a == ManifestStrings.ResolveString(-42073443) || a == ManifestStrings.ResolveString(-42072705) || a == ManifestStrings.ResolveString(-42020187))
      kind = ElementFlags.Required;
    return kind;
  }

  /// <summary>
  /// The finally block runs on every path through the try, including a declined BeginElement, so
  /// EndElement still follows and the visitor is cleared even after an error, which is reported
  /// rather than rethrown.
  /// </summary>
  public override void Accept(ContentVisitor a)
  {
    try
    {
      if (!a.BeginElement(this))
        return;
      base.Accept(a);
      this.SetVisitor(a);
      a.BeginKey(ManifestStrings.ResolveString(-42045466));
      string name = this.GetName25();
      if (!(name == ManifestStrings.ResolveString(-42020171)) && name != null)
        a.ProcessOperator(name);
      a.BeginKey(ManifestStrings.ResolveString(-42073443));
      // The class name opens an empty block only when it is missing; a present value is not passed
      // to the visitor here.
      if (this.GetClassName() == null)
        a.BeginBlock();
      a.BeginKey(ManifestStrings.ResolveString(-42072705));
      SimpleElement3 content = this.GetContentElement();
      // A missing child element is skipped without opening an empty block, unlike the class name.
      if (content != null)
        content.Accept(a);
      a.BeginKey(ManifestStrings.ResolveString(-42020187));
      Element parent = this.GetParentElement();
      if (parent != null)
        parent.Accept(a);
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

  public string GetName25() => this.GetStringValue(ManifestStrings.ResolveString(-42045466));

  public void SetName(string a) => this.SetStringValue(ManifestStrings.ResolveString(-42045466), a);

  public string GetClassName() => this.GetNameValue(ManifestStrings.ResolveString(-42073443));

  public void SetClassName(string a) => this.SetNameValue(ManifestStrings.ResolveString(-42073443), a);

  public override void ResetElements()
  {
    base.ResetElements();
    this.contentElement = null;
    this.parentElement = null;
  }

  private static class NameRegistry
  {
    public static Element.ElementFactory cache;
  }
}
