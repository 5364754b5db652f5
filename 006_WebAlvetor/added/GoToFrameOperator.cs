// Restored for the build: the GoToFrame operation (code 129), missing from every copy; ActionReader.ReadGoToFrame
// builds it with the record's frame index. GoToLabelStatement moves the current timeline to its resolved index with
// GetCurrentObject().ltl(index), and a negative index means no target; GoToFrame does the same with its index. It
// does not change playback (the SWF format's GotoFrame only selects the frame; a following Play or Stop does the
// rest). No ToString: the operator's text is a hidden string the code does not show.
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
			evaluator.GetCurrentObject().ltl(FrameIndex);
		return null;
	}
}
