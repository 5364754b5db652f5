/*
 * Operation that, when evaluated, stops auto-advance on the evaluator's current sequence node and
 * steps its target index forward by one.
 */
#pragma warning disable CS0108 // XX hides inherited member YY.
#nullable disable
internal sealed class NextFrameAction : Operation
{
	/// <summary>
	/// Establishes a new instance of this type.
	/// </summary>
	public NextFrameAction()
	{
	}

	public override string ToString() => ManifestStrings.ResolveString(-42062579);

	public override OperatorKind Kind() => OperatorKind.NextFrame;

	public override Expression2 Accept(Evaluator2 a)
	{
		SequenceNode re = a.GetCurrentObject();
		re.SetAutoAdvance(false);
		// Example: a target index of 3 becomes 4.
		int theta = re.GetTargetIndex() + 1;
		re.SetTargetIndex(theta);
		return null;
	}
}
