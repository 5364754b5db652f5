/*
 * Curved morph edge whose control point comes from a start point, optionally at a ushort ratio.
 */
using System.Drawing;

namespace WebAlvetor.FlashEngine
{
  internal interface ISwfMorphCurve<PointT, PointFT> : ISwfMorphEdge<PointT>
    where PointT : struct
    where PointFT : struct
  {
    PointFT GetControlPoint(PointT startPoint);
    PointF GetControlPoint(ushort ratio, PointT startPoint);
  }
}
