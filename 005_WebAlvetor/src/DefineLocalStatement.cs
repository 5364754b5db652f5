internal sealed class DefineLocalStatement : OrderingBase
{
	public DefineLocalStatement()
	{
	}

	public override string ToString()
	{
		return LiteralDecoder.gej(1102830717);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override ComparisonKind NodeType()
	{
		return ComparisonKind.DefineLocal;
	}

	public override ComparisonResult Accept(ComparisonContext context)
	{
		ComparisonResult left;
		ComparisonResult right;
		// Each failure path returns the raw error, unlike the other operators that wrap it through
		// the context.
		var error = left = null;
		error = context.smv(out left, out right);
		if (error != null)
		{
			return error;
		}

		string name;
		// The left operand must yield a name; the right operand is bound to it unevaluated.
		error = left.__n1e58d638c82f748beb2edf9b(context, out name);
		if (error != null)
		{
			return error;
		}

		return context.slt(name, right);
	}
}
