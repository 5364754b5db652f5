/*
 * Extends the gradient fill style with a double FocalPoint, the only member it adds.
 */
#region Using Directives


#endregion Using Directives

namespace WebAlvetor.FlashEngine
{
  internal interface ISwfFocalGradientFillStyle : ISwfFillStyle, ISwfGradientFillStyle, ISwfMorphFillStyle
  {
    #region Interface

    #region Properties

    double FocalPoint
    {
      get;
    }
    #endregion Properties

    #endregion Interface
  }
}
