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
