internal sealed partial class DerivedStyleNode
{
	public override ExpressionBuilder3 WithArgs(FlaggedBase[] args)
	{
		return new DerivedStyleNode(version, kind, Flags, Concat(Arguments, args), Conditions);
	}

	public override ExpressionBuilder3 WithConditions(FlagBase[] conditions)
	{
		return new DerivedStyleNode(version, kind, Flags, Arguments, Concat(Conditions, conditions));
	}
}
