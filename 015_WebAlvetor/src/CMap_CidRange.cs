internal sealed partial class CMap {
/// <summary>
/// An inclusive code interval whose codes map to consecutive CIDs, with Cid going to Low. Contains
/// checks both bounds, and LookupCid adds code minus Low to Cid.
/// </summary>
internal struct CidRange
{
	public readonly int Low;
	public readonly int High;
	public readonly int Cid;

	public CidRange(int lo, int hi, int value)
	{
		Low = lo;
		High = hi;
		Cid = value;
	}

	public bool Contains(int code)
	{
		if (code >= Low)
		{
			return code <= High;
		}
		return false;
	}

	public override string ToString()
	{
		return StringTable.adwg(1990508839) + Low.ToString(StringTable.adwg(1990326422)) + StringTable.adwg(1990450073) + High.ToString(StringTable.adwg(1990326422)) + StringTable.adwg(1990450083) + $"{Cid}";
	}
}
}
