using WebAlvetor.IG.Atoms;

internal sealed class EndToken : Operation {

	/// <summary>
	/// Text form is a resolved resource string, not a literal.
	/// </summary>
	public override string ToString() {
		return ManifestStrings.ResolveString(-42063711);
	}

	public override OperatorKind Kind() { return OperatorKind.End; }

	/// <summary>
	/// Ends evaluation by producing a root value flagged false.
	/// </summary>
	public override Expression2 Accept(Evaluator2 evaluator) {
		return evaluator.CreateRootValue(false, ManifestStrings.ResolveString(-42063681));
	}

}
