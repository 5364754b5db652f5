using System.Runtime.CompilerServices;

internal sealed class GoToFrameOperator : Operation
{
	public int FrameIndex;

	[SpecialName]
	public override OperatorKind Kind()
	{
		return OperatorKind.GoToFrame;
	}

	public override Expression2 Accept(Evaluator2 evaluator)
	{
		if (FrameIndex >= 0)
			evaluator.GetCurrentObject().SetTargetIndex(FrameIndex);
		return null;
	}
}
