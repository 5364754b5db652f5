/// <summary>
/// Represents the GetUrl2 operator with a LoadFlags target; evaluating it always returns the
/// evaluator's statement error for this node.
/// </summary>
internal sealed class UrlNode : Operation
{
	public LoadFlags target;

	public override string ToString()
	{
		return string.Concat("Target=", target.ToString(), "/>");
	}

	public override OperatorKind Kind()
	{
		return OperatorKind.GetUrl2;
	}

	public override Expression2 Accept(Evaluator2 a)
	{
		return a.CreateStatementError(true, this);
	}
}
