/*
 * Wraps a list and a selector so that each indexed read returns a point computed by the selector
 * from the whole list and the index. The count comes straight from the list.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

#pragma warning disable

[StructLayout(LayoutKind.Auto)]
internal struct PointFList<T> {
	
	private IIndexSelector<T> selector;
	
	private IList<T> items;
	
	public PointFList(IIndexSelector<T> selector, IList<T> items) {
		this.selector = selector;
		this.items = items;
	}
	
	public int GetCount() {
		return this.items.Count;
	}
	
	public PointD2 this[int i] {
		get {
			return this.selector.SelectSequence(this.items, i);
		}
	}
}
