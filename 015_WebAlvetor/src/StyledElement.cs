/*
 * Defines an element that is valid only when algo() yields an AtomDictionary. It carries a string
 * name and a nullable integer level and depth, each read and written through base helpers under a
 * table-string key. Write emits each key and writes its value only under a condition, reports
 * exceptions to the writer and always runs the cleanup.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;

sealed class StyledElement : Element
{
  public StyledElement() { }

  /// <summary>Initializes this <see cref="StyledElement"/> from the given <see cref="Atom"/>.</summary>
  /// <exception cref="ArgumentException">Thrown if <paramref name="atom"/> doesn't match this element's expected form.</exception>
  public StyledElement(Atom atom, ParseContext context) : this()
  {
    // Throws when the atom fails the base check or when algo() is not an AtomDictionary, as
    // IsValidFor decides.
    if(!IsValidFor(atom, context)) throw new ArgumentException(StringTable.adwg(1990498551));
  }

  /// <summary>Initializes this <see cref="StyledElement"/> from the given <see cref="ParseContext"/>.</summary>
  /// <exception cref="ArgumentException">Thrown if <paramref name="context"/> doesn't match this element's expected form.</exception>
  public StyledElement(ParseContext context) : this()
  {
    if(!IsValidFor(context)) throw new ArgumentException(StringTable.adwg(1990500139));
  }

  public StyledElement(Element elem, InitMode mode = InitMode.None) : this()
  {
    // Only the two deduplicating modes call algc, with true or false respectively. InitMode.None
    // skips the call before elem.algm() is passed on.
    if(mode == InitMode.DeduplicateAndReturnExisting) algc(true);
    if(mode == InitMode.DeduplicateAndCreateIfNeeded) algc(false);
    __ne206b58d82add01ce440cdd3(elem.algm());
  }

  public override bool IsValidFor(Atom atom, ParseContext context)
  {
    return base.IsValidFor(atom, context) && (object)algo() is AtomDictionary;
  }

  internal override void CollectNames(List<string> list)
  {
    base.CollectNames(list);
    list.AddRange(new[] { StringTable.adwg(1990497220) });
  }

  public override ElementFlags ResolveKind(string name)
  {
    ElementFlags type = base.ResolveKind(name);
    // A kind the base class recognises wins. Otherwise each of the three property keys maps to
    // String, so level and depth also resolve as String despite their integer accessors.
    if(type != ElementFlags.None) return type;

    if(name == StringTable.adwg(1990524616) || name == StringTable.adwg(1990497220) || name == StringTable.adwg(1990524359))
    {
      type = ElementFlags.String;
    }

    return type;
  }

  public override void Write(ElementWriter a)
  {
    try
    {
      // When the writer rejects this element, the method returns early, but the finally block
      // still clears algk and calls the writer's closing method.
      if(!a.__n44b977c5a62e178b77d1971d(this)) return;
      base.Write(a);

      algk(a);

      a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
      string name = GetName();
      // The name is emitted only when it is non-null and differs from one table string.
      if(name != StringTable.adwg(1990482797) && name != null) a.__nb37deacc37298ade0c624e89(name);

      a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497220));
      int? value = GetLevel();
      if(value == null) a.__n939bf9a9f8b22deef6899a7c();
      if(value < 1) a.__nb37deacc37298ade0c624e89(value.ToString());

      a.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524359));
      GetDepth();
    }
    catch(Exception exi) { a.__n5af374e949600c2c55db5594(this, exi); }
    finally
    {
      // This clears the writer handed to algk earlier, so it runs even after an early return or an
      // exception.
      algk(null);
      a.__nc727bfa483894b81e42e2a03(this);
    }
  }

  public string GetName()
  {
    return alhb(StringTable.adwg(1990524616));
  }

  public void SetName(string value)
  {
    alhc(StringTable.adwg(1990524616), value);
  }

  public int? GetLevel()
  {
    return alhd(StringTable.adwg(1990497220));
  }

  public void SetLevel(int? value)
  {
    alhe(StringTable.adwg(1990497220), value);
  }

  public int? GetDepth()
  {
    return alhd(StringTable.adwg(1990524359));
  }

  public void SetDepth(int? value)
  {
    alhe(StringTable.adwg(1990524359), value);
  }

  public override void Reset() { base.Reset(); }
}
