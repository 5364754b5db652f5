using System.Collections.Generic;

// Restored for the build: missing from every copy; its members follow from the callers. A shape definition:
// RecordParser reads its Index (IndexedObjectBase's), its Bounds (ReadRect: Bounds2) and its Paths (ReadPaths:
// List<PathBuilder2>) and hands it on as the record's ElementHolder; ShapeRenderer takes a segment's painter
// (a GeometryBase) as one. So it is a GeometryBase whose geometry is its one Bounds, tested with GeometryBase's
// own Bounds2 helpers (GeometricShape does the same with bounds interpolated between two). Its four subclasses
// give their kind through ElementHolder.Holder().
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
