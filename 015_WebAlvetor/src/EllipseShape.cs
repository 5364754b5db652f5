/*
 * Draws a circle element. Centre x, centre y and radius are read from attributes at construction.
 * Apply converts them to points, records a square bounding rectangle and, unless the draw mode is
 * None, writes four cubic Bézier curves before passing the mode to DispatchEvent.
 */
using System;

using WebAlvetor.ImageGlue;

using WebAlvetor.ImageGlue.Internal;

internal sealed class EllipseShape : ButtonEventController
{
  /// <summary>
  /// All three start at zero, so a missing attribute leaves its value at zero; a repeated attribute
  /// is overwritten by the last one parsed.
  /// </summary>
  private Measurement centerX = new Measurement( 0 ) ;
  private Measurement centerY = new Measurement( 0 ) ;
  private Measurement radius = new Measurement( 0 ) ;
  public EllipseShape( ElementBase2 element )
    : base( element, new ButtonEventController.ButtonEventState() )
  {
    this.acsa = StringTable.adwg( 1990573289 ) ;
    ReadAttributes();
  }
  public override void ReadAttributes()
  {
    base.ReadAttributes() ;
    if ( acrv.HasAttributes )
    {
      RenderSettings settings = GetContext().wae() ;
      string value = string.Empty ;
      while ( acrv.MoveToNextAttribute() )
      {
        value = acrv.Value ;
        string name = acrv.Name ;
        if ( name == StringTable.adwg( 1990324663 ) )
          centerX = Measurement.Parse( value, settings ) ;
        else if ( name == StringTable.adwg( 1990324664 ) )
          centerY = Measurement.Parse( value, settings ) ;
        else if ( name == StringTable.adwg( 1990518263 ) )
          radius = Measurement.Parse( value, settings ) ;
      }
      // Moves the reader from its last attribute back to the element itself.
      acrv.MoveToElement() ;
    }
  }
  public sealed override void Apply( ContentStreamWriter writer, PageState page,
    DrawArgs args )
  {
    ElementBase2.Cursor cursor = null ;
    if ( args != null )
      cursor = Advance( args ) ;
    writer.ClosePath() ;
    double x = centerX.ToPoints( page.State.amzo ) ;
    double y = centerY.ToPoints( page.State.amzp ) ;
    // Radius resolves against the diagonal divided by √2. With amzo 300 and amzp 400 the reference
    // is 500 / 1.414 ≈ 353.6, while the centre uses amzo and amzp alone.
    double size = radius.ToPoints( System.Math.Sqrt( page.State.amzo * page.State.amzo +
    page.State.amzp * page.State.amzp ) / System.Math.Sqrt( 2 ) ) ;
    // Bounding square: centre (50, 60) with size 10 gives 40, 50, 20, 20.
    acsg = new Rectangle2() ;
    acsg.amzl = x - size ;
    acsg.amzm = y - size ;
    acsg.amzo = 2 * size ;
    acsg.amzp = 2 * size ;
    ButtonEventController.DrawMode mode = Apply( writer ) ;
    if ( mode != ButtonEventController.DrawMode.None )
    {
      // Each curve covers one quarter and starts where the previous one ended, returning to (x +
      // size, y). 0.552 is the common control-point factor for one-Bézier quarter circles.
      writer.MoveTo( x + size, y ) ;
      writer.CurveTo( x + size, y + size * 0.552, x + size * 0.552, y + size, x,
      y + size ) ;
      writer.CurveTo( x - size * 0.552, y + size, x - size, y + size * 0.552, x
      - size, y ) ;
      writer.CurveTo( x - size, y - size * 0.552, x - size * 0.552, y - size, x,
      y - size ) ;
      writer.CurveTo( x + size * 0.552, y - size, x + size, y - size * 0.552, x
      + size, y ) ;
    }
    DispatchEvent( writer, mode ) ;
    if ( cursor != null )
      SetTarget( cursor ) ;
  }
}
