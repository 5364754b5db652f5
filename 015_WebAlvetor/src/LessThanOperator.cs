/// <summary>
/// Implements a less-than operator. Evaluate fetches two comparable operands from the context, and
/// CompareOperands turns their comparison into a result through context.urs.
/// </summary>
internal sealed class LessThanOperator : OperatorBase
{
	public LessThanOperator()
	{
	}
	public override string ToString()
	{
		return StringTable.adwg(1990507822);
	}
	[System.Runtime.CompilerServices.SpecialName]
	public override OperatorKind OperatorKind()
	{
		return global::OperatorKind.Less2;
	}
	public override ScriptValue Evaluate(EvalContext context)
	{
		ScriptValue.ConstantExpression left, right;
		// A non-null failure means usm could not supply both operands as Comparable. It is passed
		// through context.ury instead of a comparison.
		ScriptValue failure = context.usm(out left, out right, ValueKind.Comparable, StringTable.adwg(1990508839));
		if(failure != null)
		{
			return context.ury(failure);
		}
		return CompareOperands(context, left, right);
	}
	public static ScriptValue CompareOperands(EvalContext context, ScriptValue.ConstantExpression left, ScriptValue.ConstantExpression right)
	{
		// When both operands are string literals they are compared ordinally by UTF-16 code units,
		// so "B" < "a" is true. Any other pair of operands is compared as doubles.
		if((left is ScriptValue.StringLiteral) == true && (right is ScriptValue.StringLiteral) == true)
		{
			return context.urs(string.CompareOrdinal(left.AsString(context.upw()), right.AsString(context.upw())) < 0);
		}
		double n = left.AsDouble(context.upw());
		double o = right.AsDouble(context.upw());
		// Both tests fail only when either value is NaN, since NaN < 1 and NaN >= 1 are both
		// false. That case returns context.urx() rather than true or false.
		if(n < o)
		{
			return context.urs(true);
		}
		if(n >= o)
		{
			return context.urs(false);
		}
		return context.urx();
	}
}
