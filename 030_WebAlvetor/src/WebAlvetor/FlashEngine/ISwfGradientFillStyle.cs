/*
 * Gradient fill style: a gradient matrix, gradient flags and a list of SwfGradientRecord entries,
 * each pairing a double ratio with a color.
 */
#region Using Directives

using System.Collections.Generic;

#endregion Using Directives

namespace WebAlvetor.FlashEngine
{
  internal interface ISwfGradientFillStyle : ISwfFillStyle, ISwfMorphFillStyle
  {
    #region Interface

    #region Properties

    ISwfMatrix Matrix
    {
      get;
    }

    SwfGradientFlags GradientFlags
    {
      get;
    }

    IList<SwfGradientRecord> Records
    {
      get;
    }
    #endregion Properties

    #endregion Interface
  }
}
