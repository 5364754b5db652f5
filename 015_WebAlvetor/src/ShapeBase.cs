/*
 * Hit testing for shapes whose box is rebuilt on every call by Interpolator.Interpolate from b,
 * Stroke and Fill.
 */
using System.Collections.Generic; 

using WebAlvetor.IG.Elements; 

internal abstract class ShapeBase : GeometryHitTester
{
	public BoundingBox Stroke;

	public BoundingBox Fill;

	public List<CurvePath> Segments;

	protected ShapeBase()
	{
	}

	public override Operand2 CreateHitShape(EvalContext a, ushort b, Matrix2 e)
	{
		// A matrix whose __n028dfe4b86be2050b244ec24 check fails yields no shape at all.
		if (e != null && !e.__n028dfe4b86be2050b244ec24())
		{
			return null;
		}
		BoundingBox2 box = Interpolator.Interpolate(b, Stroke, Fill);
		Operand2 shape = new Operand2(in box);
		if (e != null)
		{
			e.ahnn(shape, out shape.fcg, out shape.fch, out shape.fci, out shape.fcj);
		}
		return shape;
	}

	public override bool Contains(EvalContext a, ushort b, double e, double g)
	{
		BoundingBox2 box = Interpolator.Interpolate(b, Stroke, Fill);
		Operand2 shape = new Operand2(in box);
		// This is a half-open test: a point on the start edge hits, while one on the far edge does
		// not.
		return e >= shape.fcg && e < shape.fcg + shape.fci && g >= shape.fch && g < shape.fch + shape.fcj;
	}

	public override bool Contains(EvalContext a, ushort b, Operand2 e)
	{
		BoundingBox2 box = Interpolator.Interpolate(b, Stroke, Fill);
		Operand2 shape = new Operand2(in box);
		// Negative extents are normalized first, so start 10 with extent -4 becomes 6 to 10. The
		// strict comparisons then make boxes that only touch edges miss.
		double num = e.fcg + e.fci;
		double num2;
		double num3;
		if (e.fcg <= num)
		{
			num2 = e.fcg;
		}
		else
		{
			num2 = num;
			num = e.fcg;
		}
		double num4 = e.fch + e.fcj;
		if (e.fch <= num4)
		{
			num3 = e.fch;
		}
		else
		{
			num3 = num4;
			num4 = e.fch;
		}
		return (num2 < shape.fcg + shape.fci && num > shape.fcg && num3 < shape.fch + shape.fcj && num4 > shape.fch) ? true : false;
	}
}
