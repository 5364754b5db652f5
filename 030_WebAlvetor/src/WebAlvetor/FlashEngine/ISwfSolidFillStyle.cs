/*
 * Fill style exposing one System.Drawing color as its whole addition to the fill contract.
 */
#region Using Directives

using System.Drawing;

#endregion Using Directives

namespace WebAlvetor.FlashEngine
{
  internal interface ISwfSolidFillStyle : ISwfFillStyle, ISwfMorphFillStyle
  {
    #region Interface

    #region Properties

    Color Color
    {
      get;
    }
    #endregion Properties

    #endregion Interface
  }
}
