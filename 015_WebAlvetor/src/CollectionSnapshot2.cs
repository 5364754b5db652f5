/// <summary>
/// Holds a non-null ICollection&lt;T&gt; and, on each ToArray call, copies its current items into a
/// new array sized from its Count.
/// </summary>
internal sealed class CollectionSnapshot2<T>
{
	private System.Collections.Generic.ICollection<T> items;

	public CollectionSnapshot2 (System.Collections.Generic.ICollection<T> items)
	{
		if (items == null)
			throw new System.ArgumentNullException (StringTable.adwg (1990497083));
		this.items = items;
	}

	public T[] ToArray ()
	{
		T[] result = new T[this.items.Count];
		this.items.CopyTo (result, 0);
		return result;
	}
}
