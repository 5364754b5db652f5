/*
 * Keeps a non-null collection reference and, on each ToArray call, copies the items it holds at
 * that moment into a new array.
 */
using System;

/// <exclude/>
internal sealed class CollectionSnapshot<T0> {

	private System.Collections.Generic.ICollection<T0> items;

	/// <exclude/>
	public CollectionSnapshot(System.Collections.Generic.ICollection<T0> items) {
		if (items == null) {
			throw new ArgumentNullException(StringTable.adwg(1990499447));
		}
		this.items = items;
		return;
	}

	/// <exclude/>
	public T0[] ToArray() {
		// The array is sized from Count at call time, so an empty collection gives a zero-length
		// array.
		T0[] result = new T0[this.items.Count];
		this.items.CopyTo(result, 0);
		return result;
	}
}
