/*
 * Integer left-shift operation: pops two ints and pushes a2 << a3, or returns the pop error
 * through NullToUndefined instead of pushing.
 */
using System.Runtime.CompilerServices;

internal sealed class BitShiftOperator : Operation {
	public override string ToString() {
		return ManifestStrings.ResolveString(-42049481);
	}

	[SpecialName]
	public override OperatorKind Kind() {
		return OperatorKind.BitLShift;
	}

	public override Expression2 Accept(Evaluator2 a) {
		Expression2 error = a.PopTwoInts(out int a2, out int a3);
		if (error != null) {
			return a.NullToUndefined(error);
		}
		// C# masks an int shift count to its low five bits, so 3 << 2 gives 12 and 1 << 33 gives
		// 2.
		return a.PushInt(a2 << a3);
	}
}
