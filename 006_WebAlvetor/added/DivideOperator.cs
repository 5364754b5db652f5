// Restored for the build: the ActionScript Divide operation (opcode 13, OperatorKind.Divide), missing from every copy;
// ActionReader's opcode table builds it. Written as MultiplyOperator (opcode 12) with the quotient: both operands
// converted to numbers, left then right, the first error stops it, IEEE division (x/0 gives Infinity or NaN). Its name
// text (ToString) is a hidden string the code does not show, so it is not written.
internal sealed class DivideOperator : Operation {
    public DivideOperator() {
    }
    public override OperatorKind Kind() {
        return OperatorKind.Divide;
    }
    public override Expression2 Accept(Evaluator2 a) {
        Expression2 b;Expression2 c;Expression2 d=a.PopTwo(out b,out c);if(d!=null)return a.NullToUndefined(d);double e;d=b.ToNumber(a,out e);if(d!=null)return a.NullToUndefined(d);double f;d=c.ToNumber(a,out f);if(d!=null)return a.NullToUndefined(d);return a.PushNumber(e/f);
    }
}
