// Restored for the build: RenderCache writes the resources a drawing used as a new dictionary when the owner has none
// ("Otherwise they are merged into the existing one"), testing `resolver.GetEntryCount() > 0` first and merging with
// `resolver.MergeInto(owner, resources)`: the resolver's table (NamedTable) counts its entries with CountEntries and
// copies them into an existing dictionary, merging nested tables, with FillAtom(IndirectObject, DictAtom).
internal sealed partial class FunctionResolver
{
	public int GetEntryCount()
	{
		return CountEntries();
	}

	public void MergeInto(IndirectObject document, DictAtom target)
	{
		FillAtom(document, target);
	}
}
