/*
 * Curve edge holding its own settable control point, so one overload needs only the ratio.
 */
using System.Drawing;

namespace WebAlvetor.FlashEngine
{
  internal interface ISwfMorphFullCurve<PointT, PointFT> : ISwfMorphEdge<PointT>, ISwfMorphCurve<PointT, PointFT>
    where PointT : struct
    where PointFT : struct
  {
    PointT ControlPoint
    {
      get; set;
    }

    PointF GetControlPoint(ushort ratio);
  }
}
