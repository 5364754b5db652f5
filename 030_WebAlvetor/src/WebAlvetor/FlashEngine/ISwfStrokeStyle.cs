/*
 * Line style adding stroke flags, a float miter limit and its own ISwfFillStyle beyond width and
 * stroke flag.
 */
#region Using Directives


#endregion Using Directives

namespace WebAlvetor.FlashEngine
{
  internal interface ISwfStrokeStyle : ISwfLineStyle
  {
    #region Interface

    #region Properties

    SwfStrokeFlags StrokeFlags
    {
      get;
    }

    float MiterLimit
    {
      get;
    }

    ISwfFillStyle FillStyle
    {
      get;
    }
    #endregion Properties

    #endregion Interface
  }
}
