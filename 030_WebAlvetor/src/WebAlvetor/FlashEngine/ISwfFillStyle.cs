/*
 * Fill style that also meets the morph fill style contract, exposing an original morph style and a
 * ushort ratio.
 */
#region Using Directives


#endregion Using Directives

namespace WebAlvetor.FlashEngine
{
  internal interface ISwfFillStyle : ISwfMorphFillStyle
  {
    #region Interface

    #region Properties

    ISwfMorphFillStyle OriginalStyle
    {
      get;
    }

    ushort Ratio
    {
      get;
    }
    #endregion Properties

    #endregion Interface
  }
}
