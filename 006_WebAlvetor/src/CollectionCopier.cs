/*
 * Wraps a non-null collection and turns it into array snapshots, sized by its current Count and
 * filled through CopyTo.
 */
using System;
using System.Collections.Generic;

internal sealed class CollectionCopier<T0>
{
	private ICollection<T0> collection;

	public CollectionCopier(ICollection<T0> source)
	{
		if (source == null)
		{
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42016889));
		}
		collection = source;
	}

	public T0[] ToArray()
	{
		T0[] items = new T0[collection.Count];
		collection.CopyTo(items, 0);
		return items;
	}
}
