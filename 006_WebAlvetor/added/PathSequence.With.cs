using WebAlvetor.IG.Atoms;

internal sealed partial class PathSequence
{
	public override ExpressionBuilder3 WithArgs(FlaggedBase[] args)
	{
		return new PathSequence(Flags, Concat(Arguments, args), Conditions, Children);
	}

	public override ExpressionBuilder3 WithConditions(FlagBase[] conditions)
	{
		return new PathSequence(Flags, Arguments, Concat(Conditions, conditions), Children);
	}
}
