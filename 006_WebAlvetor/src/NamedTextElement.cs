/*
 * Models a dictionary element with two optional string keys, a name and a text value, and passes
 * them to a content visitor. Loading requires a DictAtom, and the loading constructors throw on
 * failure. The class is not sealed and keeps no cached children, so ResetElements only calls the
 * base.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;
using System.Collections.Generic;

#nullable disable
internal class NamedTextElement : Element
{
  public NamedTextElement()
  {
  }

  public NamedTextElement(Atom a, IndirectObject b)
    : this()
  {
    if (!this.Initialize(a, b))
      throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
  }

  public NamedTextElement(IndirectObject a)
    : this()
  {
    if (!this.Initialize(a))
      throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
  }

  /// <summary>
  /// The default constructor here sets no ownership, so Default keeps whatever the base chose.
  /// </summary>
  public NamedTextElement(Element a, CreateMode b = CreateMode.Default)
    : this()
  {
    if (b == CreateMode.Shallow)
      this.SetOwnsAtom(true);
    if (b == CreateMode.Deep)
      this.SetOwnsAtom(false);
    this.AttachDocument(a.GetDocument());
  }

  public override bool Initialize(Atom a, IndirectObject b)
    => base.Initialize(a, b) && this.GetAtom() is DictAtom;

  internal override void CollectKeys(List<string> a)
  {
    base.CollectKeys(a);
    a.AddRange(new string[1]
    {
      ManifestStrings.ResolveString(-42045496)
    });
  }

  public override ElementFlags GetKeyKind(string a)
  {
    ElementFlags kind = base.GetKeyKind(a);
    if (kind != 0)
      return kind;
    if (a == ManifestStrings.ResolveString(-42045466) || a == ManifestStrings.ResolveString(-42045496))
      kind = ElementFlags.Optional;
    return kind;
  }

  public override void Accept(ContentVisitor a)
  {
    try
    {
      if (!a.BeginElement(this))
        return;
      base.Accept(a);
      this.SetVisitor(a);
      a.BeginKey(ManifestStrings.ResolveString(-42045466));
      string name = this.GetTextName();
      // A null name, or a name equal to the one resolved constant, is skipped without opening a
      // block.
      if (!(name == ManifestStrings.ResolveString(-42018350)) && name != null)
        a.ProcessOperator(name);
      a.BeginKey(ManifestStrings.ResolveString(-42045496));
      string textValue = this.GetTextValue();
      // A missing text value opens an empty block; a value equal to any of three resolved
      // constants is skipped, and every other value goes to ProcessOperator.
      if (textValue == null)
        a.BeginBlock();
      if (!(textValue == ManifestStrings.ResolveString(-42055035)) && !(textValue == ManifestStrings.ResolveString(-42070790)) && !(textValue == ManifestStrings.ResolveString(-42046231)) && textValue != null)
        a.ProcessOperator(textValue);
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

  public string GetTextName() => this.GetStringValue(ManifestStrings.ResolveString(-42045466));

  public void SetTextName(string a) => this.SetStringValue(ManifestStrings.ResolveString(-42045466), a);

  public string GetTextValue() => this.GetStringValue(ManifestStrings.ResolveString(-42045496));

  public void SetTextValue(string a) => this.SetStringValue(ManifestStrings.ResolveString(-42045496), a);

  public override void ResetElements() => base.ResetElements();
}
