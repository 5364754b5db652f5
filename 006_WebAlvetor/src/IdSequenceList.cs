/*
 * A list of reference slots whose CreateNext appends slots numbered 0, 1, 2 in order.
 */
using System.Collections.Generic;

internal sealed class IdSequenceList : List<ReferenceSlot>
{
	private int nextId;

	public IdSequenceList()
	{
	}

	public ReferenceSlot CreateNext()
	{
		ReferenceSlot slot = new ReferenceSlot(this.nextId++);
		this.Add(slot);
		return slot;
	}
}
