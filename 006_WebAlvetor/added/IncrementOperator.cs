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
