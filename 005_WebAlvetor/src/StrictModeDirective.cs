internal sealed class StrictModeDirective : OrderingBase
{
	public byte Value;

	public StrictModeDirective()
	{
	}

	public override string ToString()
	{
		return LiteralDecoder.gej(1102816522) + Value.ToString() + LiteralDecoder.gej(1102832476);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override ComparisonKind NodeType()
	{
		return ComparisonKind.StrictMode;
	}

	public override ComparisonResult Accept(ComparisonContext context)
	{
		// Returns null because this directive produces no value when visited.
		return null;
	}
}
