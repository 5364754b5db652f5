/*
 * A comparer with separate value and key comparisons and a step that offsets a value by an int.
 */
using System.Collections.Generic;

internal interface ISortableComparer<T> : IComparer<T>
{
	int CompareValues(T x, T y);

	int CompareKeys(T x, T y);

	T Offset(T value, int amount);
}
