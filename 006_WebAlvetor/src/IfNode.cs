/// <summary>
/// Conditional node. A non-null pop result is returned unchanged, a false condition returns null,
/// and a true condition returns the result of advancing the cursor to Value.
/// </summary>
internal sealed class IfNode : OperandBase {
	public IfNode() {
	}

	public override string ToString() {
		return ManifestStrings.ResolveString(-42061899) + this.Value.ToString() + ManifestStrings.ResolveString(-42041671);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override OperatorKind Kind() {
		return OperatorKind.If;
	}

	public override Expression2 Accept(Evaluator2 evaluator) {
		bool condition;
		Expression2 result = evaluator.PopBool(out condition);
		if (result == null) {
			if (!condition) {
				return null;
			}

			result = evaluator.AdvanceCursor(this.Value);
		}
		return result;
	}

}
