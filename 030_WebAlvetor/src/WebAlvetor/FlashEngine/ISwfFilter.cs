/*
 * Root filter contract; both filter interfaces here inherit this SwfFilterType property.
 */
#region Using Directives


#endregion Using Directives

namespace WebAlvetor.FlashEngine
{
  internal interface ISwfFilter
  {
    #region Interface

    #region Properties

    SwfFilterType FilterType
    {
      get;
    }
    #endregion Properties

    #endregion Interface
  }
}
