internal sealed class DivideOperator : OrderingBase
{
	public DivideOperator()
	{
	}

	public override string ToString()
	{
		return LiteralDecoder.gej(1102830521);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override ComparisonKind NodeType()
	{
		return ComparisonKind.Divide;
	}

	public override ComparisonResult Accept(ComparisonContext context)
	{
		ComparisonResult left;
		ComparisonResult right;
		// Every failure, whether fetching or converting, is wrapped through smm so callers see one
		// error form.
		var error = context.smv(out left, out right);
		if (error != null)
		{
			return context.smm(error);
		}

		double dividend;
		error = left.__ne36164a12714138f42a4013b(context, out dividend);
		if (error != null)
		{
			return context.smm(error);
		}

		double divisor;
		error = right.__ne36164a12714138f42a4013b(context, out divisor);
		if (error != null)
		{
			return context.smm(error);
		}

		// Plain double division: a zero divisor gives infinity or NaN, never an exception.
		return context.smg(dividend / divisor);
	}
}
