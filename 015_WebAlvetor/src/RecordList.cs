/// <summary>
/// List of ObjectReference2 items whose AddNewItem assigns increasing sequence numbers.
/// </summary>
internal sealed class RecordList: System.Collections.Generic.List<ObjectReference2>
{
	private int nextIndex;
	public RecordList() {}
	public ObjectReference2 AddNewItem() { ObjectReference2 anchor = new ObjectReference2(nextIndex++); Add(anchor); return anchor; }
}
