/*
 * Wraps a dictionary-backed text style with twelve keyed values. Two strings go through alhb/alhc,
 * one string through alhh/alhi, and nine doubles through alhf/alhg. LookupAttribute marks ten tags
 * Inherited and two Known, CollectNames lists ten of the keys, and WriteTo visits all twelve tags
 * in a fixed order. For several values, WriteTo makes an extra writer call when the value is
 * absent. For two strings, it passes the value on unless it is null or one of a few table strings.
 * Reset only resets the base, because the class holds no fields.
 */
#pragma warning disable

using System;
using System.Collections.Generic;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;


internal sealed class TextRunStyle : Element
  {

  /// <summary>Instantiates a new instance of this wrapper.</summary>
  ///
  public TextRunStyle() : base() {}

  /// <summary>Instantiates a new instance of this wrapper.</summary>
  ///
  /// <param name="atom">The base atom this element was decoded from.</param>
  /// <param name="context">The context within which this element is being decoded.</param>

  public TextRunStyle( Atom atom , ParseContext context ) : this()
  {

  if( !CanAdopt(atom,context) ) { throw new ArgumentException(StringTable.adwg(1990498551)); }

  }

  /// <summary>Instantiates a new instance of this wrapper.</summary>
  ///
  /// <param name="context">The context within which this element is being decoded.</param>

  public TextRunStyle( ParseContext context ) : this()
  {

  if( !__nd9102399f31803ef01d79549(context) ) { throw new ArgumentException(StringTable.adwg(1990500139)); }

  }

  /// <summary>Decodes a new instance of this wrapper.</summary>
  ///
  /// <param name="element">The element to decode from.</param>
  /// <param name="mode">How the element's value is to be decoded.</param>

  public TextRunStyle( Element element , InitMode mode = default ) : this()
  {

  // override mode

  if( mode==InitMode.Enabled ) { algc(true); }
  if( mode==InitMode.Disabled ) { algc(false); }

  // transfer

  __ne206b58d82add01ce440cdd3( element.algm() );

  }

  public override bool CanAdopt( Atom atom , ParseContext context )
  {

  // Adoption needs base acceptance first and then a dictionary atom, the same rule as the sibling
  // wrappers.
  return base.CanAdopt(atom,context) && algo() is AtomDictionary;

  }

  internal override void CollectNames( List<string> catalog )
  {

  base.CollectNames(catalog);

  // These ten keys leave out the Indent and FontFamily tags, which LookupAttribute still
  // recognises as Inherited.
  catalog.AddRange(new string[]
    {
    StringTable.adwg(1990524616),
    StringTable.adwg(1990496619),
    StringTable.adwg(1990477762),
    StringTable.adwg(1990504587),
    StringTable.adwg(1990504607),
    StringTable.adwg(1990477778),
    StringTable.adwg(1990477794),
    StringTable.adwg(1990477811),
    StringTable.adwg(1990477317),
    StringTable.adwg(1990477328),
    });

  }

  public override ElementFlags LookupAttribute( string tag )
  {

  ElementFlags ret = base.LookupAttribute(tag);
  // Base flags win. Otherwise a tag in the list below gets its flag, and any other tag falls
  // through to return 0.
  if( ret!=0 ) { return ret; }

  if( tag==StringTable.adwg(1990524616) ) { return ElementFlags.Inherited; }
  if( tag==StringTable.adwg(1990496619) ) { return ElementFlags.Inherited; }
  if( tag==StringTable.adwg(1990477361) ) { return ElementFlags.Inherited; }
  if( tag==StringTable.adwg(1990477347) ) { return ElementFlags.Inherited; }
  if( tag==StringTable.adwg(1990477762) ) { return ElementFlags.Inherited; }
  if( tag==StringTable.adwg(1990504587) ) { return ElementFlags.Inherited; }
  if( tag==StringTable.adwg(1990504607) ) { return ElementFlags.Inherited; }
  if( tag==StringTable.adwg(1990477778) ) { return ElementFlags.Inherited; }
  if( tag==StringTable.adwg(1990477794) ) { return ElementFlags.Inherited; }
  if( tag==StringTable.adwg(1990477811) ) { return ElementFlags.Inherited; }
  // The Shadow and Tracking keys are the only ones reported as Known rather than Inherited.
  if( tag==StringTable.adwg(1990477317) ) { return ElementFlags.Known; }
  if( tag==StringTable.adwg(1990477328) ) { return ElementFlags.Known; }

  return ret;

  }

  public override void WriteTo( ElementWriter writer )
  {

  try {
    // An early return still runs the finally block, so the cleanup calls always happen.
    if( !writer.__n44b977c5a62e178b77d1971d(this) ) { return; }
    base.WriteTo(writer);
    algk(writer);
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
    string name = Name();
    // A null name gets the no-argument call and fails the next test, so null is never passed as a
    // string. A name equal to the table string reaches neither branch.
    if( name==null ) { writer.__n939bf9a9f8b22deef6899a7c(); }
    if( name!=StringTable.adwg(1990481978) && name!=null )
    {
    writer.__nb37deacc37298ade0c624e89(name);
    }
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496619));
    // Spacing, Size, Opacity, Padding and Margin each get the no-argument writer call only when
    // unset. Their values themselves are not passed.
    if( !Spacing().HasValue ) { writer.__n939bf9a9f8b22deef6899a7c(); }
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990477361));
    // Indent and FontFamily are read after their tags with no condition, and so are Border, Shadow
    // and Tracking later.
    Indent();
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990477347));
    FontFamily();
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990477762));
    string alignment = Alignment();
    if( alignment==null ) { writer.__n939bf9a9f8b22deef6899a7c(); }
    // Besides null, three table strings are excluded. Any other alignment string is passed as is,
    // and null already got the no-argument call above.
    if( alignment!=StringTable.adwg(1990477378) && alignment!=StringTable.adwg(1990477399) && alignment!=StringTable.adwg(1990477412) && alignment!=null )
    {
    writer.__nb37deacc37298ade0c624e89(alignment);
    }
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990504587));
    if( !Size().HasValue ) { writer.__n939bf9a9f8b22deef6899a7c(); }
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990504607));
    if( !Opacity().HasValue ) { writer.__n939bf9a9f8b22deef6899a7c(); }
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990477778));
    if( !Padding().HasValue ) { writer.__n939bf9a9f8b22deef6899a7c(); }
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990477794));
    if( !Margin().HasValue ) { writer.__n939bf9a9f8b22deef6899a7c(); }
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990477811));
    Border();
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990477317));
    Shadow();
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990477328));
    // An exception from any step goes to the writer with this element. The finally then calls
    // algk(null) and the closing writer call.
    Tracking();
    }catch( Exception e ) { writer.__n5af374e949600c2c55db5594(this,e); } finally { algk(null); writer.__nc727bfa483894b81e42e2a03(this); }
  }

  public string Name()
  {
  // Name and Alignment read through alhb/alhc, unlike FontFamily, which uses alhh/alhi.
  return alhb(StringTable.adwg(1990524616));
  }

  public void SetName( string value)
  {
  alhc(StringTable.adwg(1990524616),value);
  }

  public double? Spacing()
  {
  // Each double accessor passes its own key to alhf or alhg, and that key matches the tag WriteTo
  // writes for the value.
  return alhf(StringTable.adwg(1990496619));
  }

  public void SetSpacing( double? value)
  {
  alhg(StringTable.adwg(1990496619),value);
  }

  public double? Indent()
  {
  return alhf(StringTable.adwg(1990477361));
  }

  public void SetIndent( double? value)
  {
  alhg(StringTable.adwg(1990477361),value);
  }

  public string FontFamily()
  {
  return alhh(StringTable.adwg(1990477347));
  }

  public void SetFontFamily( string value)
  {
  alhi(StringTable.adwg(1990477347),value);
  }

  public string Alignment()
  {
  return alhb(StringTable.adwg(1990477762));
  }

  public void SetAlignment( string value)
  {
  alhc(StringTable.adwg(1990477762),value);
  }

  public double? Size()
  {
  return alhf(StringTable.adwg(1990504587));
  }

  public void SetSize( double? value)
  {
  alhg(StringTable.adwg(1990504587),value);
  }

  public double? Opacity()
  {
  return alhf(StringTable.adwg(1990504607));
  }

  public void SetOpacity( double? value)
  {
  alhg(StringTable.adwg(1990504607),value);
  }

  public double? Padding()
  {
  return alhf(StringTable.adwg(1990477778));
  }

  public void SetPadding( double? value)
  {
  alhg(StringTable.adwg(1990477778),value);
  }

  public double? Margin()
  {
  return alhf(StringTable.adwg(1990477794));
  }

  public void SetMargin( double? value)
  {
  alhg(StringTable.adwg(1990477794),value);
  }

  public double? Border()
  {
  return alhf(StringTable.adwg(1990477811));
  }

  public void SetBorder( double? value)
  {
  alhg(StringTable.adwg(1990477811),value);
  }

  public double? Shadow()
  {
  return alhf(StringTable.adwg(1990477317));
  }

  public void SetShadow( double? value)
  {
  alhg(StringTable.adwg(1990477317),value);
  }

  public double? Tracking()
  {
  return alhf(StringTable.adwg(1990477328));
  }

  public void SetTracking( double? value)
  {
  alhg(StringTable.adwg(1990477328),value);
  }

  public override void Reset()
  {

  // There are no fields of its own to clear, so only the base state is reset.
  base.Reset();

  }

  }
