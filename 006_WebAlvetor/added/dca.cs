// Restored for the build: the EndDrag operation (code 40, `new dca()` in ActionReader's table), missing from every
// copy. StartDrag (DragStartCommand) hands the drag to the evaluator's host hook HandleEvent; the hook beside it
// with no arguments, Reset(), is called by nobody else: EndDrag takes no operands and calls it. No ToString: the
// operator's name is a hidden string the code does not show.
using System.Runtime.CompilerServices;

internal sealed class dca : Operation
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
