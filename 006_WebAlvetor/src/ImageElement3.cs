/*
 * Wraps a dictionary atom as an image element with twenty integer keys, one Boolean key and one
 * name key, each read and written by key through the base class's typed value helpers. Initialize
 * accepts only a DictAtom, so the atom-based constructor throws ArgumentException for any other
 * atom, while the copy constructor only sets ownership and attaches to the other element's
 * document. GetKeyKind classifies the same twenty-two keys, and Accept replays them to a
 * ContentVisitor in a fixed order between BeginElement and EndElement.
 */
using System;
using WebAlvetor.IG.Atoms;

internal sealed class ImageElement3 : WebAlvetor.IG.Elements.Element
{
  public ImageElement3() {}
  public ImageElement3(WebAlvetor.IG.Atoms.Atom rule, IndirectObject closure) :this()
  {
    if (this.Initialize(rule, closure) == false) {throw new System.ArgumentException(ManifestStrings.ResolveString(-42071591));}
  }
  public ImageElement3(IndirectObject closure) :this()
  {
    if (this.Initialize(closure) == false) {throw new System.ArgumentException(ManifestStrings.ResolveString(-42070523));}
  }
  public ImageElement3(WebAlvetor.IG.Elements.Element elementToCopy, CreateMode flags = CreateMode.Dependent) :this()
  {
    // CreateMode.Dependent matches neither test, leaving atom ownership at its default; no key
    // values are taken from elementToCopy.
    if (flags == CreateMode.AllowBackingLinks) {SetOwnsAtom(true);} if (flags == CreateMode.DisallowBackingLinks) {SetOwnsAtom(false);}
    this.AttachDocument(elementToCopy.GetDocument());
  }
  public override bool Initialize(WebAlvetor.IG.Atoms.Atom a, IndirectObject b)
  {
    // The type test runs only when the base check succeeds; a non-dictionary atom makes the result
    // false even when the base accepted it.
    return base.Initialize(a,b) && GetAtom() is DictAtom;
  }
  public override ElementFlags GetKeyKind(string name)
  {
    var rv = base.GetKeyKind(name);
    if (rv != ElementFlags.Empty) {return rv;}
    // A null name with no kind from the base returns Empty without comparing it to any key.
    if (name == null) {return rv;}
    // Three keys report Number; they are the keys read by GetIntSlot04, GetIntSlot05 and
    // GetIntSlot12.
    if (name == ManifestStrings.ResolveString(-42017924)
      || name == ManifestStrings.ResolveString(-42017981)
      || name == ManifestStrings.ResolveString(-42018771))
    {
      return ElementFlags.Number;
    }
    // The other nineteen keys, covering the remaining seventeen int slots, GetFlag and GetLabel,
    // report Boolean; any name outside both lists falls through as Empty. A new key needs an entry
    // here and a step in Accept.
    if (name == ManifestStrings.ResolveString(-42018105)
      || name == ManifestStrings.ResolveString(-42017993)
      || name == ManifestStrings.ResolveString(-42017937)
      || name == ManifestStrings.ResolveString(-42017883)
      || name == ManifestStrings.ResolveString(-42018001)
      || name == ManifestStrings.ResolveString(-42018021)
      || name == ManifestStrings.ResolveString(-42017849)
      || name == ManifestStrings.ResolveString(-42018764)
      || name == ManifestStrings.ResolveString(-42018707)
      || name == ManifestStrings.ResolveString(-42018785)
      || name == ManifestStrings.ResolveString(-42018701)
      || name == ManifestStrings.ResolveString(-42017919)
      || name == ManifestStrings.ResolveString(-42017962)
      || name == ManifestStrings.ResolveString(-42018751)
      || name == ManifestStrings.ResolveString(-42018729)
      || name == ManifestStrings.ResolveString(-42018651)
      || name == ManifestStrings.ResolveString(-42017813)
      || name == ManifestStrings.ResolveString(-42017795)
      || name == ManifestStrings.ResolveString(-42018677))
    {
      return ElementFlags.Boolean;
    }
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
      // The visitor is set only after base.Accept returns and is cleared in finally, so it is
      // attached for exactly the keys below.
      SetVisitor(_Parser);
      // Each BeginKey is followed by the getter for the same key, and the getter's result is
      // discarded, so each read counts only through what it does while the visitor is attached.
      // Keys go out in slot order 01 to 20, which is not the order GetKeyKind lists them in.
      _Parser.BeginKey(ManifestStrings.ResolveString(-42018105));
      GetIntSlot01();
      _Parser.BeginKey(ManifestStrings.ResolveString(-42017993));
      GetIntSlot02();
      _Parser.BeginKey(ManifestStrings.ResolveString(-42017937));
      GetIntSlot03();
      _Parser.BeginKey(ManifestStrings.ResolveString(-42017924));
      GetIntSlot04();
      _Parser.BeginKey(ManifestStrings.ResolveString(-42017981));
      GetIntSlot05();
      _Parser.BeginKey(ManifestStrings.ResolveString(-42017883));
      GetIntSlot06();
      _Parser.BeginKey(ManifestStrings.ResolveString(-42018001));
      GetIntSlot07();
      _Parser.BeginKey(ManifestStrings.ResolveString(-42017919));
      GetIntSlot08();
      _Parser.BeginKey(ManifestStrings.ResolveString(-42017813));
      GetIntSlot09();
      _Parser.BeginKey(ManifestStrings.ResolveString(-42018021));
      GetIntSlot10();
      _Parser.BeginKey(ManifestStrings.ResolveString(-42017849));
      GetIntSlot11();
      _Parser.BeginKey(ManifestStrings.ResolveString(-42018771));
      GetIntSlot12();
      _Parser.BeginKey(ManifestStrings.ResolveString(-42018764));
      GetIntSlot13();
      _Parser.BeginKey(ManifestStrings.ResolveString(-42018785));
      GetIntSlot14();
      _Parser.BeginKey(ManifestStrings.ResolveString(-42018707));
      GetIntSlot15();
      _Parser.BeginKey(ManifestStrings.ResolveString(-42018701));
      GetIntSlot16();
      _Parser.BeginKey(ManifestStrings.ResolveString(-42017962));
      GetIntSlot17();
      _Parser.BeginKey(ManifestStrings.ResolveString(-42018751));
      GetIntSlot18();
      _Parser.BeginKey(ManifestStrings.ResolveString(-42018729));
      GetIntSlot19();
      _Parser.BeginKey(ManifestStrings.ResolveString(-42018651));
      GetIntSlot20();
      _Parser.BeginKey(ManifestStrings.ResolveString(-42017795));
      // The Boolean and name keys are visited last, after all twenty int slots.
      GetFlag();
      _Parser.BeginKey(ManifestStrings.ResolveString(-42018677));
      GetLabel();
      return;
    }
    catch (System.Exception _Err12)
    {
      // A failure at any key is reported and ends the walk; later keys are not visited and the
      // exception is not rethrown.
      _Parser.ReportError(this, _Err12);
    }
    finally
    {
      SetVisitor(null);
      _Parser.EndElement(this);
    }
  }
  /// <summary>
  /// Each numbered getter and setter pair works on one fixed key, the same key Accept names before
  /// calling that getter; changing a key means changing the pair, GetKeyKind and Accept together.
  /// The key string is resolved again on every call.
  /// </summary>
  public  System.Nullable<int> GetIntSlot01()
  {
    return GetIntValue(ManifestStrings.ResolveString(-42018105));
  }
  /// <summary>
  /// The value is passed on as a nullable int, so a caller can hand the base helper an absent value
  /// as well as a number.
  /// </summary>
  public  void SetIntSlot01(System.Nullable<int> _A)
  {
    SetIntValue(ManifestStrings.ResolveString(-42018105), _A);
  }
  public  System.Nullable<int> GetIntSlot02()
  {
    return GetIntValue(ManifestStrings.ResolveString(-42017993));
  }
  public  void SetIntSlot02(System.Nullable<int> _A)
  {
    SetIntValue(ManifestStrings.ResolveString(-42017993), _A);
  }
  public  System.Nullable<int> GetIntSlot03()
  {
    return GetIntValue(ManifestStrings.ResolveString(-42017937));
  }
  public  void SetIntSlot03(System.Nullable<int> _A)
  {
    SetIntValue(ManifestStrings.ResolveString(-42017937), _A);
  }
  public  System.Nullable<int> GetIntSlot04()
  {
    return GetIntValue(ManifestStrings.ResolveString(-42017924));
  }
  public  void SetIntSlot04(System.Nullable<int> _A)
  {
    SetIntValue(ManifestStrings.ResolveString(-42017924), _A);
  }
  public  System.Nullable<int> GetIntSlot05()
  {
    return GetIntValue(ManifestStrings.ResolveString(-42017981));
  }
  public  void SetIntSlot05(System.Nullable<int> _A)
  {
    SetIntValue(ManifestStrings.ResolveString(-42017981), _A);
  }
  public  System.Nullable<int> GetIntSlot06()
  {
    return GetIntValue(ManifestStrings.ResolveString(-42017883));
  }
  public  void SetIntSlot06(System.Nullable<int> _A)
  {
    SetIntValue(ManifestStrings.ResolveString(-42017883), _A);
  }
  public  System.Nullable<int> GetIntSlot07()
  {
    return GetIntValue(ManifestStrings.ResolveString(-42018001));
  }
  public  void SetIntSlot07(System.Nullable<int> _A)
  {
    SetIntValue(ManifestStrings.ResolveString(-42018001), _A);
  }
  public  System.Nullable<int> GetIntSlot08()
  {
    return GetIntValue(ManifestStrings.ResolveString(-42017919));
  }
  public  void SetIntSlot08(System.Nullable<int> _A)
  {
    SetIntValue(ManifestStrings.ResolveString(-42017919), _A);
  }
  public  System.Nullable<int> GetIntSlot09()
  {
    return GetIntValue(ManifestStrings.ResolveString(-42017813));
  }
  public  void SetIntSlot09(System.Nullable<int> _A)
  {
    SetIntValue(ManifestStrings.ResolveString(-42017813), _A);
  }
  public  System.Nullable<int> GetIntSlot10()
  {
    return GetIntValue(ManifestStrings.ResolveString(-42018021));
  }
  public  void SetIntSlot10(System.Nullable<int> _A)
  {
    SetIntValue(ManifestStrings.ResolveString(-42018021), _A);
  }
  public  System.Nullable<int> GetIntSlot11()
  {
    return GetIntValue(ManifestStrings.ResolveString(-42017849));
  }
  public  void SetIntSlot11(System.Nullable<int> _A)
  {
    SetIntValue(ManifestStrings.ResolveString(-42017849), _A);
  }
  public  System.Nullable<int> GetIntSlot12()
  {
    return GetIntValue(ManifestStrings.ResolveString(-42018771));
  }
  public  void SetIntSlot12(System.Nullable<int> _A)
  {
    SetIntValue(ManifestStrings.ResolveString(-42018771), _A);
  }
  public  System.Nullable<int> GetIntSlot13()
  {
    return GetIntValue(ManifestStrings.ResolveString(-42018764));
  }
  public  void SetIntSlot13(System.Nullable<int> _A)
  {
    SetIntValue(ManifestStrings.ResolveString(-42018764), _A);
  }
  public  System.Nullable<int> GetIntSlot14()
  {
    return GetIntValue(ManifestStrings.ResolveString(-42018785));
  }
  public  void SetIntSlot14(System.Nullable<int> _A)
  {
    SetIntValue(ManifestStrings.ResolveString(-42018785), _A);
  }
  public  System.Nullable<int> GetIntSlot15()
  {
    return GetIntValue(ManifestStrings.ResolveString(-42018707));
  }
  public  void SetIntSlot15(System.Nullable<int> _A)
  {
    SetIntValue(ManifestStrings.ResolveString(-42018707), _A);
  }
  public  System.Nullable<int> GetIntSlot16()
  {
    return GetIntValue(ManifestStrings.ResolveString(-42018701));
  }
  public  void SetIntSlot16(System.Nullable<int> _A)
  {
    SetIntValue(ManifestStrings.ResolveString(-42018701), _A);
  }
  public  System.Nullable<int> GetIntSlot17()
  {
    return GetIntValue(ManifestStrings.ResolveString(-42017962));
  }
  public  void SetIntSlot17(System.Nullable<int> _A)
  {
    SetIntValue(ManifestStrings.ResolveString(-42017962), _A);
  }
  public  System.Nullable<int> GetIntSlot18()
  {
    return GetIntValue(ManifestStrings.ResolveString(-42018751));
  }
  public  void SetIntSlot18(System.Nullable<int> _A)
  {
    SetIntValue(ManifestStrings.ResolveString(-42018751), _A);
  }
  public  System.Nullable<int> GetIntSlot19()
  {
    return GetIntValue(ManifestStrings.ResolveString(-42018729));
  }
  public  void SetIntSlot19(System.Nullable<int> _A)
  {
    SetIntValue(ManifestStrings.ResolveString(-42018729), _A);
  }
  public  System.Nullable<int> GetIntSlot20()
  {
    return GetIntValue(ManifestStrings.ResolveString(-42018651));
  }
  public  void SetIntSlot20(System.Nullable<int> _A)
  {
    SetIntValue(ManifestStrings.ResolveString(-42018651), _A);
  }
  /// <summary>
  /// Read and written through the Boolean helpers, so this value is a nullable bool rather than a
  /// nullable int.
  /// </summary>
  public  System.Nullable<bool> GetFlag()
  {
    return GetBoolValue(ManifestStrings.ResolveString(-42017795));
  }
  public  void SetFlag(System.Nullable<bool> _A)
  {
    SetBoolValue(ManifestStrings.ResolveString(-42017795), _A);
  }
  /// <summary>
  /// Read and written as a name value through GetNameValue and SetNameValue, not through the plain
  /// string helpers the caption element uses.
  /// </summary>
  public  string GetLabel()
  {
    return GetNameValue(ManifestStrings.ResolveString(-42018677));
  }
  public  void SetLabel(string _A)
  {
    SetNameValue(ManifestStrings.ResolveString(-42018677), _A);
  }
  /// <summary>
  /// Adds nothing to the base reset: this class has no fields of its own, and all its values are
  /// reached by key through the base helpers.
  /// </summary>
  public override void ResetElements()
  {
    base.ResetElements();
  }

}
