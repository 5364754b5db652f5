/// <summary>
/// Abstract GeometryBase with a ScriptDocument field whose geometry queries do nothing:
/// TransformRect returns null, and ContainsPoint and IntersectsRect return false for any input.
/// </summary>
internal abstract class ValueVisitorBase : GeometryBase
{
	public ScriptDocument Context;

	protected ValueVisitorBase()
	{
	}

	public override Rectangle2 TransformRect(Evaluator2 evaluator, ushort page, AffineMatrix3 matrix)
	{
		return null;
	}

	public override bool ContainsPoint(Evaluator2 evaluator, ushort page, double x, double y)
	{
		return false;
	}

	public override bool IntersectsRect(Evaluator2 evaluator, ushort page, Rectangle2 rect)
	{
		return false;
	}
}
