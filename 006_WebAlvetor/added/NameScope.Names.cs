// Restored for the build: the scope chain's operations under other names. Bind(evaluator, name, value)
// (Evaluator2.BindValue: function definitions bind their name, a `var` declaration binds it with a null value) =
// PutValue, the store that goes to the cached scope or the root and leaves an existing name unchanged for a null value
// (Evaluator2's other store, SetTargetValue, is ResolveExact; PutValue is called by no name of its own).
// Extend(context) / ypz(context): NamedChildContainer and NullableHelper run a block in a sequence's context as
// `RunBlockRange(new TileWrapper(sequence), GetScopes().Extend(sequence.GetContext()), null, 0, 0, handler)`, the same
// statement RichTextElement writes with GetScopes().WithWrapper(sequence.GetContext()) (ScriptDocument's RunInScope
// likewise): = WithWrapper.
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
