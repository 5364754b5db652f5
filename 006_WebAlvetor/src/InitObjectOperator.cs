/// <summary>
/// Builds a script object from the evaluator stack, reading a count on top and then that many
/// key-value pairs beneath it, and pushes the finished object.
/// </summary>
internal sealed class InitObjectOperator : Operation
{
	public override string ToString()
	{
		return ManifestStrings.ResolveString(-42061887);
	}

	public override OperatorKind Kind()
	{
		return OperatorKind.InitObject;
	}

	public override Expression2 Accept(Evaluator2 evaluator)
	{
		Expression2 error = evaluator.PopDouble(out double countValue);
		if (error != null)
		{
			return evaluator.NullToUndefined(error);
		}
		uint count;
		// The count must be a whole number from 0 to uint.MaxValue. NaN fails the comparisons, and
		// 2.5 truncates to 2, which differs from 2.5, so both get the brace error.
		if (!(countValue >= 0.0) || !(countValue <= 4294967295.0) || (count = (uint)System.Math.Truncate(countValue)) != countValue)
		{
			return evaluator.CreateBraceError(true, ManifestStrings.ResolveString(-42044517));
		}
		Expression2.ScriptObject result = new Expression2.ScriptObject(evaluator.GetEnvironment());
		for (uint i = 0u; i < count; i++)
		{
			error = evaluator.PopTwo(out Expression2 key, out Expression2 value);
			if (error != null)
			{
				return evaluator.NullToUndefined(error);
			}
			// The first key that cannot become text, or the first failing property set, aborts the
			// build and returns that error.
			error = key.ToText(evaluator, out string name) ?? result.SetValue(evaluator, name, value);
			if (error != null)
			{
				return evaluator.NullToUndefined(error);
			}
		}
		return evaluator.PushOrNull(result);
	}
}
