/// <summary>
/// A geometry node with bounds, emptiness and cloning, whose point transforms and hit tests are
/// driven by an expression visitor.
/// </summary>
internal interface IGeometryNode
{
	BoundingBox GetBounds();

	bool IsEmpty();

	IGeometryNode Clone();

	PointValue Transform(ExpressionVisitor visitor, TransformMatrix matrix);

	bool Contains(ExpressionVisitor visitor, double x, double y);

	bool Contains(ExpressionVisitor visitor, PointValue point);
}
