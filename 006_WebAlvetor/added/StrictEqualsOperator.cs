internal sealed class StrictEqualsOperator : Operation
{
	public override OperatorKind Kind()
	{
		return OperatorKind.StrictEquals;
	}

	public override Expression2 Accept(Evaluator2 evaluator)
	{
		Expression2 atom1;
		Expression2 atom2;
		Expression2 error = evaluator.PopTwo(out atom1, out atom2);
		if (error != null)
		{
			return evaluator.NullToUndefined(error);
		}
		if (atom1 == atom2)
		{
			return evaluator.PushBool(true);
		}
		if (atom1 is Expression2.StringValue && atom2 is Expression2.StringValue)
		{
			return evaluator.PushBool(((Expression2.PrimitiveValue)atom1).GetText(evaluator.GetEnvironment()) == ((Expression2.PrimitiveValue)atom2).GetText(evaluator.GetEnvironment()));
		}
		if (atom1 is Expression2.Literal && atom2 is Expression2.Literal)
		{
			return evaluator.PushBool(((Expression2.PrimitiveValue)atom1).GetNumber(evaluator.GetEnvironment()) == ((Expression2.PrimitiveValue)atom2).GetNumber(evaluator.GetEnvironment()));
		}
		if (atom1 is Expression2.BooleanValue2 && atom2 is Expression2.BooleanValue2)
		{
			return evaluator.PushBool(atom1.ToBool() == atom2.ToBool());
		}
		return evaluator.PushBool(false);
	}
}
