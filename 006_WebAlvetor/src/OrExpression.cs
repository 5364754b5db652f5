/*
 * Or operation for the evaluator: it pops two booleans and pushes their logical or. When popping
 * fails, it returns the evaluator's error after passing it through NullToUndefined.
 */
using System.Runtime.CompilerServices;
using WebAlvetor.IG.Elements;

internal sealed class OrExpression : Operation
{
	public OrExpression()
	{
	}

	public override string ToString()
	{
		return ManifestStrings.ResolveString(-42062485);
	}



	[SpecialName]
	public override OperatorKind Kind()
		=> OperatorKind.Or;

	public override Expression2 Accept(Evaluator2 evaluator)
	{
		bool left, right;
		Expression2 error = evaluator.PopTwoBools(out left, out right);
		if (error != null)
			return evaluator.NullToUndefined(error);
		return evaluator.PushBool(left || right);
	}
}
