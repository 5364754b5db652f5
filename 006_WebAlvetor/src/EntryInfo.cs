/*
 * Records an entry's index, optional owning Rectangle2, depth and last-entry flag; the values are
 * set only in the constructor and exposed through read-only accessors.
 */
#nullable enable

internal sealed class EntryInfo {	
	private ushort index;
	private Rectangle2? owner;
	private int depth;
	private bool isLast;
	
	public EntryInfo(ushort index, Rectangle2? owner, int depth, bool isLast) {
		this.index = index;
		this.owner = owner;
		this.depth = depth;
		this.isLast = isLast;
	}
	
	public ushort Index() {
		return index;
	}
	
	public Rectangle2? Owner() {
		return owner;
	}
	
	public int Depth() {
		return depth;
	}
	
	public bool IsLast() {
		return isLast;
	}
}
