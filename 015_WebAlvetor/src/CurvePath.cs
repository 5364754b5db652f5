/// <summary>
/// Describes a styled path as a start corner followed by an ordered list of edges, each edge
/// holding the RangePair2 it ends at. Positions are sampled per ushort step through
/// RangePair2.GetEntry: the start corner gives the first point and the last edge's end gives the
/// final one. Edge subclasses differ in what they add: LineEdge nothing, QuadraticEdge a stored
/// control point, and the two midpoint edges a control segment built from the previous edge's end,
/// passed in as previous, plus a fixed integer corner.
/// </summary>
internal sealed class CurvePath : IPathGeometry<ConstantLookupBase, ElementTemplate, CurvePath.Edge, RangePair2>
{
    public StyleSet<ConstantLookupBase, ElementTemplate> StyleMap;
    public RangePair2 StartCorner;
    public System.Collections.Generic.List<CurvePath.Edge> EdgeList;
    public CurvePath()
    {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public RangePair2 GetOrigin()
    {
        // Returns the end point of the last edge, not StartCorner. With an empty EdgeList the
        // index is -1 and the List indexer throws ArgumentOutOfRangeException, so at least one
        // edge must be present.
        return this.EdgeList[checked(this.EdgeList.Count - 1)].EndPointValue;
    }
    StyleSet<ConstantLookupBase, ElementTemplate> IPathGeometry<ConstantLookupBase, ElementTemplate, CurvePath.Edge, RangePair2>.Style
    {
        get
        {
            return this.StyleMap;
        }
    }
    RangePair2 IPathGeometry<ConstantLookupBase, ElementTemplate, CurvePath.Edge, RangePair2>.StartPoint
    {
        get
        {
            return this.StartCorner;
        }
    }
    public Point2D ResolveStart(ushort step)
    {
        return this.StartCorner.GetEntry(step);
    }
    public Point2D ResolveEnd(ushort step)
    {
        // Same last-edge lookup as GetOrigin, so it has the same non-empty EdgeList precondition.
        return this.EdgeList[checked(this.EdgeList.Count - 1)].EndPointValue.GetEntry(step);
    }
    System.Collections.Generic.List<CurvePath.Edge> IPathGeometry<ConstantLookupBase, ElementTemplate, CurvePath.Edge, RangePair2>.Edges
    {
        get
        {
            return this.EdgeList;
        }
    }
    /// <summary>
    /// Its control point is stored rather than derived, so every conversion here ignores the
    /// previous end point and reads ControlPointValue alone.
    /// </summary>
    internal sealed class QuadraticEdge : CurvePath.Edge, IControlPointMapper<RangePair2, Segment2>, IValueConverter<RangePair2, Segment2>, IEndPointProvider<RangePair2>
    {
        public RangePair2 ControlPointValue;
        public QuadraticEdge()
        {
        }
        [System.Runtime.CompilerServices.SpecialName]
        public override bool IsListening()
        {
            return false;
        }
        RangePair2 IControlPointMapper<RangePair2, Segment2>.ControlPoint
        {
            get
            {
                return this.ControlPointValue;
            }
            set
            {
                this.ControlPointValue = value;
            }
        }
        Point2D IControlPointMapper<RangePair2, Segment2>.Convert(ushort step)
        {
            return this.ControlPointValue.GetEntry(step);
        }
        Segment2 IValueConverter<RangePair2, Segment2>.Convert(RangePair2 previous)
        {
            return (Segment2)this.ControlPointValue;
        }
        public Point2D Transform(ushort step, RangePair2 previous)
        {
            return this.ControlPointValue.GetEntry(step);
        }
    }
    internal sealed class MidpointEdge : CurvePath.Edge, IValueConverter<RangePair2, Segment2>, IEndPointProvider<RangePair2>
    {
        public IntPair CornerPoint;
        public MidpointEdge()
        {
        }
        [System.Runtime.CompilerServices.SpecialName]
        public override bool IsListening()
        {
            return false;
        }
        /// <summary>
        /// Builds the segment from the midpoint of the Start components of the previous end and
        /// this edge's end, to CornerPoint. For example previous.Start (0,0), EndPointValue.Start
        /// (10,4) and CornerPoint (5,9) give (5,2) to (5,9).
        /// </summary>
        public Segment2 Convert(RangePair2 previous)
        {
            return new Segment2(
            new Point2D(((double)previous.Start.X + (double)this.EndPointValue.Start.X) / 2.0, ((double)previous.Start
                                                                                   .Y + (double)this.EndPointValue.Start.Y) / 2.0),
            (Point2D)this.CornerPoint);
        }
        /// <summary>
        /// Per axis, passes Interpolator.Interpolate the step, the same midpoint as Convert, then
        /// the corner coordinate.
        /// </summary>
        public Point2D Transform(ushort step, RangePair2 previous)
        {
            return new Point2D(Interpolator.Interpolate(
                step,
                ((double)previous.Start.X + (double)this.EndPointValue.Start.X) / 2.0,
                (double)this.CornerPoint.X), Interpolator.Interpolate(step, ((double)previous.Start.Y + (double)this.EndPointValue.Start.Y) / 2.0, (double)this.CornerPoint.Y));
        }
    }
    /// <summary>
    /// Carries only the inherited end point and is the one edge class here whose IsListening
    /// returns true.
    /// </summary>
    internal sealed class LineEdge : CurvePath.Edge
    {
        public LineEdge()
        {
        }
        [System.Runtime.CompilerServices.SpecialName]
        public override bool IsListening()
        {
            return true;
        }
    }
    /// <summary>
    /// Base of every edge: stores the end point, exposes it through IEndPointProvider and samples
    /// it per step in GetPortBinding.
    /// </summary>
    internal abstract class Edge : IEndPointProvider<RangePair2>
    {
        public RangePair2 EndPointValue;
        [System.Runtime.CompilerServices.SpecialName]
        public abstract bool IsListening();
        protected Edge()
        {
        }
        RangePair2 IEndPointProvider<RangePair2>.EndPoint
        {
            get
            {
                return this.EndPointValue;
            }
            set
            {
                this.EndPointValue = value;
            }
        }
        public Point2D GetPortBinding(ushort step)
        {
            return this.EndPointValue.GetEntry(step);
        }
    }
    internal sealed class EndMidpointEdge : CurvePath.Edge, IValueConverter<RangePair2, Segment2>, IEndPointProvider<RangePair2>
    {
        public IntPair EndCorner;
        public EndMidpointEdge()
        {
        }
        [System.Runtime.CompilerServices.SpecialName]
        public override bool IsListening()
        {
            return false;
        }
        /// <summary>
        /// Mirror of MidpointEdge: the segment runs from EndCorner to the midpoint of the End
        /// components, not the Start ones. For example EndCorner (2,2), previous.End (0,8) and
        /// EndPointValue.End (6,0) give (2,2) to (3,4).
        /// </summary>
        public Segment2 Convert(RangePair2 previous)
        {
            return new Segment2(
            (Point2D)this.EndCorner,
            new Point2D(((double)previous.End.X + (double)this.EndPointValue.End.X) / 2.0, ((double)previous.End.Y + (double)this.EndPointValue
                    .End.Y) / 2.0));
        }
        /// <summary>
        /// Interpolates from EndCorner toward that midpoint, the reverse argument order of
        /// MidpointEdge.Transform.
        /// </summary>
        public Point2D Transform(ushort step, RangePair2 previous)
        {
            return new Point2D(
            Interpolator.Interpolate(step, (double)this.EndCorner.X, ((double)previous.End.X + (double)this.EndPointValue.End.X) / 2.0), Interpolator.Interpolate(
                step,
                (double)this.EndCorner.Y,
                ((double)previous.End.Y + (double)this.EndPointValue.End.Y) / 2.0));
        }
    }
}
