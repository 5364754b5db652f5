/*
 * An operation of the multibyte string length kind whose evaluation is handed entirely to
 * StringLengthFunction2.EvaluateLength.
 */
using System.Runtime.CompilerServices;

internal sealed class StringLengthFunction : Operation {
	public override string ToString() {
		return ManifestStrings.ResolveString(-42062763);
	}

	[SpecialName]
	public override OperatorKind Kind() {
		return OperatorKind.MbStringLength;
	}

	public override Expression2 Accept(Evaluator2 evaluator) {
		return StringLengthFunction2.EvaluateLength(evaluator);
	}
}
