using WebAlvetor.IG.Atoms;

internal sealed partial class SourceMatcher
{
	public override ExpressionBuilder3 WithArgs(FlaggedBase[] args)
	{
		return new SourceMatcher(Flags, Concat(Arguments, args), Conditions, Mode, Children);
	}

	public override ExpressionBuilder3 WithConditions(FlagBase[] conditions)
	{
		return new SourceMatcher(Flags, Arguments, Concat(Conditions, conditions), Mode, Children);
	}
}
