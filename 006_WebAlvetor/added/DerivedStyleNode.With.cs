// Restored for the build: ExpressionBuilder3's abstract WithArgs/WithConditions ("the With helpers go through WithArgs
// and WithConditions, which subclasses implement to produce a builder"; "each With helper wraps a single argument or
// condition in a one-element array, so a combined list is built by the subclass or by Concat"): the same node with the
// list combined by ExpressionBuilder3.Concat(existing, added), built with the constructor that takes the argument and
// condition lists.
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
