using WebAlvetor.IG.Atoms;

internal partial class CompositeMatcher
{
	public override ExpressionBuilder3 WithArgs(FlaggedBase[] args)
	{
		return new CompositeMatcher(Flags, Concat(Arguments, args), Conditions, Children);
	}

	public override ExpressionBuilder3 WithConditions(FlagBase[] conditions)
	{
		return new CompositeMatcher(Flags, Arguments, Concat(Conditions, conditions), Children);
	}
}
