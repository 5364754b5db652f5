internal abstract partial class NameScope
{
	public Expression2 Bind(Evaluator2 evaluator, string name, Expression2 value)
	{
		return PutValue(evaluator, name, value);
	}

	public NameScope Extend(Expression2.ScriptObject o)
	{
		return WithWrapper(o);
	}

	public NameScope ypz(Expression2.ScriptObject o)
	{
		return WithWrapper(o);
	}
}
