// Restored for the build: the Count of ArrayAtom (IList<Atom> and ICollection), missing from every copy; it is
// the native count its indexer setter, the SetAtom* methods and Insert already check the index against.
internal sealed partial class ArrayAtom
{
	public int Count
	{
		get
		{
			int count = Handle.GetInt32Prop(LookupKeys.LookupKey22, 0);
			GC.KeepAlive(this);
			return count;
		}
	}
}
