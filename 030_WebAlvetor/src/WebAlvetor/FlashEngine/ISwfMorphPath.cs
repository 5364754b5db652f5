/*
 * Path of a morph shape: a fill and line style pair, start and end points in the generic point
 * type, and a mutable list of edges.
 */
#region Using Directives

using System.Collections.Generic;

#endregion Using Directives

namespace WebAlvetor.FlashEngine
{
  internal interface ISwfMorphPath<FillStyleT, LineStyleT, EdgeT, PointT>
    where FillStyleT : class
    where LineStyleT : class
    where EdgeT : class
    where PointT : struct
  {
    SwfStyle<FillStyleT, LineStyleT> Style
    {
      get;
    }

    PointT StartPoint
    {
      get;
    }

    PointT EndPoint
    {
      get;
    }

    /// <summary>
    /// These PointF variants give the start and end points at a ushort ratio.
    /// </summary>
    System.Drawing.PointF GetStartPoint(ushort ratio);
    System.Drawing.PointF GetEndPoint(ushort ratio);


    List<EdgeT> Edges
    {
      get;
    }
  }

}
