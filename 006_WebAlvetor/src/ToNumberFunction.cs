/*
 * Converts the evaluator's top value to a number; any non-null early result, from peeking or from
 * conversion, is passed through NullToDefault and returned instead.
 */
using System.Runtime.CompilerServices;

internal sealed class ToNumberFunction : Operation {
	public override string ToString() {
		return ManifestStrings.ResolveString(-42058177);
	}

	[SpecialName]
	public override OperatorKind Kind() {
		return OperatorKind.ToNumber;
	}

	public override Expression2 Accept(Evaluator2 evaluator) {
		Expression2 t;
		Expression2 ret = evaluator.PeekValue(out t);

		if (ret != null) {
			return evaluator.NullToDefault(ret);
		}

		// A literal top value returns null with no conversion.
		if (t is Expression2.Literal) {
			return null;
		}

		double num;
		ret = t.ToNumber(evaluator, out num);
		if (ret != null) {
			return evaluator.NullToDefault(ret);
		}

		return evaluator.PopNumberOrError(num);
	}
}
