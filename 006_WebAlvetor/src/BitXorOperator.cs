/// <summary>
/// Pops two integers, pushes their bitwise XOR and reports the BitXor kind. When popping fails, it
/// returns the error through NullToUndefined and pushes nothing.
/// </summary>
internal sealed class BitXorOperator : Operation {
	public override string ToString() {
		return ManifestStrings.ResolveString(-42049424);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override OperatorKind Kind() {
		return OperatorKind.BitXor;
	}

	public override Expression2 Accept(Evaluator2 evaluator) {
		int left;
		int right;
		Expression2 error = evaluator.PopTwoInts(out left, out right);
		if (error != null) {
			return evaluator.NullToUndefined(error);
		}
		return evaluator.PushInt(left ^ right);
	}
}
