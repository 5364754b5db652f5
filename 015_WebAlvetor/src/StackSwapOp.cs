/// <summary>
/// Operator that swaps the top two values on the stack.
/// </summary>
internal sealed class StackSwapOp : OperatorBase
{
	/// <summary>
	/// Constructor.
	/// </summary>
	public StackSwapOp()
	{
	}

	/// <summary>
	/// Converts to an unambiguous string.
	/// </summary>
	public override string ToString()
	{
		return StringTable.Get(1990502757);
	}

	/// <summary>
	/// Gets the kind identifying this operator.
	/// </summary>
	public override OperatorKind Kind
	{
		get
		{
			return OperatorKind.StackSwap;
		}
	}

	/// <summary>
	/// Exacetes this operator.
	/// </summary>
	/// <param name="context">The execution context.</param>
	public override ScriptValue Execute(EvalContext context)
	{
        // A non-null result from Pop is an error and is returned as is.
        ScriptValue first;
        ScriptValue obj = context.Pop(out first);
		if (obj != null)
		{
			return obj;
		}
		// If the second pop fails with an error value, the first value is pushed back before that
		// error is returned, so the stack is not left short.
		obj = context.Pop(out var second);
		if (obj != null)
		{
			if (!(obj is ScriptValue.ErrorValue))
			{
				return obj;
			}
			return context.Push(first) ?? obj;
		}
		// Pushing first and then second reverses their order. A non-null push result stops the
		// sequence.
		return context.Push(first) ?? context.Push(second);
	}
}
