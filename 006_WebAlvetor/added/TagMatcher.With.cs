using WebAlvetor.IG.Atoms;

internal sealed partial class TagMatcher
{
	public override ExpressionBuilder3 WithArgs(FlaggedBase[] args)
	{
		return new TagMatcher(Flags, Concat(Arguments, args), Conditions, Mode, Children);
	}

	public override ExpressionBuilder3 WithConditions(FlagBase[] conditions)
	{
		return new TagMatcher(Flags, Arguments, Concat(Conditions, conditions), Mode, Children);
	}
}
