/// <summary>
/// Operation of kind Pop that hands evaluation to the evaluator's DiscardValue and returns its
/// result.
/// </summary>
sealed class PopAction:Operation {
	public PopAction () {
		
	}
	public override string ToString () {
		return ManifestStrings.ResolveString (-42059106);
	}
	public override OperatorKind Kind () {
		return OperatorKind.Pop;
	}
	public override Expression2 Accept (Evaluator2 evaluator_) {
		return evaluator_.DiscardValue ();
	}
}
