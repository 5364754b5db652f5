internal sealed class StrictEqualsOperator : OrderingBase
{
	public StrictEqualsOperator()
	{
	}

	public override string ToString()
	{
		return LiteralDecoder.gej(1102816637);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override ComparisonKind NodeType()
	{
		return ComparisonKind.StrictEquals;
	}

	public override ComparisonResult Accept(ComparisonContext context)
	{
		ComparisonResult left;
		ComparisonResult right;
		// Both operands are fetched together; if either fetch fails, the error is wrapped via smn
		// instead of being compared.
		var error = context.smv(out left, out right);
		if (error != null)
		{
			return context.smn(error);
		}

		// Reference equality short-circuits before any type-specific comparison, so the same
		// object always compares equal.
		if (left == right)
		{
			return context.smg(true);
		}

		var leftValue = left as ComparisonResult.qd;
		var leftItem = left as ComparisonResult.sd;
		if (leftValue != null)
		{
			var rightValue = right as ComparisonResult.qd;
			// Numeric operands compare by converted double value; a non-numeric right operand
			// makes the result false rather than an error.
			return context.smg(rightValue != null && leftValue.__ne36164a12714138f42a4013b(context.skl()) == rightValue.__ne36164a12714138f42a4013b(context.skl()));
		}
		else if (leftItem != null)
		{
			var rightItem = right as ComparisonResult.sd;
			// Item operands compare by their igl field; mixed operand kinds fall through to false.
			return context.smg(rightItem != null && leftItem.igl == rightItem.igl);
		}

		return context.smg(false);
	}
}
