/// <summary>
/// Holds a CompactKey context and a uint-keyed sorted map of EntryInfo. The copy constructor shares
/// the source's map instance rather than copying it, so either holder sees the other's edits.
/// </summary>
internal class EntryHolder
{
	protected CompactKey Context;

	protected System.Collections.Generic.SortedDictionary<uint, EntryInfo> Entries;

	public EntryHolder()
	{
	}

	public EntryHolder(EntryHolder other)
	{
		Context = other.Context;
		Entries = other.Entries;
	}

	public CompactKey GetContext()
	{
		return Context;
	}

	public System.Collections.Generic.SortedDictionary<uint, EntryInfo> GetEntries()
	{
		return Entries;
	}
}
