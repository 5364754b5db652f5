/// <summary>
/// Implements string less-than: EvaluateLessThan gets two string operands from the context and
/// passes on any non-null result it returns instead; otherwise it compares them ordinally, so "B"
/// sorts before "a".
/// </summary>
internal sealed class LessThanOperator : OrderingBase {
	public LessThanOperator() {}

	public override string ToString() {
		return LiteralDecoder.Decode(1102816506);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override ComparisonKind GetStringLess() {
		return ComparisonKind.StringLess;
	}

	public override ComparisonResult EvaluateLessThan(ComparisonContext a) {
		string m;
		string n;
		ComparisonResult o = a.GetStringOperands(out m, out n);
		if (o != null) return a.Propagate(o);
		return a.FromBoolean(0 > string.CompareOrdinal(m, n));
	}}
