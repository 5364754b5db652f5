/*
 * Stores a set of values as a sorted array of inclusive ranges and merges neighbours, so
 * consecutive values share one range. Insert, remove and lookup binary-search the ranges with a
 * pair comparer, then use the value comparer's Difference and Offset to test and adjust
 * neighbouring bounds. Enumeration and CopyTo expand each range back into single values.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class SortedRangeSet<T0> : ICollection<T0> where T0 : struct, IConvertible {
	private IOrderedComparer<T0> comparer;
	private IComparer<ValuePair<T0>> rangeComparer;
	/// <summary>
	/// Number of values covered by all ranges, not the number of ranges.
	/// </summary>
	private int count;
	/// <summary>
	/// Number of used entries at the front of ranges; entries past it are cleared. Used ranges are
	/// sorted with at least one missing value between neighbours.
	/// </summary>
	private int slotCount;
	private ValuePair<T0>[] ranges;

	public SortedRangeSet() : this(PrimitiveComparer<T0>.GetInstance()) {
	}

	public SortedRangeSet(IOrderedComparer<T0> comparer) {
		this.comparer = comparer;
		rangeComparer = new ValuePair<T0>.PairComparer(comparer);
	}

	public SortedRangeSet(int capacity) : this(PrimitiveComparer<T0>.GetInstance(), capacity) {
	}

	/// <summary>
	/// A negative capacity throws; zero leaves ranges null until the first insert allocates four
	/// slots.
	/// </summary>
	public SortedRangeSet(IOrderedComparer<T0> comparer, int capacity) {
		if (capacity < 0) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42186150), capacity, ManifestStrings.ResolveString(-42186159));
		}
		this.comparer = comparer;
		rangeComparer = new ValuePair<T0>.PairComparer(comparer);
		if (capacity > 0) {
			ranges = new ValuePair<T0>[capacity];
		}
	}

	public IOrderedComparer<T0> GetComparer() {
		return comparer;
	}

	public int Count {
		get {
			return count;
		}
	}

	bool ICollection<T0>.IsReadOnly {
		get {
			return false;
		}
	}

	public int GetSlotCount() {
		return slotCount;
	}

	public int GetCapacity() {
		if (ranges != null) {
			return ranges.Length;
		}
		return 0;
	}

	/// <summary>
	/// Does nothing when the array already has this size and throws below slotCount. With no ranges
	/// in use, a capacity of zero or less drops the array; otherwise the used ranges are copied
	/// into a new array.
	/// </summary>
	public void SetCapacity(int capacity) {
		if (ranges != null && ranges.Length == capacity) {
			return;
		}
		if (capacity < slotCount) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42186100), capacity, ManifestStrings.ResolveString(-42186085));
		}
		if (slotCount <= 0) {
			ranges = capacity <= 0 ? null : new ValuePair<T0>[capacity];
			return;
		}
		ValuePair<T0>[] resized = new ValuePair<T0>[capacity];
		Array.Copy(ranges, resized, slotCount);
		ranges = resized;
	}

	/// <summary>
	/// Only indexes at or above slotCount are rejected here; a negative index fails at the array
	/// access.
	/// </summary>
	public T0 GetRangeAt(int index, out T0 last) {
		if (index >= slotCount) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42186033), index, ManifestStrings.ResolveString(-42046519));
		}
		last = ranges[index].Second;
		return ranges[index].First;
	}

	/// <summary>
	/// Clears only the used slots and keeps the array for reuse.
	/// </summary>
	public void Clear() {
		if (slotCount <= 0) {
			return;
		}
		Array.Clear(ranges, 0, slotCount);
		slotCount = 0;
		count = 0;
	}

	/// <summary>
	/// Writes every covered value, for example ranges [1,3] and [7,7] write 1, 2, 3, 7, so the
	/// length check uses count rather than slotCount.
	/// </summary>
	public void CopyTo(T0[] array, int arrayIndex) {
		if (array == null) {
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42186022));
		}
		if (arrayIndex < 0 || array.Length - arrayIndex < count) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42186031), arrayIndex, ManifestStrings.ResolveString(-42046519));
		}
		for (int i = 0; i < slotCount; i++) {
			ValuePair<T0> range = ranges[i];
			array[arrayIndex] = range.First;
			// Difference stays negative while First is below Second; stepping First by one until
			// the difference reaches -1 writes the interior values, and Second then closes the
			// range. A single-value range has difference 0 and writes only First.
			int difference = comparer.Difference(range.First, range.Second);
			if (difference < 0) {
				while (difference < -1) {
					range.First = comparer.Offset(range.First, 1);
					array[++arrayIndex] = range.First;
					difference = comparer.Difference(range.First, range.Second);
				}
				array[++arrayIndex] = range.Second;
			}
			arrayIndex++;
		}
	}

	/// <summary>
	/// Writes the first and last value of each range as a pair, needing two slots per range; for
	/// example, [1,3] and [7,7] give 1, 3, 7, 7.
	/// </summary>
	public void CopyBoundsTo(T0[] array, int arrayIndex) {
		if (arrayIndex < 0 || array.Length - arrayIndex < 2 * slotCount) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42185940), arrayIndex, ManifestStrings.ResolveString(-42046519));
		}
		for (int i = 0; i < slotCount; i++) {
			array[arrayIndex] = ranges[i].First;
			array[++arrayIndex] = ranges[i].Second;
			arrayIndex++;
		}
	}

	/// <summary>
	/// InsertValue returns false only when the value is already in the set.
	/// </summary>
	public void Add(T0 item) {
		if (!InsertValue(item)) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42185925), ManifestStrings.ResolveString(-42185957));
		}
	}

	/// <summary>
	/// Returns false if item is already covered; otherwise it extends, joins or inserts ranges and
	/// increments count.
	/// </summary>
	public bool InsertValue(T0 item) {
		if (slotCount <= 0) {
			if (ranges == null) {
				ranges = new ValuePair<T0>[4];
			}
			ranges[0].Assign(item, item);
			slotCount = 1;
			count = 1;
			return true;
		}
		// The code treats a match as item being the first value of some range.
		int index = Array.BinarySearch(ranges, 0, slotCount, new ValuePair<T0>(item, item), rangeComparer);
		if (index >= 0) {
			return false;
		}
		// 2 stands for there being no previous range; any gap above 1 means item is not adjacent
		// to the previous range.
		int previousGap = 2;
		index = ~index;
		if (index > 0) {
			previousGap = comparer.Difference(item, ranges[index - 1].Second);
			// A gap of zero or less means item lies inside the previous range.
			if (previousGap <= 0) {
				return false;
			}
		}
		// When there is no next range, -2 forces the else branches. A difference of -1 means the
		// next range starts right after item, so it is extended down. If item also follows the
		// previous range, the two ranges merge; for example, [1,3] and [5,8] plus 4 become [1,8].
		if ((index >= slotCount ? -2 : comparer.Difference(item, ranges[index].First)) >= -1) {
			if (previousGap > 1) {
				ranges[index].First = item;
			} else {
				ranges[index - 1].Second = ranges[index].Second;
				Array.Copy(ranges, index + 1, ranges, index, slotCount - (index + 1));
				slotCount--;
				ranges[slotCount].Clear();
			}
		} else if (previousGap <= 1) {
			// Item directly follows only the previous range, so that range is extended; for
			// example, [1,3] plus 4 gives [1,4].
			ranges[index - 1].Second = item;
		} else {
			// Isolated item: a single-value range is inserted at index, and a full array is
			// doubled first.
			if (slotCount < ranges.Length) {
				Array.Copy(ranges, index, ranges, index + 1, slotCount - index);
				ranges[index].Assign(item, item);
			} else {
				ValuePair<T0>[] grown = new ValuePair<T0>[2 * slotCount];
				Array.Copy(ranges, grown, index);
				grown[index].Assign(item, item);
				Array.Copy(ranges, index, grown, index + 1, slotCount - index);
				ranges = grown;
			}
			slotCount++;
		}
		count++;
		return true;
	}

	public bool Remove(T0 item) {
		if (slotCount <= 0) {
			return false;
		}
		// A match means item is a range's first value. That range then starts at item plus one, or
		// is removed when it held only item.
		int index = Array.BinarySearch(ranges, 0, slotCount, new ValuePair<T0>(item, item), rangeComparer);
		int difference;
		if (index >= 0) {
			difference = comparer.Difference(item, ranges[index].Second);
			if (difference < 0) {
				ref ValuePair<T0> range = ref ranges[index];
				range.First = difference < -1 ? comparer.Offset(item, 1) : ranges[index].Second;
			} else {
				Array.Copy(ranges, index + 1, ranges, index, slotCount - (index + 1));
				slotCount--;
				ranges[slotCount].Clear();
			}
			count--;
			return true;
		}
		index = ~index;
		if (index <= 0) {
			return false;
		}
		// A positive difference means item lies beyond the previous range and is not in the set.
		difference = comparer.Difference(item, ranges[index - 1].Second);
		if (difference > 0) {
			return false;
		}
		// Item is the last value of the range, so the range is shortened by one.
		if (difference >= 0) {
			ranges[index - 1].Second = comparer.Offset(item, -1);
		} else {
			// Item lies inside the range, which splits into [First, item-1] and [item+1, Second];
			// for example, removing 5 from [1,9] leaves [1,4] and [6,9]. A full array grows to
			// twice slotCount.
			ValuePair<T0>[] grown;
			T0 upperFirst = difference < -1 ? comparer.Offset(item, 1) : ranges[index - 1].Second;
			T0 lowerLast = comparer.Offset(item, -1);
			if (slotCount < ranges.Length) {
				Array.Copy(ranges, index, ranges, index + 1, slotCount - index);
				ranges[index].Assign(upperFirst, ranges[index - 1].Second);
				ranges[index - 1].Second = lowerLast;
			} else {
				grown = new ValuePair<T0>[2 * slotCount];
				Array.Copy(ranges, grown, index - 1);
				grown[index - 1].Assign(ranges[index - 1].First, lowerLast);
				grown[index].Assign(upperFirst, ranges[index - 1].Second);
				Array.Copy(ranges, index, grown, index + 1, slotCount - index);
				ranges = grown;
			}
			slotCount++;
		}
		count--;
		return true;
	}

	/// <summary>
	/// A match means item starts a range; otherwise item is covered when it does not exceed the
	/// last value of the previous range.
	/// </summary>
	public bool Contains(T0 item) {
		if (slotCount <= 0) {
			return false;
		}
		int index = Array.BinarySearch(ranges, 0, slotCount, new ValuePair<T0>(item, item), rangeComparer);
		if (index >= 0) {
			return true;
		}
		index = ~index;
		return index > 0 && !(comparer.Compare(item, ranges[index - 1].Second) > 0);
	}

	public IEnumerator<T0> GetEnumerator() {
		for (int i = 0; i < slotCount; i++) {
			// range is a struct copy, so advancing its First leaves the stored range unchanged.
			ValuePair<T0> range = ranges[i];
			yield return range.First;
			int difference = comparer.Difference(range.First, range.Second);
			if (difference < 0) {
				while (difference < -1) {
					range.First = comparer.Offset(range.First, 1);
					yield return range.First;
					difference = comparer.Difference(range.First, range.Second);
				}
				yield return range.Second;
			}
		}
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}
}
