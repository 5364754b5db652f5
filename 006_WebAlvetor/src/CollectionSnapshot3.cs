/*
 * Holds a collection, rejecting null at construction, and copies its current contents into a
 * freshly sized array on each ToArray call.
 */
using System;
using System.Collections.Generic;

internal sealed class CollectionSnapshot3<T>
{
	private ICollection<T> items;
	public CollectionSnapshot3 (ICollection<T> items)
	{
		if (items == null)
			throw new ArgumentNullException (ManifestStrings.ResolveString (-42073579));
		this.items = items;
	}
	public T[] ToArray ()
	{
		T[] result = new T[items.Count];
		items.CopyTo (result, 0);
		return result;
	}
}
