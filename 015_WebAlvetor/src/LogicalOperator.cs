/// <summary>
/// Implements an instance test: it pops two operands, requires the right one to be a native
/// function, and returns a boolean from that function's IsInstance check, passing any error
/// through.
/// </summary>
internal sealed class LogicalOperator : OperatorBase
{
	public override string ToString()
	{
		return StringTable.Get(1990508280);
	}

	public override OperatorKind Kind
	{
		get
		{
			return OperatorKind.InstanceOf;
		}
	}

	public override ScriptValue Evaluate(EvalContext context)
	{
		ScriptValue left;
		ScriptValue right;
		ScriptValue error = context.PopOperands(out left, out right);
		if (error != null)
		{
			return context.Propagate(error);
		}
		ScriptValue.NativeFunction function = right as ScriptValue.NativeFunction;
		if (function == null)
		{
			return context.CreateError(true, StringTable.Get(1990507785));
		}
		error = function.IsInstance(context, left, out bool result);
		if (error != null)
		{
			return context.Propagate(error);
		}
		return context.CreateBoolean(result);
	}
}
