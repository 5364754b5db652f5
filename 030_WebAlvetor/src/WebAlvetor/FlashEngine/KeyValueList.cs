/*
 * Stores key/value pairs in two parallel arrays that always grow together, and exposes them as an
 * ordered list of pairs that may hold duplicates. Add and Insert write into the same slot of both
 * arrays and double the capacity when it is full. Removals shift later entries down and reset the
 * freed tail slots to default. Lookups scan linearly with the configurable equality comparers. The
 * binary searches assume the arrays were first ordered, for example with SortByKey or SortByValue.
 * Keys and Values hand out views that read the owner's live arrays and count, so they see later
 * changes but reject any add or remove.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// Entry i is the pair (_keyList[i], _valueList[i]). Both arrays are either null together or
	/// the same length, and only the first _count slots hold entries.
	/// </summary>
	internal sealed class KeyValueList<TKey, TValue> : IList<KeyValuePair<TKey,TValue>>
	{
		/// <summary>
		/// Shared by every structural method of the Keys and Values views, which all throw
		/// NotSupportedException with this text.
		/// </summary>
		const string _modifyingNested = "This operation is not supported on KeyValueList nested types because it requires modifying the original KeyValueList.";

		/// <summary>
		/// Allocated lazily: it stays null until the first Add, Insert or positive Capacity, and is
		/// always replaced at the same time as _valueList.
		/// </summary>
		private TKey[] _keyList;
		private TValue[] _valueList;
		/// <summary>
		/// Number of occupied leading slots. Slots from _count up to the array length hold default
		/// values because every removal path clears them.
		/// </summary>
		private int _count;

		/// <summary>
		/// Used by ContainsKey and IndexOfKey and by pair matching. The binary searches also use it
		/// for ordering if it implements IComparer&lt;TKey&gt;.
		/// </summary>
		private IEqualityComparer<TKey> _keyComparer;
		private IEqualityComparer<TValue> _valueComparer;

		public KeyValueList()
		{
			_keyComparer = EqualityComparer<TKey>.Default;
			_valueComparer = EqualityComparer<TValue>.Default;
		}

		/// <summary>
		/// A capacity of zero leaves both arrays null, so the first Add allocates them just as with
		/// the parameterless constructor.
		/// </summary>
		public KeyValueList(int capacity)
		{
			if (capacity < 0)
				throw new ArgumentOutOfRangeException($"capacity");
			
			if (capacity > 0)
			{
				_keyList = new TKey[capacity];
				_valueList = new TValue[capacity];
			}
			
			_keyComparer = EqualityComparer<TKey>.Default;
			_valueComparer = EqualityComparer<TValue>.Default;
		}

		public int Capacity
		{
			get
			{
				// Reading one array is enough because both arrays are always allocated with the
				// same length.
				if (_valueList != null)
					return _valueList.Length; //this will equal _key.Length if we've got the arrays
				else
					return 0;
			}
			set
			{
				if (_valueList != null)
					if (_valueList.Length == value)
						return; //nothing to do

				// Shrinking below the number of stored entries would lose data, so it is rejected.
				// For example, with 5 entries, setting 4 throws while setting 5 is allowed.
				if (value < _count)
					throw new ArgumentOutOfRangeException($"value");

				// With no entries there is nothing to copy. A value of zero drops both arrays back
				// to null, and the next Add reallocates them.
				if (_count <= 0)
				{
					//Don't have to keep the copies...

					if (value <= 0)
					{
						_keyList = null;
						_valueList = null;
					}
					else
					{
						_keyList = new TKey[value];
						_valueList = new TValue[value];
					}
				}
				else
				{
					//do have to preserve the contents...

					var newKeyList = new TKey[value];
					// Only the first _count slots are copied; the rest of the new arrays start at
					// default.
					Array.Copy(_keyList, newKeyList, _count);
					var newValueList = new TValue[value];
					Array.Copy(_valueList, newValueList, _count);

					_keyList = newKeyList;
					_valueList = newValueList;
				}
			}
		}

		public int Count { get { return _count; } }

		bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly { get { return false; } }

		public IEqualityComparer<TKey> KeyComparer
		{
			get { return _keyComparer; }
			set
			{
				if (value == null)
					throw new ArgumentNullException($"value");

				_keyComparer = value;
			}
		}

		public IEqualityComparer<TValue> ValueComparer
		{
			get { return _valueComparer; }
			set
			{
				if (value == null)
					throw new ArgumentNullException($"value");

				_valueComparer = value;
			}
		}

		/// <summary>
		/// Reads and writes by position. The pair is rebuilt from the two arrays on each get, and a
		/// set overwrites both the key and the value at that slot.
		/// </summary>
		public KeyValuePair<TKey, TValue> this[int index]
		{
			get
			{
				if (index >= _count)
					throw new ArgumentOutOfRangeException($"index");

				return new KeyValuePair<TKey,TValue>(_keyList[index], _valueList[index]);
			}
			set
			{
				if (index >= _count)
					throw new ArgumentOutOfRangeException($"index");

				_keyList[index] = value.Key;
				_valueList[index] = value.Value;
			}
		}

		public IList<TKey> Keys
		{
			// Each call returns a new view over this list rather than a snapshot, so indexing the
			// view after a change sees the current contents.
			get { return new KeyList(this); }
		}

		public IList<TValue> Values
		{
			get { return new ValueList(this); }
		}

		/// <summary>
		/// The arrays and their capacity are kept. Only the used slots are reset to default so the
		/// old keys and values are no longer referenced.
		/// </summary>
		public void Clear()
		{
			if (_count <= 0)
				return;

			Array.Clear(_keyList, 0, _count);
			Array.Clear(_valueList, 0, _count);

			_count = 0;
		}

		public void CopyTo(KeyValuePair<TKey, TValue>[] array, int index)
		{
			if (array == null)
				throw new ArgumentNullException($"array");

			// The target must have room for every entry from index onward. For example, with 3
			// entries and an array of length 5, index 2 fits (5 - 2 = 3), but index 3 throws.
			if ((index < 0) || ((array.Length - index) < _count))
				throw new ArgumentOutOfRangeException($"index");

			for (int i = 0; i < _count; i++)
				array[index + i] = new KeyValuePair<TKey, TValue>(_keyList[i], _valueList[i]);
		}

		//
		// Add
		//

		public void Add(KeyValuePair<TKey, TValue> item)
		{
			Add(item.Key, item.Value);
		}

		public void Add(TKey key, TValue value)
		{
			// The first Add allocates four slots per array. From then on, appends go through
			// AddToNonNullLists, which doubles the size when full.
			if (_keyList == null)
			{
				_keyList = new TKey[4];
				_keyList[0] = key;

				_valueList = new TValue[4];
				_valueList[0] = value;

				_count = 1;
			}
			else
			{
				AddToNonNullLists(ref key, ref value);
			}
		}

		/// <summary>
		/// Overload that takes values, used by AddRange, whose item.Key and item.Value are
		/// properties and cannot be passed by ref.
		/// </summary>
		private void AddToNonNullLists(TKey key, TValue value)
		{
			AddToNonNullLists(ref key, ref value);
		}

		private void AddToNonNullLists(ref TKey key, ref TValue value)
		{
			// Precondition: the arrays are non-null. Their length is then at least 1 and at least
			// _count, so 2 * _count below always leaves room for the new entry.
			if (_count < _keyList.Length)
			{
				//enough capacity, simply place the added element at the end...

				_keyList[_count] = key;
				_valueList[_count] = value;
			}
			else
			{
				//not enough capacity, need to grow/copy...

				var newKeyList = new TKey[2 * _count];
				Array.Copy(_keyList, newKeyList, _count);
				newKeyList[_count] = key;

				var newValueList = new TValue[2 * _count];
				Array.Copy(_valueList, newValueList, _count);
				newValueList[_count] = value;

				_keyList = newKeyList;
				_valueList = newValueList;
			}

			_count++;
		}

		/// <param name="collection">An enumerable set of KeyValuePairs to add directly to the set.</param>
		public void AddRange(IEnumerable<KeyValuePair<TKey, TValue>> collection)
		{
			if (collection == null)
				throw new ArgumentNullException($"collection");

			var enumerator = collection.GetEnumerator();

			// The enumerator is advanced by hand so that only the first item goes through Add,
			// which may allocate the arrays. Every later item can skip the null check.
			if (!enumerator.MoveNext())
				return; //nothing to add

			//initialize the lists if necessary & add the first item...

			Add(enumerator.Current);

			//we can add the remainder without checking to see if we need to create the lists...

			while (enumerator.MoveNext())
			{
				var item = enumerator.Current;
				AddToNonNullLists(item.Key, item.Value);
			}
		}

		public void Insert(int index, KeyValuePair<TKey,TValue> item)
		{
			Insert(index, item.Key, item.Value);
		}

		public void Insert(int index, TKey key, TValue value)
		{
			// An index equal to _count is allowed and means append at the end.
			if ((index < 0) || (index > _count))
				throw new ArgumentOutOfRangeException($"index");

			// An empty list accepts only index 0 here, so the new entry is placed in slot 0 of
			// freshly allocated 4-slot arrays.
			if (_keyList == null)
			{
				//just go ahead and start the arrays...

				_keyList = new TKey[4];
				_keyList[0] = key;

				_valueList = new TValue[4];
				_valueList[0] = value;
			}
			else
			{
				if (_count < _keyList.Length)
				{
					//enough capacity, may need to copy stuff around though...

					if (index >= _count)
					{
						_keyList[index] = key;
						_valueList[index] = value;
					}
					else
					{
						// Shifts entries index.._count-1 up by one slot to open a gap. For
						// example, inserting at 1 into [a,b,c] moves b and c to slots 2 and 3,
						// then writes into slot 1.
						Array.Copy(_keyList, index, _keyList, index + 1, _count - index);
						_keyList[index] = key;

						Array.Copy(_valueList, index, _valueList, index + 1, _count - index);
						_valueList[index] = value;
					}
				}
				else
				{
					//not enough capacity, need to expand...

					TKey[] newKeyArr = new TKey[2 * _count];
					// When the list is full, the new arrays are filled in three parts: the entries
					// before index, the new entry, then the remaining entries shifted up by one.
					// This avoids copying everything and then shifting.
					if (index > 0) Array.Copy(_keyList, newKeyArr, index);
					newKeyArr[index] = key;
					if (index < _count) Array.Copy(_keyList, index, newKeyArr, index + 1, _count - index);

					TValue[] newValueArr = new TValue[2 * _count];
					if (index > 0) Array.Copy(_valueList, newValueArr, index);
					newValueArr[index] = value;
					if (index < _count) Array.Copy(_valueList, index, newValueArr, index + 1, _count - index);

					_keyList = newKeyArr;
					_valueList = newValueArr;
				}
			}

			_count++;
		}

		//
		// Remove
		//

		public bool Remove(KeyValuePair<TKey, TValue> item)
		{
			return Remove(item.Key, item.Value);
		}

		public bool Remove(TKey key, TValue value)
		{
			// Matches on both key and value and removes only the first matching entry. Returns
			// false when no match exists.
			int index = IndexOf(ref key, ref value, 0, _count);
			if (index < 0)
				return false;

			RemoveAtInternal(index);
			return true;
		}

		public void RemoveAt(int index)
		{
			if ((index < 0) || (index >= _count))
				throw new ArgumentOutOfRangeException($"index");

			RemoveAtInternal(index);
		}

		/// <summary>
		/// Precondition: 0 &lt;= index &lt; _count, which the public callers check first. _count is
		/// decremented first, so it then names the last slot, which is cleared after the shift.
		/// </summary>
		private void RemoveAtInternal(int index)
		{
			_count--;
			if (index >= _count)
			{
				_keyList[index] = default(TKey);
				_valueList[index] = default(TValue);
			}
			else
			{
				// Closes the gap. For example, removing index 1 from [a,b,c] copies c into slot 1
				// and then clears slot 2.
				Array.Copy(_keyList, index + 1, _keyList, index, _count - index);
				_keyList[_count] = default(TKey);

				Array.Copy(_valueList, index + 1, _valueList, index, _count - index);
				_valueList[_count] = default(TValue);
			}
		}

		public void RemoveRange(int index, int count)
		{
			if (index < 0)
				throw new ArgumentOutOfRangeException($"index");

			// A zero count returns before the count and range checks, so any non-negative index is
			// accepted in that case.
			if (count == 0)
				return;

			if (count < 0)
				throw new ArgumentOutOfRangeException($"count");

			// A range that ends past the stored entries throws ArgumentException rather than
			// ArgumentOutOfRangeException.
			var after = index + count; //after the end of the removed range
			if (after > _count)
				throw new ArgumentException($"index");

			if (after >= _count)
			{
				//trailing space is empty...

				Array.Clear(_keyList, index, count);
				Array.Clear(_valueList, index, count);
			}
			else
			{
				//move the rest of the items to their places...

				Array.Copy(_keyList, after, _keyList, index, _count - after);
				Array.Clear(_keyList, _count - count, count);

				Array.Copy(_valueList, after, _valueList, index, _count - after);
				Array.Clear(_valueList, _count - count, count);
			}

			_count -= count;
		}

		//
		// Contains
		//

		public bool Contains(KeyValuePair<TKey, TValue> item)
		{
			return (IndexOf(item.Key, item.Value) >= 0);
		}

		public bool Contains(TKey key, TValue value)
		{
			return (IndexOf(ref key, ref value, 0, _count) >= 0);
		}

		//
		// IndexOf
		//

		public int IndexOf(KeyValuePair<TKey, TValue> item)
		{
			return IndexOf(item.Key, item.Value);
		}

		public int IndexOf(TKey key, TValue value)
		{
			return IndexOf(ref key, ref value, 0, _count);
		}

		/// <summary>
		/// An index equal to _count is accepted and searches an empty range, which returns -1.
		/// </summary>
		public int IndexOf(KeyValuePair<TKey, TValue> item, int index)
		{
			if ((index < 0) || (index > _count))
				throw new ArgumentOutOfRangeException($"index");

			return IndexOf(item.Key, item.Value, index, _count - index);
		}

		public int IndexOf(TKey key, TValue value, int index)
		{
			if ((index < 0) || (index > _count))
				throw new ArgumentOutOfRangeException($"index");

			return IndexOf(ref key, ref value, index, _count - index);
		}

		public int IndexOf(KeyValuePair<TKey, TValue> item, int index, int count)
		{
			if (index < 0)
				throw new ArgumentOutOfRangeException($"index");

			if (count < 0)
				throw new ArgumentOutOfRangeException($"count");

			if (index + count > _count)
				throw new ArgumentException(); //consistent with mscorlib

			return IndexOf(item.Key, item.Value, index, count);
		}

		public int IndexOf(TKey key, TValue value, int index, int count)
		{
			if (index < 0)
				throw new ArgumentOutOfRangeException($"index");

			if (count < 0)
				throw new ArgumentOutOfRangeException($"count");

			if (index + count > _count)
				throw new ArgumentException(); //consistent with mscorlib

			return IndexOf(ref key, ref value, index, count);
		}

		/// <summary>
		/// Linear scan with no argument checks. Callers must guarantee index &gt;= 0 and index +
		/// count &lt;= _count. An entry matches only when both comparers report equality.
		/// </summary>
		private int IndexOf(ref TKey key, ref TValue value, int index, int count)
		{
			if (count <= 0)
				return -1;

			for (int i = index, max = index + count; i < max; i++)
			{
				if (_keyComparer.Equals(key, _keyList[i]) && _valueComparer.Equals(value, _valueList[i]))
					return i;
			}

			return -1;
		}

		//
		// ContainsKey/Value
		//

		/// <summary>
		/// Determines if the given key is contained in the list.
		/// </summary>
		public bool ContainsKey(TKey key)
		{
			return (IndexOfKey(ref key, 0, _count) >= 0);
		}

		/// <summary>
		/// Determines if the given value is contained in the entire list.
		/// </summary>
		public bool ContainsValue(TValue value)
		{
			return (IndexOfValue(ref value, 0, _count) >= 0);
		}

		//
		// IndexOfKey/Value
		//

		public int IndexOfKey(TKey key)
		{
			return IndexOfKey(ref key, 0, _count);
		}

		public int IndexOfValue(TValue value)
		{
			return IndexOfValue(ref value, 0, _count);
		}

		public int IndexOfKey(TKey key, int index)
		{
			if ((index < 0) || (index > _count))
				throw new ArgumentOutOfRangeException($"index");

			return IndexOfKey(ref key, index, _count - index);
		}

		public int IndexOfValue(TValue value, int index)
		{
			if ((index < 0) || (index > _count))
				throw new ArgumentOutOfRangeException($"index");

			return IndexOfValue(ref value, index, _count - index);
		}

		public int IndexOfKey(TKey key, int index, int count)
		{
			if (index < 0)
				throw new ArgumentOutOfRangeException($"index");

			if (count < 0)
				throw new ArgumentOutOfRangeException($"count");

			if (index + count > _count)
				throw new ArgumentException(); //consistent with mscorlib

			return IndexOfKey(ref key, index, count);
		}

		public int IndexOfValue(TValue value, int index, int count)
		{
			if (index < 0)
				throw new ArgumentOutOfRangeException($"index");

			if (count < 0)
				throw new ArgumentOutOfRangeException($"count");

			if (index + count > _count)
				throw new ArgumentException(); //consistent with mscorlib

			return IndexOfValue(ref value, index, count);
		}

		/// <summary>
		/// Returns the first slot in the range whose key equals the given key under _keyComparer,
		/// or -1. Later duplicates are never reported.
		/// </summary>
		private int IndexOfKey(ref TKey key, int index, int count)
		{
			if (count <= 0)
				return -1;

			for (int i = index, max = index + count; i < max; i++)
			{
				if (_keyComparer.Equals(key, _keyList[i]))
					return i;
			}

			return -1;
		}

		private int IndexOfValue(ref TValue value, int index, int count)
		{
			if (count <= 0)
				return -1;

			for (int i = index, max = index + count; i < max; i++)
			{
				if (_valueComparer.Equals(value, _valueList[i]))
					return i;
			}

			return -1;
		}

		//
		// Enumerators
		//

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			// The loop reads _count and the arrays on every step and has no version check. Changes
			// made during enumeration therefore show up in the sequence instead of causing an
			// exception.
			for (int i = 0; i < _count; i++)
				yield return new KeyValuePair<TKey, TValue>(_keyList[i], _valueList[i]);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		private IEnumerator<TKey> GetKeyEnumerator()
		{
			for (int i = 0; i < _count; i++)
				yield return _keyList[i];
		}

		private IEnumerator<TValue> GetValueEnumerator()
		{
			for (int i = 0; i < _count; i++)
				yield return _valueList[i];
		}

		//
		// BinarySearch
		//

		public int BinarySearch(KeyValuePair<TKey, TValue> item)
		{
			return BinarySearch(item.Key, item.Value);
		}

		/// <summary>
		/// Requires the entries to be sorted by key, and by value among equal keys, in the order
		/// the comparers below define. Otherwise the result has no meaning.
		/// </summary>
		public int BinarySearch(TKey key, TValue value)
		{
			if (_count <= 0)
				return -1;

			// If the equality comparer can also order keys, it is used. Otherwise the type's
			// default ordering is used.
			IComparer<TKey> keyComparer = (_keyComparer as IComparer<TKey>) ?? Comparer<TKey>.Default;
			IComparer<TValue> valueComparer = (_valueComparer as IComparer<TValue>) ?? Comparer<TValue>.Default;

			int lb = 0;
			int ub = _count - 1;

			do
			{
				// With lb and ub both non-negative and at most _count - 1, the midpoint stays
				// within 0.._count-1.
				int i = (lb + ub) / 2;

				int compareResult = keyComparer.Compare(key, _keyList[i]);
				if (compareResult > 0) //key bigger
				{
					lb = i + 1;
				}
				else if (compareResult < 0) //key smaller
				{
					ub = i - 1;
				}
				else //keys equal, compare values
				{
					compareResult = valueComparer.Compare(value, _valueList[i]);
					if (compareResult > 0) //value bigger
					{
						lb = i + 1;
					}
					else if (compareResult < 0) //value smaller
					{
						ub = i - 1;
					}
					else //found it!
					{
						return i;
					}
				}
			}
			while (lb <= ub);

			// A miss returns the bitwise complement of the insertion point, always negative. For
			// example, if the key belongs before slot 2, the result is ~2 = -3. An empty list
			// returns -1, which equals ~0.
			return ~lb;
		}

		/// <summary>
		/// Does a binary search of the entire list to find a matchin key.
		/// The list must be sorted by key for this method to provide meaningful results.
		/// </summary>
		public int BinarySearchForKey(TKey key)
		{
			return BinarySearchForKey(0, _count, key);
		}

		/// <summary>
		/// Does a binary search of a range within the given list to find a match for a key.
		/// The list must be sorted by key for this method to provide meaningful results.
		/// </summary>
		public int BinarySearchForKey(int index, int count, TKey key)
		{
			if (index < 0)
				throw new ArgumentOutOfRangeException($"index");

			if (count < 0)
				throw new ArgumentOutOfRangeException($"count");

			if (index + count > _count)
				throw new ArgumentException(); //consistent with mscorlib

			return BinarySearchForKey(index, count, ref key);
		}

		/// <summary>
		/// Performs no argument checks, unlike the overload above, so callers must supply a range
		/// that lies within the stored entries. An empty range reports index itself as the
		/// insertion point.
		/// </summary>
		public int BinarySearchForKey(int index, int count, ref TKey key)
		{
			if (count <= 0)
				return ~index;

			IComparer<TKey> keyComparer = (_keyComparer as IComparer<TKey>) ?? Comparer<TKey>.Default;

			int lb = index;
			int ub = index + count - 1;

			do
			{
				int i = (lb + ub) / 2;

				int compareResult = keyComparer.Compare(key, _keyList[i]);
				if (compareResult > 0) //key bigger
				{
					lb = i + 1;
				}
				else if (compareResult < 0) //key smaller
				{
					ub = i - 1;
				}
				else //found it!
				{
					return i;
				}
			}
			while (lb <= ub);

			//not found...
			return ~lb;
		}

		/// <summary>
		/// Same search over values. It only gives meaningful results when the range is ordered by
		/// value, for example after SortByValue.
		/// </summary>
		public int BinarySearchForValue(int index, int count, TValue value)
		{
			if (index < 0)
				throw new ArgumentOutOfRangeException($"index");

			if (count < 0)
				throw new ArgumentOutOfRangeException($"count");

			if (index + count > _count)
				throw new ArgumentException(); //consistent with mscorlib

			if (count == 0)
				return ~index;

			IComparer<TValue> valueComparer = (_valueComparer as IComparer<TValue>) ?? Comparer<TValue>.Default;

			int lb = index;
			int ub = index + count - 1;

			do
			{
				int i = (lb + ub) / 2;

				int compareResult = valueComparer.Compare(value, _valueList[i]);
				if (compareResult > 0) //val bigger
				{
					lb = i + 1;
				}
				else if (compareResult < 0) //val smaller
				{
					ub = i - 1;
				}
				else //found it!
				{
					return i;
				}
			}
			while (lb <= ub);

			//not found...
			return ~lb;
		}

		/// <summary>
		/// Does a binary search of the entire list to find a matchin key.
		/// The list must be sorted by key for this method to provide meaningful results.
		/// </summary>
		public int BinarySearchForKeyRange(TKey key, out int outCount)
		{
			// Returns -1 (~0) with count 0 on an empty list, matching the not-found encoding used
			// below.
			if (_count <= 0)
			{
				outCount = 0;
				return -1;
			}

			IComparer<TKey> keyComparer = (_keyComparer as IComparer<TKey>) ?? Comparer<TKey>.Default;

			int lb = 0;
			int ub = _count - 1;

			do
			{
				int i = (lb + ub) / 2;

				int compareResult = keyComparer.Compare(key, _keyList[i]);
				if (compareResult > 0) //key bigger
				{
					lb = i + 1;
				}
				else if (compareResult < 0) //key smaller
				{
					ub = i - 1;
				}
				else //found it!
				{
					//see if we need to narrow the range down a little bit...

					if (i > lb)
					{
						if (keyComparer.Compare(key, _keyList[i - 1]) != 0)
						{
							//we found the first one.  go ahead and make it the lower bound, no need to search below...
							lb = i;
						}
						else
						{
							//we might not yet have found the first one at index = lb, search up from there...
							int ub2 = i - 2;
							// Finds the first equal key in lb..i-2. An equal key moves ub2 down,
							// and a smaller key moves lb up, so lb ends on the first slot of the
							// run.
							while(lb <= ub2)
							{
								int ii = (lb + ub2) / 2;
								if (keyComparer.Compare(key, _keyList[ii]) == 0)
									ub2 = ii - 1; //search lower
								else
									lb = ii + 1; //search higher
							}

							//we're done...
						}
					}

					if (i < ub)
					{
						if (keyComparer.Compare(key, _keyList[i + 1]) != 0)
						{
							//we found the last one.  go ahead and make it the top...
							ub = i;
						}
						else
						{
							//we might not yet have found the last one at index = ub, search down from there...
							int lb2 = i + 2;
							// Mirror of the loop above for the last equal key. For example, keys
							// [1,2,2,2,3] searched for 2 narrow lb to 1 and ub to 3.
							while (lb2 <= ub)
							{
								int ii = (lb2 + ub) / 2;
								if (keyComparer.Compare(key, _keyList[ii]) == 0)
									lb2 = ii + 1; //search higher
								else
									ub = ii - 1; //search lower
							}

							//we're done...
						}
					}

					// The run covers lb..ub inclusive. In the example, count = 1 + 3 - 1 = 3 and
					// the method returns 1, the first index of the run.
					outCount = 1 + ub - lb;
					return lb;
				}
			}
			while (lb <= ub);

			//not found...
			outCount = 0;
			return ~lb;
		}

		//a bit of abbreosien to deal with normal sorting situations...

		public void SortByKey(IComparer<TKey> comparer)
		{
			if (_count <= 0)
				return;

			// Array.Sort with a keys array and an items array reorders both in lockstep over the
			// first _count slots. The pairs stay aligned, and a null comparer uses the default
			// ordering.
			System.Array.Sort<TKey, TValue>(_keyList, _valueList, 0, _count, comparer);
		}

		/// <summary>
		/// Orders the entries by value, moving the keys with them. This prepares the list for
		/// BinarySearchForValue.
		/// </summary>
		public void SortByValue(IComparer<TValue> comparer)
		{
			if (_count <= 0)
				return;

			System.Array.Sort<TValue, TKey>(_valueList, _keyList, 0, _count, comparer);
		}

		//
		// Nested types
		//

		private sealed class KeyList : ReferenceList<TKey>
		{
			public KeyList(KeyValueList<TKey, TValue> list)
				: base(list)
			{
			}

			/// <summary>
			/// Writes go straight into the owner's key array, so they change the owner's entries
			/// even though structural changes through the view are refused.
			/// </summary>
			public override TKey this[int index]
			{
				get
				{
					if (index >= _list._count)
						throw new ArgumentOutOfRangeException($"index");

					return _list._keyList[index];
				}
				set
				{
					if (index >= _list._count)
						throw new ArgumentOutOfRangeException($"index");

					_list._keyList[index] = value;
				}
			}

			public override bool Contains(TKey item)
			{
				return (_list.IndexOfKey(ref item, 0, _list._count) >= 0);
			}

			public override int IndexOf(TKey item)
			{
				return _list.IndexOfKey(ref item, 0, _list._count);
			}

			/// <summary>
			/// When entries exist, Array.Copy performs the argument checks itself. When the list is
			/// empty, nothing is copied, but a null array or a bad index still throws.
			/// </summary>
			public override void CopyTo(TKey[] array, int index)
			{
				if (_list._count > 0)
				{
					Array.Copy(_list._keyList, 0, array, index, _list._count);
				}
				else
				{
					if (array == null)
						throw new ArgumentNullException($"array");

					if ((index < 0) || (index > array.Length))
						throw new ArgumentOutOfRangeException($"index");
				}
			}

			public override IEnumerator<TKey> GetEnumerator()
			{
				return _list.GetKeyEnumerator();
			}
		}

		/// <summary>
		/// Base for the Keys and Values views. It holds a reference to the owning list, not a copy,
		/// so Count and every lookup read the owner's current state.
		/// </summary>
		private abstract class ReferenceList<T> : IList<T>
		{
			protected KeyValueList<TKey, TValue> _list;
			public abstract T this[int index] { get; set; }

			protected ReferenceList(KeyValueList<TKey, TValue> list)
			{
				_list = list;
			}

			public int Count
			{
				get { return _list._count; }
			}

			/// <summary>
			/// The view reports itself as read-only. Add, Insert, Remove, RemoveAt and Clear all
			/// throw, although the indexer setter of a derived view still writes into the owner.
			/// </summary>
			bool ICollection<T>.IsReadOnly { get { return true; } }

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			public void Insert(int index, T item)
			{
				throw new NotSupportedException(_modifyingNested);
			}

			public void RemoveAt(int index)
			{
				throw new NotSupportedException(_modifyingNested);
			}

			public void Add(T item)
			{
				throw new NotSupportedException(_modifyingNested);
			}

			public void Clear()
			{
				throw new NotSupportedException(_modifyingNested);
			}

			public abstract bool Contains(T item);

			public abstract int IndexOf(T item);

			public abstract void CopyTo(T[] array, int index);

			public bool Remove(T item)
			{
				throw new NotSupportedException(_modifyingNested);
			}

			public abstract IEnumerator<T> GetEnumerator();
		}

		private sealed class ValueList : ReferenceList<TValue>
		{
			public ValueList(KeyValueList<TKey, TValue> list)
				: base(list)
			{
			}

			/// <summary>
			/// Writes through to the owner's value array at the same slot, leaving the paired key
			/// unchanged.
			/// </summary>
			public override TValue this[int index]
			{
				get
				{
					if (index >= _list._count)
						throw new ArgumentOutOfRangeException($"index");

					return _list._valueList[index];
				}
				set
				{
					if (index >= _list._count)
						throw new ArgumentOutOfRangeException($"index");

					_list._valueList[index] = value;
				}
			}

			public override bool Contains(TValue item)
			{
				return (_list.IndexOfValue(ref item, 0, _list._count) >= 0);
			}

			public override int IndexOf(TValue item)
			{
				return _list.IndexOfValue(ref item, 0, _list._count);
			}

			/// <summary>
			/// Mirrors KeyList.CopyTo: Array.Copy validates the arguments when there are entries,
			/// and explicit checks cover the empty case.
			/// </summary>
			public override void CopyTo(TValue[] array, int index)
			{
				if (_list._count > 0)
				{
					Array.Copy(_list._valueList, 0, array, index, _list._count);
				}
				else
				{
					if (array == null)
						throw new ArgumentNullException($"array");

					if ((index < 0) || (index > array.Length))
						throw new ArgumentOutOfRangeException($"index");
				}
			}

			/// <summary>
			/// Uses the owner's live value iterator, so the sequence follows the owner's current
			/// _count.
			/// </summary>
			public override IEnumerator<TValue> GetEnumerator()
			{
				return _list.GetValueEnumerator();
			}
		}
	}
}
