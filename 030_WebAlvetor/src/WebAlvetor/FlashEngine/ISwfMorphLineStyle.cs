/*
 * Morph line style whose one member yields a line style for a ushort ratio.
 */
#region Using Directives


#endregion Using Directives

namespace WebAlvetor.FlashEngine
{
  internal interface ISwfMorphLineStyle
  {
    #region Interface

    #region Methods

    ISwfLineStyle ToLineStyle(ushort ratio);
    #endregion Methods

    #endregion Interface
  }
}
