// Restored for the build: ExpressionBuilder3's abstract WithArgs/WithConditions ("the With helpers go through WithArgs
// and WithConditions, which subclasses implement to produce a builder"; "each With helper wraps a single argument or
// condition in a one-element array, so a combined list is built by the subclass or by Concat"): the same matcher with
// the list combined by ExpressionBuilder3.Concat(existing, added), built with the constructor that takes the argument
// and condition lists (declared by the class and called by nothing else), as DerivedStyleNode's (igops-49).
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
