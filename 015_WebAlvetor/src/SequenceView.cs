/*
 * A lightweight view that pairs a list with a provider: the count comes from the list, and the
 * provider builds each indexed item from the list and index.
 */
using System.Collections.Generic;
using System.IO.Compression;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Auto)]
internal struct SequenceView<T>
{
	private IItemProvider<T> provider;

	private IList<T> items;

	public SequenceView(IItemProvider<T> provider, IList<T> items)
	{
		this.provider = provider;
		this.items = items;
	}

	public int GetCount()
	{
		return items.Count;
	}

	[System.Runtime.CompilerServices.IndexerName("amyb")]
	public Item this[int index]
	{
		get
		{
			return provider.GetItem(items, index);
		}
	}
}
