/// <summary>
/// Makes the node found at targetName the evaluator's current object when the lookup yields a
/// SequenceNode, otherwise changing nothing. It always returns null.
/// </summary>
internal sealed class TargetAssignment : Operation
{
	public string targetName;
	public TargetAssignment() {
	}
	public override string ToString() {
		return ManifestStrings.ResolveString(-42059756) + targetName + ManifestStrings.ResolveString(-42041671);
	}
	public override OperatorKind Kind() {
		return OperatorKind.SetTarget;
	}
	public override Expression2 Accept(Evaluator2 evaluator) {
		SequenceNode node = evaluator.FindPath(targetName) as SequenceNode;
		if (node != null) {
			evaluator.SetCurrentObject(node);
		}
		return null;
	}
}
