/*
 * Heading element built on LabelElement3, storing a level and a second label under string keys. It
 * can be created empty, from an atom and an entry, or from an entry alone, throwing
 * ArgumentException when initialization fails; or in another element's document. Accept writes the
 * label, level and second label to a visitor, each only when it differs from its default values.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class HeadingElement : LabelElement3
{
  public HeadingElement()
  {
  }

  public HeadingElement(Atom atom, IndirectObject entry)
    : this()
  {
    if (!this.Initialize(atom, entry))
      throw new ArgumentException(ManifestStrings.ResolveString(-42071591));
  }

  public HeadingElement(IndirectObject entry)
    : this()
  {
    if (!this.Initialize(entry))
      throw new ArgumentException(ManifestStrings.ResolveString(-42070523));
  }

  public HeadingElement(Element element, CreateMode mode = 0)
    : this()
  {
    // Mode 1 turns atom ownership on and mode 2 turns it off; mode 0 leaves it as the base class
    // set it.
    if (mode == (CreateMode) 1)
      this.SetOwnsAtom(true);
    if (mode == (CreateMode) 2)
      this.SetOwnsAtom(false);
    this.AttachDocument(element.GetDocument());
  }

  public override ElementFlags GetKeyKind(string key)
  {
    ElementFlags kind = base.GetKeyKind(key);
    // An answer from the base class wins; only keys it leaves unclassified are checked against
    // this class's three keys.
    if (kind != 0)
      return kind;
    if (key == ManifestStrings.ResolveString(-42045466) || key == ManifestStrings.ResolveString(-42071027) || key == ManifestStrings.ResolveString(-42073366))
      kind = (ElementFlags) 1;
    return kind;
  }

  public override void Accept(ContentVisitor visitor)
  {
    try
    {
      // Returning here still runs the finally block, so EndElement is called even when
      // BeginElement declined.
      if (!visitor.BeginElement(this))
        return;
      base.Accept(visitor);
      this.SetVisitor(visitor);
      // Each key is announced with BeginKey even when its value is then skipped.
      visitor.BeginKey(ManifestStrings.ResolveString(-42045466));
      string label = this.GetLabel();
      if (label != ManifestStrings.ResolveString(-42010819) && label != null)
        visitor.ProcessOperator(label);
      visitor.BeginKey(ManifestStrings.ResolveString(-42071027));
      System.Nullable<int> level = this.GetLevel();
      System.Nullable<int> current = level;
      int limit = 1;
      // A missing level and levels 1 to 3 are not written: level 5 is written as "5", level 2 not
      // at all.
      if (current.GetValueOrDefault() < limit & current.HasValue)
        visitor.ProcessOperator(level.ToString());
      current = level;
      limit = 3;
      if (current.GetValueOrDefault() > limit & current.HasValue)
        visitor.ProcessOperator(level.ToString());
      visitor.BeginKey(ManifestStrings.ResolveString(-42073366));
      string label3 = this.GetLabel3();
      if (!(label3 == ManifestStrings.ResolveString(-42010873)) && !(label3 == ManifestStrings.ResolveString(-42061333)) && label3 != null)
        visitor.ProcessOperator(label3);
    }
    catch (Exception ex)
    {
      // Errors go to the visitor and are not rethrown; the finally block still clears the visitor
      // and ends the element.
      visitor.ReportError(this, ex);
    }
    finally
    {
      this.SetVisitor(null);
      visitor.EndElement(this);
    }
  }

  public System.Nullable<int> GetLevel() => this.GetIntValue(ManifestStrings.ResolveString(-42071027));

  public void SetLevel(System.Nullable<int> value) => this.SetIntValue(ManifestStrings.ResolveString(-42071027), value);

  public string GetLabel3() => this.GetStringValue(ManifestStrings.ResolveString(-42073366));

  public void SetLabel3(string value) => this.SetStringValue(ManifestStrings.ResolveString(-42073366), value);

  public override void ResetElements()
  {
    base.ResetElements();
  }
}
