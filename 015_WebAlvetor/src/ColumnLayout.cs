/*
 * Wraps an element whose atom must be a dictionary and gives typed, nullable access to five keyed
 * values plus a nested text style. Each getter and setter passes a StringTable key to a base
 * helper picked by value type. LookupAttribute recognises those same keys, and WriteTo visits them
 * in a fixed order. Construction takes one of three paths: it checks an atom and context, checks a
 * context alone, or copies from another element after an optional mode override.
 */
#pragma warning disable

using System;
using System.Diagnostics;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;


internal sealed partial class ColumnLayout : Element
  {

  /// <summary>
  /// Reset sets this back to null. DebuggerBrowsable hides it from debugger variable views.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected TextStyleElement textStyle;

  /// <summary>Instantiates a new instance of this wrapper.</summary>
  ///
  public ColumnLayout() : base() {}

  /// <summary>Instantiates a new instance of this wrapper.</summary>
  ///
  /// <param name="atom">The base atom this element was decoded from.</param>
  /// <param name="context">The context within which this element is being decoded.</param>

  public ColumnLayout( Atom atom , ParseContext context ) : this()
  {

  // A rejected atom or context throws ArgumentException, so an instance built here has passed
  // CanAdopt.
  if( !CanAdopt(atom,context) ) { throw new ArgumentException(StringTable.adwg(1990498551)); }

  }

  /// <summary>Instantiates a new instance of this wrapper.</summary>
  ///
  /// <param name="context">The context within which this element is being decoded.</param>

  public ColumnLayout( ParseContext context ) : this()
  {

  if( !__nd9102399f31803ef01d79549(context) ) { throw new ArgumentException(StringTable.adwg(1990500139)); }

  }

  /// <summary>Decodes a new instance of this wrapper.</summary>
  ///
  /// <param name="element">The element to decode from.</param>
  /// <param name="mode">How the element's value is to be decoded.</param>

  public ColumnLayout( Element element , InitMode mode = default ) : this()
  {

  // override mode

  if( mode==InitMode.Enabled ) { algc(true); }
  // Only the two explicit modes call algc. Any other mode value skips both calls before the
  // transfer.
  if( mode==InitMode.Disabled ) { algc(false); }

  // transfer

  __ne206b58d82add01ce440cdd3( element.algm() );

  }

  public override bool CanAdopt( Atom atom , ParseContext context )
  {

  // The && short-circuits, so algo() is checked only when the base already accepts. A
  // non-dictionary atom makes adoption fail.
  return base.CanAdopt(atom,context) && algo() is AtomDictionary;

  }

  public override ElementFlags LookupAttribute( string tag )
  {

  ElementFlags ret = base.LookupAttribute(tag);
  // A nonzero base flag wins, so a tag the base recognises is never reclassified by the six checks
  // below.
  if( ret!=0 ) { return ret; }

  if( tag==StringTable.adwg(1990497220) ) { return ElementFlags.Known; }
  if( tag==StringTable.adwg(1990499804) ) { return ElementFlags.Known; }
  if( tag==StringTable.adwg(1990499796) ) { return ElementFlags.Known; }
  if( tag==StringTable.adwg(1990499597) ) { return ElementFlags.Known; }
  if( tag==StringTable.adwg(1990494997) ) { return ElementFlags.Known; }
  if( tag==StringTable.adwg(1990499368) ) { return ElementFlags.Known; }

  // This is reached only when ret is 0, so an unrecognised tag returns 0.
  return ret;

  }

  public override void WriteTo( ElementWriter writer )
  {

  try {
    // A return here still runs the finally block, so algk(null) and the closing writer call happen
    // even when the writer declines this element.
    if( !writer.__n44b977c5a62e178b77d1971d(this) ) { return; }
    base.WriteTo(writer);
    algk(writer);
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497220));
    Depth();
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499804));
    IsEnabled();
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499796));
    Level();
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499597));
    // The style writes itself nested only when agrz() returns one. A null style adds nothing after
    // its tag.
    TextStyleElement style = agrz();
    if( style!=null )
    {
    style.WriteTo(writer);
    }
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990494997));
    IsHidden();
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499368));
    // An exception from any step above goes to the writer together with this element instead of
    // propagating.
    Scale();
    }catch( Exception e ) { writer.__n5af374e949600c2c55db5594(this,e); } finally { algk(null); writer.__nc727bfa483894b81e42e2a03(this); }
  }

  public int? Depth()
  {
  return alhd(StringTable.adwg(1990497220));
  }

  public void SetDepth( int? value)
  {
  alhe(StringTable.adwg(1990497220),value);
  }

  public bool? IsEnabled()
  {
  return alhj(StringTable.adwg(1990499804));
  }

  public void SetIsEnabled( bool? value)
  {
  alhk(StringTable.adwg(1990499804),value);
  }

  public int? Level()
  {
  return alhd(StringTable.adwg(1990499796));
  }

  public void SetLevel( int? value)
  {
  alhe(StringTable.adwg(1990499796),value);
  }

  public bool? IsHidden()
  {
  return alhj(StringTable.adwg(1990494997));
  }

  public void SetIsHidden( bool? value)
  {
  alhk(StringTable.adwg(1990494997),value);
  }

  public double? Scale()
  {
  return alhf(StringTable.adwg(1990499368));
  }

  public void SetScale( double? value)
  {
  alhg(StringTable.adwg(1990499368),value);
  }

  public override void Reset()
  {

  base.Reset();
  textStyle=null;

  }

  }
