using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed partial class PathBuilder2 : IPathFigure<ColorSpaceBase, NumericSlotBase, PathBuilder2.PathSegment2, IntPair>
{
	internal abstract class PathSegment2 : IEndpointProvider<IntPair>
	{
		public IntPair Target;

		[SpecialName]
		public abstract bool HasEndpoint();

		IntPair IEndpointProvider<IntPair>.EndPoint
		{
			get { return Target; }
			set { Target = value; }
		}

		public PointD GetPoint(ushort index)
		{
			return new PointD(Target.First, Target.Second);
		}
	}

	internal sealed class LinePath : PathSegment2
	{
		[SpecialName]
		public override bool HasEndpoint()
		{
			return true;
		}
	}

	internal sealed class CurvePath : PathSegment2, IValueConverter<IntPair, IntPair>
	{
		public IntPair Control;

		[SpecialName]
		public override bool HasEndpoint()
		{
			return false;
		}

		public IntPair Convert(IntPair start)
		{
			return Control;
		}

		public PointD Convert(ushort index, IntPair start)
		{
			return new PointD(Control.First, Control.Second);
		}
	}

	public Triple<ColorSpaceBase, NumericSlotBase> StyleMap;

	public IntPair origin;

	public List<PathSegment2> SegmentList;

	[SpecialName]
	public IntPair GetCurrentPoint()
	{
		return SegmentList[SegmentList.Count - 1].Target;
	}

	Triple<ColorSpaceBase, NumericSlotBase> IPathFigure<ColorSpaceBase, NumericSlotBase, PathSegment2, IntPair>.Style => StyleMap;

	IntPair IPathFigure<ColorSpaceBase, NumericSlotBase, PathSegment2, IntPair>.StartPoint => origin;

	List<PathSegment2> IPathFigure<ColorSpaceBase, NumericSlotBase, PathSegment2, IntPair>.Edges => SegmentList;

	public PointD GetSegmentAt(ushort index)
	{
		return new PointD(origin.First, origin.Second);
	}

	public PointD GetEndPointAt(ushort index)
	{
		return SegmentList[SegmentList.Count - 1].GetPoint(index);
	}
}
