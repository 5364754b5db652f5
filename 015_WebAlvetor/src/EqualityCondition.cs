/// <summary>
/// Script operator that pops two operands, converts both to numbers and pushes whether they are
/// numerically equal. The first error from popping or converting is passed to context.Fail and
/// stops evaluation.
/// </summary>
internal sealed class EqualityCondition
    : OperatorBase {
    public override string ToString() {
        return StringTable.Get(1990506996); }


    [System.Runtime.CompilerServices.SpecialName]
    public override OperatorKind Kind() {
        return OperatorKind.Equals; }


    public override ScriptValue Execute(EvalContext context) {
        ScriptValue left, right;
        ScriptValue error = context.PopOperands(out left, out right);
        if (error != null) {
            return context.Fail(error); }

        double leftValue;
        error = left.ToNumber(context, out leftValue);
        if (error != null) {
            return context.Fail(error); }

        double rightValue;
        error = right.ToNumber(context, out rightValue);
        if (error != null) {
            return context.Fail(error); }

        // This is a plain double comparison, so NaN equals nothing, not even itself.
        return context.PushBool(leftValue ==  rightValue); } }
