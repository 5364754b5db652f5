using System.Collections.Generic;

internal abstract partial class OpcodeBase : GeometryBase
{
	public Bounds2 Bounds;
	public List<PathBuilder2> Paths;

	public override Rectangle2 TransformRect(Evaluator2 evaluator, ushort index, AffineMatrix3 transform)
	{
		return TransformRect(Bounds, transform);
	}

	public override bool ContainsPoint(Evaluator2 evaluator, ushort index, double x, double y)
	{
		return ContainsPoint(Bounds, x, y);
	}

	public override bool IntersectsRect(Evaluator2 evaluator, ushort index, Rectangle2 rect)
	{
		return IntersectsRect(Bounds, rect);
	}
}
