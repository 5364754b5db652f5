// Restored for the build: the Count of ObjectCollection (IList<IndirectObject> and ICollection), missing from
// every copy; it is the native count its CopyTo methods and its enumerator already run up to.
internal sealed partial class ObjectCollection
{
	public int Count
	{
		get
		{
			int count = nativeDocument.GetCount();
			GC.KeepAlive(this);
			return count;
		}
	}
}
