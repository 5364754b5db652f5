/// <summary>
/// Operator that duplicates the top value on the stack.
/// </summary>
internal sealed class DuplicateOp : OperatorBase
{
	/// <summary>
	/// Constructor.
	/// </summary>
	public DuplicateOp()
	{
	}

	/// <summary>
	/// Converts to an unambiguous string.
	/// </summary>
	public override string ToString()
	{
		return StringTable.Get(1990503405);
	}

	/// <summary>
	/// Gets the kind identifying this operator.
	/// </summary>
	public override OperatorKind Kind
	{
		get
		{
			return OperatorKind.PushDuplicate;
		}
	}

	/// <summary>
	/// Exacetes this operator.
	/// </summary>
	/// <param name="context">The execution context.</param>
	public override ScriptValue Execute(EvalContext context)
	{
        // Peek leaves the top in place. Pushing it then gives two copies, and an empty stack is
        // raised as an error.
        ScriptValue obj = context.Peek(out var value);
		if (obj != null)
		{
			return context.Raise(obj);
		}
		return context.Push(value);
	}
}
