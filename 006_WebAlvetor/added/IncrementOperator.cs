// Restored for the build: the ActionScript Increment operation (opcode 80, OperatorKind.Increment), missing from every
// copy; ActionReader's opcode table builds it. Written as the twin of DecrementOperator (opcode 81): pop one number,
// push it plus one. Its name text (ToString) is a hidden string the code does not show, so it is not written.
internal sealed class IncrementOperator : Operation {
	public IncrementOperator() {
	}
	public override OperatorKind Kind() {
		return OperatorKind.Increment;
	}
	public override Expression2 Accept(Evaluator2 cx) {
		double oper;
		Expression2 err = cx.PopDouble(out oper);
		return (err != null) ? cx.NullToUndefined(err) : cx.PushNumber(oper + 1);
	}
}
