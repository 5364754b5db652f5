/*
 * Evaluates the RandomNumber() operator: pops one number and pushes a random whole number below
 * it, or zero for unusable input.
 */
using System;

internal sealed class RandomNode : Operation
{
	public override string ToString()
	{
		return "RandomNumber()";
	}

	public override OperatorKind Kind()
	{
		return OperatorKind.RandomNumber;
	}

	public override Expression2 Accept(Evaluator2 a)
	{
		Expression2 error = a.PopDouble(out double argument);
		// A failed pop returns the evaluator's error in place of a result.
		if (error != null)
			return a.NullToUndefined(error);
		// The argument is truncated, so 5.7 yields a whole number from 0 to 4. Values below 2, NaN
		// and positive infinity push zero.
		if (argument >= 2.0 && argument < double.PositiveInfinity)
			return a.PushNumber(Math.Truncate(a.GetRandom().NextDouble() * Math.Truncate(argument)));
		return a.PushZero();
	}
}
