using System;

internal sealed class TryStatement : OrderingBase
{
	public amp Block;
	/// <summary>
	/// Offsets are 16-bit, so block positions above 65535 cannot be represented.
	/// </summary>
	public byte Flags;
	public string Label;
	public ushort StartOffset, EndOffset, HandlerOffset;

	public TryStatement()
	{
	}

	public override string ToString()
	{
		return LiteralDecoder.gej(1102816156) + StartOffset.ToString() + LiteralDecoder.gej(1102832453) + EndOffset.ToString() + LiteralDecoder.gej(1102832453) + HandlerOffset.ToString() + LiteralDecoder.gej(1102832476);
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override ComparisonKind NodeType()
	{
		return ComparisonKind.Try;
	}

	public override ComparisonResult Accept(ComparisonContext context)
	{
		return context.sly(this);
	}
}
