/*
 * Edge of a morph shape: a settable end point in the generic type, a straight flag, and a PointF
 * end point for a ushort ratio.
 */
#region Using Directives


#endregion Using Directives

namespace WebAlvetor.FlashEngine
{
  internal interface ISwfMorphEdge<PointT> where PointT : struct
  {
    #region Interface

    #region Properties

    PointT EndPoint
    {
      get; set;
    }

    bool Straight
    {
      get;
    }
    #endregion Properties

    #region Methods

    System.Drawing.PointF GetEndPoint(ushort ratio);
    #endregion Methods

    #endregion Interface
  }
}
