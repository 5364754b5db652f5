/*
 * Wraps a captioned element that holds a header, an item list, two-number range and extent lists,
 * bounds, a target and three scalar keyed values. LookupAttribute adds eleven Known tags to the
 * base set. CollectNames appends two keys after the base names. WriteTo visits each tag in a fixed
 * order, descends into nested elements and checks list lengths. Six per-instance fields hold
 * nested parts, and Reset sets all of them to null. Three of those fields receive algj() while
 * their list is walked and null afterwards.
 */
#pragma warning disable

using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.IG.Atoms;
using WebAlvetor.IG.Elements;


internal sealed partial class ReportSection : CaptionElement2
  {

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected ContentElement7 Header;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected ArrayElement<Element> itemsCache;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<double> rangeCache;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected RectangleElement boundsCache;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected Element targetCache;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  protected AtomicArrayElement<int> extentCache;

  /// <summary>Instantiates a new instance of this wrapper.</summary>
  ///
  public ReportSection() : base() {}

  /// <summary>Instantiates a new instance of this wrapper.</summary>
  ///
  /// <param name="atom">The base atom this element was decoded from.</param>
  /// <param name="context">The context within which this element is being decoded.</param>

  public ReportSection( Atom atom , ParseContext context ) : this()
  {

  if( !CanAdopt(atom,context) ) { throw new ArgumentException(StringTable.adwg(1990498551)); }

  }

  /// <summary>Instantiates a new instance of this wrapper.</summary>
  ///
  /// <param name="context">The context within which this element is being decoded.</param>

  public ReportSection( ParseContext context ) : this()
  {

  if( !__nd9102399f31803ef01d79549(context) ) { throw new ArgumentException(StringTable.adwg(1990500139)); }

  }

  /// <summary>Decodes a new instance of this wrapper.</summary>
  ///
  /// <param name="element">The element to decode from.</param>
  /// <param name="mode">How the element's value is to be decoded.</param>

  public ReportSection( Element element , InitMode mode = default ) : this()
  {

  // override mode

  if( mode==InitMode.Enabled ) { algc(true); }
  if( mode==InitMode.Disabled ) { algc(false); }

  // transfer

  __ne206b58d82add01ce440cdd3( element.algm() );

  }

  internal override void CollectNames( List<string> catalog )
  {

  // The base names go in first, so these two follow them. List.AddRange appends them even if the
  // base already listed the same strings.
  base.CollectNames(catalog);

  catalog.AddRange(new string[]
    {
    StringTable.adwg(1990496619),
    StringTable.adwg(1990499796),
    });

  }

  public override ElementFlags LookupAttribute( string tag )
  {

  ElementFlags ret = base.LookupAttribute(tag);
  // Base flags take priority. The eleven tags below are consulted only when the base returns 0.
  if( ret!=0 ) { return ret; }

  if( tag==StringTable.adwg(1990524616) ) { return ElementFlags.Known; }
  if( tag==StringTable.adwg(1990496619) ) { return ElementFlags.Known; }
  if( tag==StringTable.adwg(1990499796) ) { return ElementFlags.Known; }
  if( tag==StringTable.adwg(1990470312) ) { return ElementFlags.Known; }
  if( tag==StringTable.adwg(1990470186) ) { return ElementFlags.Known; }
  if( tag==StringTable.adwg(1990497440) ) { return ElementFlags.Known; }
  if( tag==StringTable.adwg(1990470160) ) { return ElementFlags.Known; }
  if( tag==StringTable.adwg(1990470258) ) { return ElementFlags.Known; }
  if( tag==StringTable.adwg(1990470309) ) { return ElementFlags.Known; }
  if( tag==StringTable.adwg(1990470328) ) { return ElementFlags.Known; }
  if( tag==StringTable.adwg(1990470366) ) { return ElementFlags.Known; }

  return ret;

  }

  public override void WriteTo( ElementWriter writer )
  {

  try {
    // Returning here still runs the finally block, so algk(null) and the closing writer call
    // follow.
    if( !writer.__n44b977c5a62e178b77d1971d(this) ) { return; }
    base.WriteTo(writer);
    algk(writer);
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990524616));
    string caption = GetCaption();
    // Null and one table string are both skipped, so only other captions reach the writer.
    if( caption!=StringTable.adwg(1990481893) && caption!=null )
    {
    writer.__nb37deacc37298ade0c624e89(caption);
    }
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990496619));
    if( !GetScale().HasValue ) { writer.__n939bf9a9f8b22deef6899a7c(); }
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990499796));
    ContentElement7 header = agsp();
    // The two checks are exclusive. A null header gets the no-argument writer call, and a present
    // header writes itself nested.
    if( header==null ) { writer.__n939bf9a9f8b22deef6899a7c(); }
    if( header!=null )
    {
    header.WriteTo(writer);
    }
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470312));
    Code();
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470186));
    ArrayElement<Element> items = agst();
    if( items!=null )
    {
    int count = items.Count;
    try {
    // The finally hands itemsCache null again even when an item's WriteTo throws, so the algj()
    // value is set only for the length of the loop.
    itemsCache.algk(algj());
    for( int i=0; i<count; ++i )
    {
    Element item = items[i];
    if( item!=null ) { item.WriteTo(writer); }
    }
    }finally { itemsCache.algk(null); }
    }
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990497440));
    IList<double> range = agsv();
    if( range!=null )
    {
    int count = range.Count;
    // Exactly two entries are expected. For a count of 3, the writer gets (2, 3), yet the loop
    // below still reads all three entries.
    if( count!=2 ) { writer.__n5db584360d07c81a5d3b3759(2,count); }
    try {
    rangeCache.algk(algj());
    for( int i=0; i<count; ++i )
    {
    _ = range[i];
    }
    }finally { rangeCache.algk(null); }
    }
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470160));
    RectangleElement bounds = agsx();
    if( bounds!=null )
    {
    bounds.WriteTo(writer);
    }
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470258));
    IsLocked();
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470309));
    Element target = agtb();
    // The pattern both tests the atom's type and binds it, so a target whose atom is not a
    // NameAtom skips the read.
    if( target!=null && target.algo() is NameAtom nameAtom )
    {
    _ = nameAtom.Text;
    }
    // This check accepts ArrayElement<> with any type argument, and the entries are then written
    // in order, skipping nulls. If the cast to IList<Element> fails, it throws
    // InvalidCastException into the outer catch.
    if( target!=null && target.GetType().IsGenericType && target.GetType().GetGenericTypeDefinition()==typeof(ArrayElement<>) )
    {
    IList<Element> targets = (IList<Element>)target;
    if( targets!=null )
    {
    int count = targets.Count;
    for( int i=0; i<count; ++i )
    {
    Element entry = targets[i];
    if( entry!=null ) { entry.WriteTo(writer); }
    }
    }
    }
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470328));
    IList<int> extent = agtd();
    if( extent!=null )
    {
    int count = extent.Count;
    // This applies the same two-entry rule as the range list, here to int values.
    if( count!=2 ) { writer.__n5db584360d07c81a5d3b3759(2,count); }
    try {
    extentCache.algk(algj());
    for( int i=0; i<count; ++i )
    {
    _ = extent[i];
    }
    }finally { extentCache.algk(null); }
    }
    writer.__n44b977c5a62e178b77d1971d(StringTable.adwg(1990470366));
    int? version = Version();
    // Lifted comparisons are false when version is null, so a null version passes nothing. A
    // version of 0 or 5 is passed as text, while 1, 2 or 3 passes nothing.
    if( version<1 ) { writer.__nb37deacc37298ade0c624e89(version.ToString()); }
    if( version>3 ) { writer.__nb37deacc37298ade0c624e89(version.ToString()); }
    }catch( Exception e ) { writer.__n5af374e949600c2c55db5594(this,e); } finally { algk(null); writer.__nc727bfa483894b81e42e2a03(this); }
  }

  public string Code()
  {
  // This uses the same key as the tag written just before Code() in WriteTo, read as a string
  // through alhh.
  return alhh(StringTable.adwg(1990470312));
  }

  public void SetCode( string value)
  {
  alhi(StringTable.adwg(1990470312),value);
  }

  public bool? IsLocked()
  {
  return alhj(StringTable.adwg(1990470258));
  }

  public void SetIsLocked( bool? value)
  {
  alhk(StringTable.adwg(1990470258),value);
  }

  public int? Version()
  {
  return alhd(StringTable.adwg(1990470366));
  }

  public void SetVersion( int? value)
  {
  alhe(StringTable.adwg(1990470366),value);
  }

  public override void Reset()
  {

  base.Reset();
  // Clears all six instance fields. The static SectionKeys values are left as they are.
  Header=null;
  itemsCache=null;
  rangeCache=null;
  boundsCache=null;
  targetCache=null;
  extentCache=null;

  }

  private static class SectionKeys
    {

    public static Element.ElementDefault Primary;
    public static Element.ElementDefault Secondary;

    }

  }
