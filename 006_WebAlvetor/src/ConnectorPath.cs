/*
 * Describes a path figure as a start anchor plus an ordered list of segments, where each segment
 * stores its own end point and the figure's current point comes from the last segment. The segment
 * kinds differ in how they derive an extra point from a given start point: MidpointConnector
 * averages the First components of start and End and pairs that with Target, ElbowConnector pairs
 * Corner with the average of the Second components, and FixedSegment returns its stored Control
 * whatever the start is. The interface members return the public fields PathStyle, StartAnchor and
 * Segments directly, so any change to those fields shows through the interface.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed partial class ConnectorPath : IPathFigure<ItemAccessBase, ValueNode2, ConnectorPath.SegmentBase, ColorSpacePair>
{
	internal abstract partial class SegmentBase : IEndpointProvider<ColorSpacePair>
	{
		/// <summary>
		/// Code can read and write End directly or through the explicit EndPoint property, and both
		/// reach this same field.
		/// </summary>
		public ColorSpacePair End;

		[SpecialName]
		public abstract bool HasEndpoint();

		ColorSpacePair IEndpointProvider<ColorSpacePair>.EndPoint
		{
			get
			{
				return End;
			}
			set
			{
				End = value;
			}
		}

		public PointD GetEndPointAt(ushort index)
		{
			return End.Lookup(index);
		}
	}

	internal sealed class DirectSegment : SegmentBase
	{
		[SpecialName]
		public override bool HasEndpoint()
		{
			// Of the segment kinds in this file, DirectSegment is the one that answers true, while
			// the two connectors and FixedSegment answer false.
			return true;
		}
	}

	internal sealed class MidpointConnector : SegmentBase, IValueConverter<ColorSpacePair, EndpointPair2>, IEndpointProvider<ColorSpacePair>
	{
		public IntPair Target;

		[SpecialName]
		public override bool HasEndpoint()
		{
			return false;
		}

		public EndpointPair2 Convert(ColorSpacePair start)
		{
			// Example: a start.First of (0, 0) and an End.First of (10, 4) give the point (5, 2),
			// which is paired with Target as the second endpoint.
			return new EndpointPair2(new PointD((start.First.First + End.First.First) / 2.0, (start.First.Second + End.First.Second) / 2.0), Target);
		}

		public PointD Convert(ushort index, ColorSpacePair start)
		{
			// The same midpoint as Convert(start) is computed here, and each coordinate is passed
			// to Interpolator.Interpolate with the index and the matching Target coordinate.
			return new PointD(Interpolator.Interpolate(index, (start.First.First + End.First.First) / 2.0, Target.First), Interpolator.Interpolate(index, (start.First.Second + End.First.Second) / 2.0, Target.Second));
		}
	}

	internal sealed class FixedSegment : SegmentBase, IBezierControl<ColorSpacePair, EndpointPair2>, IValueConverter<ColorSpacePair, EndpointPair2>, IEndpointProvider<ColorSpacePair>
	{
		public ColorSpacePair Control;

		[SpecialName]
		public override bool HasEndpoint()
		{
			return false;
		}

		ColorSpacePair IBezierControl<ColorSpacePair, EndpointPair2>.ControlPoint
		{
			get
			{
				return Control;
			}
			set
			{
				Control = value;
			}
		}

		PointD IBezierControl<ColorSpacePair, EndpointPair2>.Convert(ushort index)
		{
			return Control.Lookup(index);
		}

		EndpointPair2 IValueConverter<ColorSpacePair, EndpointPair2>.Convert(ColorSpacePair start)
		{
			// Ignores start and relies on a conversion from ColorSpacePair to EndpointPair2, so
			// the result depends only on Control.
			return Control;
		}

		public PointD Convert(ushort index, ColorSpacePair start)
		{
			return Control.Lookup(index);
		}
	}

	internal sealed class ElbowConnector : SegmentBase, IValueConverter<ColorSpacePair, EndpointPair2>, IEndpointProvider<ColorSpacePair>
	{
		public IntPair Corner;

		[SpecialName]
		public override bool HasEndpoint()
		{
			return false;
		}

		public EndpointPair2 Convert(ColorSpacePair start)
		{
			// Unlike MidpointConnector, this averages the Second components and puts Corner first;
			// for example, a start.Second of (2, 8) and an End.Second of (6, 0) give (4, 4) after
			// Corner.
			return new EndpointPair2(Corner, new PointD((start.Second.First + End.Second.First) / 2.0, (start.Second.Second + End.Second.Second) / 2.0));
		}

		public PointD Convert(ushort index, ColorSpacePair start)
		{
			return new PointD(Interpolator.Interpolate(index, Corner.First, (start.Second.First + End.Second.First) / 2.0), Interpolator.Interpolate(index, Corner.Second, (start.Second.Second + End.Second.Second) / 2.0));
		}
	}

	public Triple<ItemAccessBase, ValueNode2> PathStyle;

	public ColorSpacePair StartAnchor;

	public List<SegmentBase> Segments;

	[SpecialName]
	public ColorSpacePair GetCurrentPoint()
	{
		// Indexes the last segment, so an empty Segments list throws ArgumentOutOfRangeException,
		// and StartAnchor is not used as a fallback.
		return Segments[Segments.Count - 1].End;
	}

	Triple<ItemAccessBase, ValueNode2> IPathFigure<ItemAccessBase, ValueNode2, SegmentBase, ColorSpacePair>.Style => PathStyle;

	ColorSpacePair IPathFigure<ItemAccessBase, ValueNode2, SegmentBase, ColorSpacePair>.StartPoint => StartAnchor;

	List<SegmentBase> IPathFigure<ItemAccessBase, ValueNode2, SegmentBase, ColorSpacePair>.Edges => Segments;

	public PointD GetSegmentAt(ushort index)
	{
		// Reads from StartAnchor, not from Segments, whatever the index.
		return StartAnchor.Lookup(index);
	}

	public PointD GetEndPointAt(ushort index)
	{
		// Like GetCurrentPoint, this needs at least one segment in the list.
		return Segments[Segments.Count - 1].End.Lookup(index);
	}
}
