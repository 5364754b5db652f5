using System.Runtime.CompilerServices;

internal sealed class DragEndCommand : Operation
{
	[SpecialName]
	public override OperatorKind Kind()
	{
		return OperatorKind.EndDrag;
	}

	public override Expression2 Accept(Evaluator2 evaluator)
	{
		evaluator.Reset();
		return null;
	}
}
