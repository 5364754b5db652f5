/// <summary>
/// Carries a list of strings alongside a typed operand's id, flags and token, and reports
/// StringArray as its default build kind.
/// </summary>
internal sealed class KeyedStringSet : TypedOperand
{
	public readonly string[] Values;

	public KeyedStringSet(int id, DescriptorFlags flags, OperatorToken token, params string[] values)
		: base(id, flags, token)
	{
		Values = values;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override BuildKind GetDefaultKind()
	{
		return BuildKind.StringArray;
	}
}
