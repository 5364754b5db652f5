/*
 * Morph fill style reporting its fill type and yielding a fill style for a ushort ratio.
 */
#region Using Directives


#endregion Using Directives

namespace WebAlvetor.FlashEngine
{
  internal interface ISwfMorphFillStyle
  {
    #region Interface

    SwfFillStyleType StyleType
    {
      get;
    }

    ISwfFillStyle ToFillStyle(ushort ratio);

    #endregion Interface
  }
}
