/*
 * Exposes a group element with two extra keys of Boolean kind, one read through GetKind and one
 * through the caption accessors, and replays them to a ContentVisitor after the base keys. The
 * constructors either bind the element to an atom and closure, throwing ArgumentException when
 * Initialize fails, or attach it to another element's document.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.IG.Atoms;

internal sealed class CaptionElement : GroupElement15
{
  public CaptionElement() {}
  public CaptionElement(WebAlvetor.IG.Atoms.Atom rule, IndirectObject closure) :this()
  {
    if (this.Initialize(rule, closure) == false) {throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));}
  }
  public CaptionElement(IndirectObject closure) :this()
  {
    if (this.Initialize(closure) == false) {throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));}
  }
  public CaptionElement(WebAlvetor.IG.Elements.Element elementToCopy, CreateMode flags = CreateMode.Dependent) :this()
  {
    // Dependent, the default, matches neither test and leaves atom ownership unchanged; only the
    // document of elementToCopy is taken, not its key values.
    if (flags == CreateMode.AllowBackingLinks) {SetOwnsAtom(true);} if (flags == CreateMode.DisallowBackingLinks) {SetOwnsAtom(false);}
    this.AttachDocument(elementToCopy.GetDocument());
  }
  internal override void CollectKeys(System.Collections.Generic.List<string> _s)
  {
    base.CollectKeys(_s);
    _s.AddRange(new string[]{ManifestStrings.ResolveString(-42045496), ManifestStrings.ResolveString(-42059125)});
  }
  public override ElementFlags GetKeyKind(string name)
  {
    var rv = base.GetKeyKind(name);
    // A kind from the base wins, so these two keys are classified here only when the base reports
    // Empty for them.
    if (rv != ElementFlags.Empty) {return rv;}
    if (name == ManifestStrings.ResolveString(-42045496)) {return ElementFlags.Boolean;}
    if (name == ManifestStrings.ResolveString(-42059125)) {return ElementFlags.Boolean;}
    return rv;
  }
  public override void Accept(ContentVisitor _Parser)
  {
    try
    {
      // Returning here still runs the finally block, so SetVisitor(null) and EndElement are called
      // even when the visitor declines the element.
      if (_Parser.BeginElement(this) == false) {return;}
      base.Accept(_Parser);
      SetVisitor(_Parser);
      _Parser.BeginKey(ManifestStrings.ResolveString(-42045496));
      string kind = GetKind();
      // A missing value opens an empty block; a present value is forwarded as an operator unless
      // it equals the one excluded string, in which case only BeginKey is emitted.
      if (kind == null) {_Parser.BeginBlock();}
      if (kind != ManifestStrings.ResolveString(-42070278) && kind != null) {_Parser.ProcessOperator(kind);}
      _Parser.BeginKey(ManifestStrings.ResolveString(-42059125));
      string caption = GetCaption();
      if (caption == null) {_Parser.BeginBlock();}
      // Same pattern for the caption, with four excluded values instead of one.
      if (caption != ManifestStrings.ResolveString(-42020232)
        && caption != ManifestStrings.ResolveString(-42020277)
        && caption != ManifestStrings.ResolveString(-42020262)
        && caption != ManifestStrings.ResolveString(-42020182)
        && caption != null)
      {
        _Parser.ProcessOperator(caption);
      }
      return;
    }
    catch (System.Exception _Err16)
    {
      // Errors go to the visitor instead of being rethrown, so Accept returns normally and skips
      // any keys after the failing one.
      _Parser.ReportError(this, _Err16);
    }
    finally
    {
      SetVisitor(null);
      _Parser.EndElement(this);
    }
  }
  public  string GetCaption()
  {
    return GetStringValue(ManifestStrings.ResolveString(-42059125));
  }
  public  void SetCaption(string _A)
  {
    SetStringValue(ManifestStrings.ResolveString(-42059125), _A);
  }
  public override void ResetElements()
  {
    base.ResetElements();
  }
}
