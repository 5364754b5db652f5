internal sealed partial class CMap {
/// <summary>
/// Inclusive interval of valid codes for one code length. Bytes is that length, the hex digit count
/// divided by two, and ToString builds its number format from twice Bytes.
/// </summary>
internal struct CodeSpaceRange
{
	public readonly int Low;

	public readonly int High;

	public readonly int Bytes;

	public CodeSpaceRange(int lo, int hi, int bytes)
	{
		Low = lo;
		High = hi;
		Bytes = bytes;
	}

	public bool Matches(int code)
	{
		if (code >= Low)
		{
			return code <= High;
		}
		return false;
	}

	public override string ToString()
	{
		string text = StringTable.adwg(1990499589) + $"{Bytes * 2}";
		string text2 = StringTable.adwg(1990508839) + Low.ToString(text) + StringTable.adwg(1990450073) + High.ToString(text) + StringTable.adwg(1990508847);
		return text2;
	}
}
}
