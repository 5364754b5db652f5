/// <summary>
/// Shared bounds tests for geometry subclasses, each of which implements the abstract overloads for
/// one item picked by an Evaluator2 and a ushort index. With no transform, TransformRect wraps the
/// bounds in a new Rectangle2. ContainsPoint counts the left and top edges as inside and the right
/// and bottom edges as outside. IntersectsRect first orders each axis, so X=10, Width=-4 spans 6 to
/// 10. It then needs strict overlap, so rectangles that only touch do not intersect.
/// </summary>
internal abstract class GeometryBase : IndexedObjectBase
{
	protected GeometryBase()
	{
	}

	protected Rectangle2 TransformRect(Bounds2 bounds, AffineMatrix3 transform)
	{
		if (transform == null)
		{
			return new Rectangle2(bounds);
		}
		if (!transform.IsRotated())
		{
			return null;
		}
		Rectangle2 result = new Rectangle2();
		transform.GetBounds(bounds.X, bounds.Y, bounds.Width, bounds.Height, out result.X, out result.Y, out result.Width, out result.Height);
		return result;
	}

	protected bool ContainsPoint(Bounds2 bounds, double x, double y)
	{
		if (x >= bounds.Left() && x < bounds.Right() && y >= bounds.Top())
		{
			return y < bounds.Bottom();
		}
		return false;
	}

	protected bool IntersectsRect(Bounds2 bounds, Rectangle2 rect)
	{
		double num;
		double num2 = rect.X + rect.Width;
		if (rect.X <= num2)
		{
			num = rect.X;
		}
		else
		{
			num = num2;
			num2 = rect.X;
		}
		double num3;
		double num4 = rect.Y + rect.Height;
		if (rect.Y <= num4)
		{
			num3 = rect.Y;
		}
		else
		{
			num3 = num4;
			num4 = rect.Y;
		}
		if (num < bounds.Right() && num2 > bounds.Left() && num3 < bounds.Bottom())
		{
			return num4 > bounds.Top();
		}
		return false;
	}

	public abstract Rectangle2 TransformRect(Evaluator2 evaluator, ushort index, AffineMatrix3 transform);

	public abstract bool ContainsPoint(Evaluator2 evaluator, ushort index, double x, double y);

	public abstract bool IntersectsRect(Evaluator2 evaluator, ushort index, Rectangle2 rect);
}
