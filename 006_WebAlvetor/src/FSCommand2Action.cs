/// <summary>
/// Operation of kind FSCommand2 whose Accept produces no expression and returns null for any
/// evaluator.
/// </summary>
sealed class FSCommand2Action:Operation {
	public FSCommand2Action () {
		
	}
	public override string ToString () {
		return ManifestStrings.ResolveString (-42063565);
	}
	public override OperatorKind Kind () {
		return OperatorKind.FSCommand2;
	}
	public override Expression2 Accept (Evaluator2 evaluator_) {
		return null;
	}
}
