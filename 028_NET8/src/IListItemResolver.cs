/*
 * Computes a rectangle for the item at a given index in a list.
 */
using System.Collections.Generic;

internal interface IListItemResolver<T>
{
	RectangleValue Resolve(IList<T> items, int index);
}
