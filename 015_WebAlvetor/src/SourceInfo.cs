#pragma warning disable

using System;
using System.Collections.Generic;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;


/// <summary>
/// Dictionary wrapper with two Known attributes, a string title and an integer order.
/// </summary>
internal sealed class SourceInfo : Element
  {

  /// <summary>Instantiates a new instance of this wrapper.</summary>
  ///
  public SourceInfo() : base() {}

  /// <summary>Instantiates a new instance of this wrapper.</summary>
  ///
  /// <param name="atom">The base atom this element was decoded from.</param>
  /// <param name="context">The context within which this element is being decoded.</param>

  public SourceInfo( Atom atom , ParseContext context ) : this()
  {

  // Construction fails for atoms that CanAdopt rejects.
  if( !CanAdopt(atom,context) ) { throw new ArgumentException(StringTable.adwg(1990498551)); }

  }

  /// <summary>Instantiates a new instance of this wrapper.</summary>
  ///
  /// <param name="context">The context within which this element is being decoded.</param>

  public SourceInfo( ParseContext context ) : this()
  {

  // Construction fails when the context check fails.
  if( !__nd9102399f31803ef01d79549(context) ) { throw new ArgumentException(StringTable.adwg(1990500139)); }

  }

  /// <summary>Decodes a new instance of this wrapper.</summary>
  ///
  /// <param name="element">The element to decode from.</param>
  /// <param name="mode">How the element's value is to be decoded.</param>

  public SourceInfo( Element element , InitMode mode = default ) : this()
  {

  // override mode

  if( mode==InitMode.Enabled ) { algc(true); }
  // Mode overrides apply before the transfer, so they are in place when the value is copied in.
  if( mode==InitMode.Disabled ) { algc(false); }

  // transfer

  __ne206b58d82add01ce440cdd3( element.algm() );

  }

  public override bool CanAdopt( Atom atom , ParseContext context )
  {

  // Only dictionary values are adopted.
  return base.CanAdopt(atom,context) && algo() is AtomDictionary;

  }

  internal override void CollectNames( List<string> catalog )
  {

  // Base names are listed first, and this type adds exactly two.
  base.CollectNames(catalog);

  catalog.AddRange(new string[]
    {
    StringTable.adwg(1990497642),
    StringTable.adwg(1990497559),
    });

  }

  public override ElementFlags LookupAttribute( string tag )
  {

  ElementFlags ret = base.LookupAttribute(tag);
  // A base classification short-circuits the local checks.
  if( ret!=0 ) { return ret; }

  if( tag==StringTable.adwg(1990497642) ) { return ElementFlags.Known; }
  if( tag==StringTable.adwg(1990497559) ) { return ElementFlags.Known; }

  return ret;

  }

  public override void WriteTo( ElementWriter writer )
  {

  try {
    // The finally still runs after this early return.
    if( !writer.__n44b977c5a62e178b77d1971d(this) ) { return; }
    base.WriteTo(writer);
    algk(writer);
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497642));
    Title();
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497559));
    // The getters are called for each tag in turn, but their values are not written here.
    Order();
    }catch( Exception e ) { writer.__n5af374e949600c2c55db5594(this,e); } finally { algk(null); writer.__nc727bfa483894b81e42e2a03(this); }
  }

  public string Title()
  {
  return alhh(StringTable.adwg(1990497642));
  }

  public void SetTitle( string value)
  {
  alhi(StringTable.adwg(1990497642),value);
  }

  public int? Order()
  {
  return alhd(StringTable.adwg(1990497559));
  }

  public void SetOrder( int? value)
  {
  alhe(StringTable.adwg(1990497559),value);
  }

  public override void Reset()
  {

  // No cached state to clear beyond the base.
  base.Reset();

  }

  }
