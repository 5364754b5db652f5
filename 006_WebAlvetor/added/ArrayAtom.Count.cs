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
