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
