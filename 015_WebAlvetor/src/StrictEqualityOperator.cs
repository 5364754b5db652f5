/// <summary>
/// Evaluates strict equality between two operands: a pending result from fetching them is returned
/// as it is, identical references are equal, constants compare as doubles, string literals compare
/// by rgx, and anything else is unequal.
/// </summary>
internal sealed class StrictEqualityOperator : OperatorBase {
    public StrictEqualityOperator() { }
    public override string ToString() {
        return StringTable.adwg(1990502838);
    }
    public override OperatorKind GetOperator() {
        return OperatorKind.StrictEquals;
    }
    public override ScriptValue Evaluate(EvalContext context) {
        ScriptValue lhs, rhs;
        // ush fills both operands; a non-null result is returned through urz instead of comparing.
        ScriptValue r = context.ush(out lhs, out rhs);
        if (null!=r) return context.urz(r);
        if (object.ReferenceEquals(lhs,rhs)) return context.urs(true);
        ScriptValue.ConstantBase num1 = lhs as ScriptValue.ConstantBase;
        if(null!=num1){
          ScriptValue.ConstantBase num2=rhs as ScriptValue.ConstantBase;
          // Both sides must be constants; NaN never equals itself under ==.
          return context.urs(null!=num2&&num1.AsDouble(context.upw())==num2.AsDouble(context.upw()));
        }
        ScriptValue.StringLiteral name1=lhs as ScriptValue.StringLiteral;
        if(null!=name1){
          ScriptValue.StringLiteral name2=rhs as ScriptValue.StringLiteral;
          return context.urs(null!=name2&&name1.rgx==name2.rgx);
        }
        return context.urs(false);
    }
}
