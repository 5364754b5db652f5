/*
 * Models an element backed by an AtomDictionary with nine attribute keys. Six keys are read as
 * nullable doubles through alhf and written through alhg, and three are read as strings through
 * alhh and written through alhi. ResolveKey reports each key as an attribute once the base class
 * has no answer. Visit walks the same nine keys in the same order, naming each one to the writer
 * before its getter runs. The constructors either check an atom against IsValidFor or take a
 * parent, optionally calling algc first.
 */
using System;
using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

internal sealed class BoxSpacingElement : Element
{
  public BoxSpacingElement() { }
  /// <summary>
  /// Throws ArgumentException, with a message from the string table, when IsValidFor rejects the
  /// atom in this parse context.
  /// </summary>
  public BoxSpacingElement(Atom element, ParseContext source) : this() { if (!IsValidFor(element, source)) throw new ArgumentException(StringTable.adwg(1990498551)); }
  public BoxSpacingElement(ParseContext source) : this() { if (!IsValidFor(source)) throw new ArgumentException(StringTable.adwg(1990500139)); }
  /// <summary>
  /// InitMode.Include calls algc(true) and InitMode.Exclude calls algc(false). InitMode.Default
  /// makes neither call. In every case the parent's algm() result is then passed to
  /// __ne206b58d82add01ce440cdd3.
  /// </summary>
  public BoxSpacingElement(Element parent, InitMode state = InitMode.Default) : this()
  {
    if (state == InitMode.Include) algc(true);
    if (state == InitMode.Exclude) algc(false);
    __ne206b58d82add01ce440cdd3(parent.algm());
  }
  /// <summary>
  /// Passes only if the base check passes and algo() is an AtomDictionary. The &amp;&amp; stops at
  /// a failed base check, so algo() is not consulted then.
  /// </summary>
  public override bool IsValidFor(Atom element, ParseContext source)
  {
    return base.IsValidFor(element, source) && algo() is AtomDictionary;
  }

  /// <summary>
  /// The base class answers first, and any result other than ElementFlags.None is returned
  /// unchanged, so a key the base knows is never reclassified here. A key outside the nine listed
  /// falls through as None.
  /// </summary>
  public override ElementFlags ResolveKey(string element)
  {
    ElementFlags a = base.ResolveKey(element);
    if (a != ElementFlags.None) return a;
    if (element == StringTable.adwg(1990484541))
      a = ElementFlags.Attribute;
    else if (element == StringTable.adwg(1990484551))
      a = ElementFlags.Attribute;
    else if (element == StringTable.adwg(1990484593))
      a = ElementFlags.Attribute;
    else if (element == StringTable.adwg(1990484553))
      a = ElementFlags.Attribute;
    else if (element == StringTable.adwg(1990484563))
      a = ElementFlags.Attribute;
    else if (element == StringTable.adwg(1990484602))
      a = ElementFlags.Attribute;
    else if (element == StringTable.adwg(1990484581))
      a = ElementFlags.Attribute;
    else if (element == StringTable.adwg(1990484591))
      a = ElementFlags.Attribute;
    else if (element == StringTable.adwg(1990484611))
      a = ElementFlags.Attribute;
    return a;
  }

  /// <summary>
  /// If the writer's first call returns false for this element, Visit returns at once, yet the
  /// finally block still runs. An exception raised inside is handed to the writer together with
  /// this element instead of propagating.
  /// </summary>
  public override void Visit(ElementWriter result)
  {
    try
    {
      if (result.__n44b977c5a62e178b77d1971d((Element)this) == false) return;
      base.Visit(result);

      algk(result);

      // Each key is named to the writer before its getter is called, so the writer has that key
      // current if reading the value fails.
      result.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484541));
      GetOffsetX();
      result.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484551));
      GetOffsetY();
      result.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484593));
      GetLabel();
      result.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484553));
      GetScaleX();
      result.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484563));
      GetScaleY();
      result.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484602));
      GetKey();
      result.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484581));
      GetWeight();
      result.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484591));
      GetRadius();
      result.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990484611));
      GetTag();
    }
    catch (Exception ex) { result.__n5af374e949600c2c55db5594(this, ex); }
    finally
    {
      // Runs in finally so the writer set by algk(result) is cleared after an early return, an
      // exception or a normal finish alike.
      algk(null);
      result.__nc727bfa483894b81e42e2a03(this);
    }
  }

  /// <summary>
  /// The offsets, scales, weight and radius are typed double?, so null is a possible value for each
  /// of them.
  /// </summary>
  public double? GetOffsetX() { return alhf(StringTable.adwg(1990484541)); }
  public void SetOffsetX(double? value) { alhg(StringTable.adwg(1990484541), value); }

  public double? GetOffsetY() { return alhf(StringTable.adwg(1990484551)); }
  public void SetOffsetY(double? value) { alhg(StringTable.adwg(1990484551), value); }

  public string GetLabel() { return alhh(StringTable.adwg(1990484593)); }
  public void SetLabel(string value) { alhi(StringTable.adwg(1990484593), value); }

  public double? GetScaleX() { return alhf(StringTable.adwg(1990484553)); }
  public void SetScaleX(double? value) { alhg(StringTable.adwg(1990484553), value); }

  public double? GetScaleY() { return alhf(StringTable.adwg(1990484563)); }
  public void SetScaleY(double? value) { alhg(StringTable.adwg(1990484563), value); }

  public string GetKey() { return alhh(StringTable.adwg(1990484602)); }
  public void SetKey(string value) { alhi(StringTable.adwg(1990484602), value); }

  public double? GetWeight() { return alhf(StringTable.adwg(1990484581)); }
  public void SetWeight(double? value) { alhg(StringTable.adwg(1990484581), value); }

  public double? GetRadius() { return alhf(StringTable.adwg(1990484591)); }
  public void SetRadius(double? value) { alhg(StringTable.adwg(1990484591), value); }

  public string GetTag() { return alhh(StringTable.adwg(1990484611)); }
  public void SetTag(string value) { alhi(StringTable.adwg(1990484611), value); }

  /// <summary>
  /// Only the base release runs, because this class declares no fields of its own to drop.
  /// </summary>
  public override void Release()
  {
    base.Release();
  }
}
