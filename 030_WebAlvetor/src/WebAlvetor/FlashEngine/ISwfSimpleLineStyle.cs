/*
 * Line style that adds a single color to the width and stroke flag of ISwfLineStyle.
 */
#region Using Directives

using System.Drawing;
using System.Drawing.Drawing2D;

#endregion Using Directives

namespace WebAlvetor.FlashEngine
{
  internal interface ISwfSimpleLineStyle : ISwfLineStyle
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
