/*
 * Builds an array-based wrapper from nothing, from an atom and parse context, from a context
 * alone, or from an existing element. Every constructor chains to the parameterless one, so
 * algc(true) runs first.
 */
using System;

using WebAlvetor.ImageGlue;
using WebAlvetor.ImageGlue.Internal;

internal sealed class ElementWrapper4 : ArrayBase
{
  public ElementWrapper4()
  {
    algc( true ) ;
  }
  public ElementWrapper4( WebAlvetor.IG.Atoms.Atom atom, ParseContext context )
    : this( )
  {
    if ( !base.__nd9102399f31803ef01d79549( atom, context ) )
      throw  new System.ArgumentException( StringTable.adwg( 1990498551 ) ) ;
  }
  public ElementWrapper4( ParseContext context )
    : this( )
  {
    if ( !base.__nd9102399f31803ef01d79549( context ) )
      throw  new System.ArgumentException( StringTable.adwg( 1990500139 ) ) ;
  }
  public ElementWrapper4( WebAlvetor.IG.Elements.Element element, InitMode mode = InitMode.
    Default )
    : this( )
  {
    // InitMode.Default keeps the algc(true) from the chained constructor, Enable repeats it, and
    // Disable overrides it with false.
    if ( mode == InitMode.Enable )
      algc( true ) ;
    if ( mode == InitMode.Disable )
      algc( false ) ;
    __ne206b58d82add01ce440cdd3( element.algm() ) ;
  }
  public override void Reset()
  {
    base.Reset() ;
  }
}
