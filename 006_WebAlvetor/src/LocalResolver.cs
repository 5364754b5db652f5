/*
 * Runs the define-local operation: it takes a key and a value from the evaluator, turns the key
 * into a name and binds that name to the value.
 */
using WebAlvetor.IG.Atoms;

internal sealed class LocalResolver : Operation
{
	public override string ToString()
	{
		return ManifestStrings.ResolveString(-42057320);
	}

	public override OperatorKind Kind()
	{
			return OperatorKind.DefineLocal;
	}

	public override Expression2 Accept(Evaluator2 evaluator)
	{
		Expression2 key;
		// A non-null result from each step is an error expression and is returned at once, so
		// binding happens only when both the pop and the text conversion succeed.
		Expression2 result = evaluator.PopTwo(out key, out var value);
		if (result != null)
		{
			return result;
		}
		result = key.ToText(evaluator, out var name);
		if (result != null)
		{
			return result;
		}
		return evaluator.BindValue(name, value);
	}
}
