/*
 * Line style that inherits ToLineStyle(ushort) from the morph contract and adds a float width and
 * stroke flag.
 */
#region Using Directives

using System.Drawing.Drawing2D;

#endregion Using Directives

namespace WebAlvetor.FlashEngine
{
  internal interface ISwfLineStyle : ISwfMorphLineStyle
  {
    #region Interface

    #region Properties

    float Width
    {
      get;
    }

    bool IsStroke
    {
      get;
    }
    #endregion Properties

    #endregion Interface
  }
}
