/*
 * Builds an IndexedItem from the element at a given index of a list.
 */
using System.Collections.Generic;

internal interface IIndexedItemReader<T>
{
	IndexedItem GetItem(IList<T> items, int index);
}
