using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Represents a list of key/value pairs, which allows searching by index.
/// </summary>
/// <typeparam name="TKey">key</typeparam>
/// <typeparam name="TValue">value</typeparam>
internal sealed partial class ParallelKeyValueList<TKey, TValue>: IList<KeyValuePair<TKey, TValue>>
{
	/// <summary>
	/// Pair i is keys[i] with values[i]. The two arrays always have the same length, and both stay
	/// null until something allocates them. Slots from size upward are kept at default, so the
	/// arrays hold no stale references. Duplicate keys and duplicate pairs are allowed.
	/// </summary>
	private TKey[] keys;
	private TValue[] values;
	private int size;
	private IEqualityComparer<TKey> keyComparer;
	private IEqualityComparer<TValue> valueComparer;
	
	/// <summary>
	/// Creates an empty list.
	/// </summary>
	public ParallelKeyValueList() {
		keyComparer = EqualityComparer<TKey>.Default;
		valueComparer = EqualityComparer<TValue>.Default;
	}
	
	/// <summary>
	/// Creates an empty list with the given initial capacity.
	/// </summary>
	/// <param name="capacity">initial capacity</param>
	/// <exception cref="ArgumentOutOfRangeException"></exception>
	public ParallelKeyValueList(int capacity) {
		if (capacity < 0) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42047264), capacity, ManifestStrings.ResolveString(-42047233));
		}
		
		// Zero capacity allocates nothing. The first add then creates 4-slot arrays.
		if (capacity > 0) {
			keys = new TKey[capacity];
			values = new TValue[capacity];
		}
		
		keyComparer = EqualityComparer<TKey>.Default;
		valueComparer = EqualityComparer<TValue>.Default;
	}
	
	// Gets the capacity of this ParallelKeyValueList.
	public int GetCapacity() {
		if (values != null) {
			// Null arrays count as capacity 0.
			return values.Length;
		}
		return 0;
	}
	
	// Sets the capacity of this ParallelKeyValueList. Capacity is the size of the
	// internal array used to hold items.
	public void SetCapacity(int capacity) {
		// An unchanged capacity returns before any other check.
		if (values != null && values.Length == capacity) {
			return;
		}
		if (capacity < this.size) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42047277), capacity, ManifestStrings.ResolveString(-42047233));
		}
		// With no items, a capacity of zero or less drops both arrays instead of throwing. A
		// positive one allocates fresh arrays.
		if (this.size <= 0) {
			if (capacity <= 0) {
				this.keys = null;
				this.values = null;
				return;
			}
			this.keys = new TKey[capacity];
			this.values = new TValue[capacity];
			return;
		}
		// Only the first size slots are copied; the rest of the new arrays stay default.
		TKey[] newKeys = new TKey[capacity];
		Array.Copy(this.keys, newKeys, this.size);
		TValue[] newValues = new TValue[capacity];
		Array.Copy(this.values, newValues, this.size);
		this.keys = newKeys;
		this.values = newValues;
	}
	
	public int Count {
		get {
			return this.size;
		}
	}
	
	bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly {
		get {
			return false;
		}
	}
	
	public IEqualityComparer<TKey> GetKeyComparer() {
		return this.keyComparer;
	}
	
	public void SetKeyComparer(IEqualityComparer<TKey> comparer) {
		// A new comparer affects later searches only. Existing order is not re-sorted, so binary
		// searches need the list sorted under the comparer now in use.
		if (comparer == null) {
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42047186));
		}
		this.keyComparer = comparer;
	}
	
	public IEqualityComparer<TValue> GetValueComparer() {
		return this.valueComparer;
	}
	
	public void SetValueComparer(IEqualityComparer<TValue> comparer) {
		if (comparer == null) {
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42047195));
		}
		this.valueComparer = comparer;
	}
	
	/// <summary>
	/// Gets or sets the key/value pair at a certain index.
	/// </summary>
	/// <param name="index">index</param>
	/// <returns>KeyValuePair&lt;TKey,TValue&gt;</returns>
	public KeyValuePair<TKey, TValue> this[int index]
	{
		get {
			if (index >= this.size) {
				throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42047184), index, ManifestStrings.ResolveString(-42046519));
			}
			return new KeyValuePair<TKey, TValue>(this.keys[index], this.values[index]);
		}
		set {
			if (index >= this.size) {
				throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42047217), index, ManifestStrings.ResolveString(-42046519));
			}
			// The setter replaces both the key and the value of the slot.
			this.keys[index] = value.Key;
			this.values[index] = value.Value;
		}
	}
	
	/// <summary>
	/// Each call returns a new view over the same arrays. The view copies nothing and reflects
	/// later changes. A factory set on one view is not shared with another.
	/// </summary>
	public IList<TKey> GetKeyList() {
		return new KeyListView(this);
	}
	
	public IList<TValue> GetValueList() {
		return new ValueListView(this);
	}
	
	public IBidirectionalList<TKey, TValue> GetKeyView() {
		return new KeyListView(this);
	}
	
	public IBidirectionalList<TValue, TKey> GetValueView() {
		return new ValueListView(this);
	}
	
	/// <summary>
	/// The ref points into the current backing array. Growth from Append, Insert, AddRange or
	/// SetCapacity replaces the arrays, after which writes through an older ref no longer reach the
	/// list. Removals and inserts shift items, so an index-based ref may then refer to a different
	/// pair.
	/// </summary>
	public ref TKey KeyRef(int index) {
		if (index >= this.size) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42047206), index, ManifestStrings.ResolveString(-42046519));
		}
		return ref this.keys[index];
	}
	
	public ref TValue ValueRef(int index) {
		if (index >= this.size) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42047215), index, ManifestStrings.ResolveString(-42046519));
		}
		return ref this.values[index];
	}
	
	/// <summary>
	/// <para>Removes all elements from the ParallelKeyValueList.</para>
	/// <para>The Count of the ParallelKeyValueList is set to 0.</para>
	/// </summary>
	public void Clear() {
		// Clear keeps the arrays and their capacity. It zeroes only the used slots.
		if (this.size <= 0) {
			return;
		}
		Array.Clear(this.keys, 0, this.size);
		Array.Clear(this.values, 0, this.size);
		this.size = 0;
	}
	
	/// <summary>
	/// <para>Copies the entire ParallelKeyValueList to a compatible one-dimensional
	/// array, starting at the specified index of the target array.</para>
	/// </summary>
	/// <param name="array">The array to copy the ParallelKeyValueList to.</param>
	/// <param name="arrayIndex">The index in the target array to start copying to.</param>
	/// <exception cref="ArgumentNullException"/>
	/// <exception cref="ArgumentOutOfRangeException"/>
	public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) {
		if (array == null) {
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42047124));
		}
		// There must be room for all size pairs from arrayIndex on.
		if (arrayIndex < 0 || array.Length - arrayIndex < this.size) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42047109), arrayIndex, ManifestStrings.ResolveString(-42046519));
		}
		for (int i = 0; i < this.size; i++) {
			array[arrayIndex + i] = new KeyValuePair<TKey, TValue>(this.keys[i], this.values[i]);
		}
	}
	
	public void Add(KeyValuePair<TKey, TValue> item) {
		this.Append(item.Key, item.Value);
	}
	
	public void Append(TKey key, TValue value) {
		if (this.keys == null) {
			// The first add on null arrays starts them at 4 slots.
			this.keys = new TKey[4];
			this.keys[0] = key;
			this.values = new TValue[4];
			this.values[0] = value;
			this.size++;
			return;
		}
		this.AppendCore(ref key, ref value);
	}
	
	private void AppendCore(TKey key, TValue value) {
		this.AppendCore(ref key, ref value);
	}
	
	/// <summary>
	/// <para>Adds the specified key/value pair to the end of the ParallelKeyValueList.</para>
	/// </summary>
	/// <param name="key">key reference</param>
	/// <param name="value">value reference</param>
	private void AppendCore(ref TKey key, ref TValue value) {
		if (this.size < this.keys.Length) {
			this.keys[this.size] = key;
			this.values[this.size] = value;
			this.size++;
			return;
		}
		// Growth doubles the arrays: a full list of 4 becomes 8. This path is reached only when
		// size equals the array length. Every non-null array has at least one slot, so size is
		// positive here.
		TKey[] newKeys = new TKey[2 * this.size];
		Array.Copy(this.keys, newKeys, this.size);
		newKeys[this.size] = key;
		TValue[] newValues = new TValue[2 * this.size];
		Array.Copy(this.values, newValues, this.size);
		newValues[this.size] = value;
		this.keys = newKeys;
		this.values = newValues;
		this.size++;
	}
	
	/// <summary>
	/// <para>Adds the elements of the specified collection to the end of the
	/// ParallelKeyValueList.</para>
	/// </summary>
	/// <param name="collection">IEnumerable&lt;KeyValuePair&lt;TKey, TValue&gt;&gt;</param>
	public void AddRange(IEnumerable<KeyValuePair<TKey, TValue>> collection) {
		if (collection == null) {
			throw new ArgumentNullException(ManifestStrings.ResolveString(-42047114));
		}
		IEnumerator<KeyValuePair<TKey, TValue>> enumerator = collection.GetEnumerator();
		if (!enumerator.MoveNext()) {
			return;
		}
		// The first item goes through Add so that null arrays get allocated. AppendCore assumes
		// the arrays already exist.
		this.Add(enumerator.Current);
		while (enumerator.MoveNext()) {
			KeyValuePair<TKey, TValue> pair = enumerator.Current;
			this.AppendCore(pair.Key, pair.Value);
		}
	}
	
	public void Insert(int index, KeyValuePair<TKey, TValue> item) {
		this.InsertPair(index, item.Key, item.Value);
	}
	
	public void InsertPair(int index, TKey key, TValue value) {
		if (index < 0 || index > this.size) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42047155), index, ManifestStrings.ResolveString(-42046519));
		}
		if (this.keys == null) {
			this.keys = new TKey[4];
			this.keys[0] = key;
			this.values = new TValue[4];
			this.values[0] = value;
			this.size++;
			return;
		}
		if (this.size < this.keys.Length) {
			// index equal to size is an append, so nothing needs shifting.
			if (index >= this.size) {
				this.keys[index] = key;
				this.values[index] = value;
			} else {
				// Shift the tail right by one. Array.Copy handles the overlapping source and
				// destination.
				Array.Copy(this.keys, index, this.keys, index + 1, this.size - index);
				this.keys[index] = key;
				Array.Copy(this.values, index, this.values, index + 1, this.size - index);
				this.values[index] = value;
			}
			this.size++;
			return;
		}
		// The arrays are full, so build doubled arrays with a gap at index. Example: size 4, index
		// 1 copies old[0] to new[0], puts the pair at 1, and copies old[1..3] to new[2..4].
		TKey[] newKeys = new TKey[2 * this.size];
		if (index > 0) {
			Array.Copy(this.keys, newKeys, index);
		}
		newKeys[index] = key;
		if (index < this.size) {
			Array.Copy(this.keys, index, newKeys, index + 1, this.size - index);
		}
		TValue[] newValues = new TValue[2 * this.size];
		if (index > 0) {
			Array.Copy(this.values, newValues, index);
		}
		newValues[index] = value;
		if (index < this.size) {
			Array.Copy(this.values, index, newValues, index + 1, this.size - index);
		}
		this.keys = newKeys;
		this.values = newValues;
		this.size++;
	}
	
	public bool Remove(KeyValuePair<TKey, TValue> item) {
		return this.RemovePair(item.Key, item.Value);
	}
	
	public bool RemovePair(TKey key, TValue value) {
		int index = this.FindPair(ref key, ref value, 0, this.size);
		if (index < 0) {
			return false;
		}
		this.RemoveAtCore(index);
		return true;
	}
	
	/// <summary>
	/// Removes the key/value pair at the specified index.
	/// </summary>
	/// <param name="index">index: zero based</param>
	/// <exception cref="ArgumentOutOfRangeException"/>
	public void RemoveAt(int index) {
		if (index < 0 || index >= this.size) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42047144), index, ManifestStrings.ResolveString(-42046519));
		}
		this.RemoveAtCore(index);
	}
	
	private void RemoveAtCore(int index) {
		// Decrementing first makes size the index of the old last slot, which is cleared after the
		// shift. Callers must pass 0 <= index < size.
		this.size--;
		if (index < this.size) {
			Array.Copy(this.keys, index + 1, this.keys, index, this.size - index);
			this.keys[this.size] = default(TKey);
			Array.Copy(this.values, index + 1, this.values, index, this.size - index);
			this.values[this.size] = default(TValue);
			return;
		}
		this.keys[index] = default(TKey);
		this.values[index] = default(TValue);
	}
	
	public void RemoveRange(int index, int count) {
		if (index < 0) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42047145), index, ManifestStrings.ResolveString(-42046519));
		}
		if (count == 0) {
			return;
		}
		if (count < 0) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42047070), count, ManifestStrings.ResolveString(-42047047));
		}
		int end = index + count;
		if (end > this.size) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42047077), ManifestStrings.ResolveString(-42046991));
		}
		if (end < this.size) {
			// Move the tail left over the removed range, then clear the count slots it vacated at
			// the end. Example: size 5, index 1, count 2 moves slots 3..4 to 1..2 and clears 3..4.
			Array.Copy(this.keys, end, this.keys, index, this.size - end);
			Array.Clear(this.keys, this.size - count, count);
			Array.Copy(this.values, end, this.values, index, this.size - end);
			Array.Clear(this.values, this.size - count, count);
		} else {
			// The range reaches the end, so clearing it is enough.
			Array.Clear(this.keys, index, count);
			Array.Clear(this.values, index, count);
		}
		this.size -= count;
	}
	
	/// <summary>
	/// <para>Determines whether the ParallelKeyValueList contains the specified key/value
	/// pair.</para>
	/// </summary>
	/// <param name="item">KeyValuePair&lt;TKey, TValue&gt;</param>
	public bool Contains(KeyValuePair<TKey, TValue> item) {
		return this.FindPair(item.Key, item.Value) >= 0;
	}
	
	public bool ContainsPair(TKey key, TValue value) {
		return this.FindPair(ref key, ref value, 0, this.size) >= 0;
	}
	
	public int IndexOf(KeyValuePair<TKey, TValue> item) {
		return this.FindPair(item.Key, item.Value);
	}
	
	public int FindPair(TKey key, TValue value) {
		return this.FindPair(ref key, ref value, 0, this.size);
	}
	
	/// <summary>
	/// <para>Searches for the specified key/value pair and returns the zero-based
	/// index of the first occurrence within the range of elements in the
	/// ParallelKeyValueList that extends from the specified index to the last
	/// element.</para>
	/// </summary>
	/// <param name="item">KeyValuePair&lt;TKey, TValue&gt;</param>
	/// <param name="index">index</param>
	/// <exception cref="ArgumentOutOfRangeException"/>
	public int FindPair(KeyValuePair<TKey, TValue> item, int index) {
		// index may equal size; that searches an empty range and returns -1.
		if (index < 0 || index > this.size) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42047013), index, ManifestStrings.ResolveString(-42046519));
		}
		return this.FindPair(item.Key, item.Value, index, this.size - index);
	}
	
	public int FindPair(TKey key, TValue value, int index) {
		if (index < 0 || index > this.size) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42047018), index, ManifestStrings.ResolveString(-42046519));
		}
		return this.FindPair(ref key, ref value, index, this.size - index);
	}
	
	/// <summary>
	/// <para>Searches for the specified key/value pair and returns the zero-based
	/// index of the first occurrence within the given range of elements in the
	/// ParallelKeyValueList.</para>
	/// </summary>
	/// <param name="item">KeyValuePair&lt;TKey, TValue&gt;</param>
	/// <param name="index">index</param>
	/// <param name="count">count</param>
	/// <exception cref="ArgumentOutOfRangeException"/>
	public int FindPair(KeyValuePair<TKey, TValue> item, int index, int count) {
		if (index < 0) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42045907), index, ManifestStrings.ResolveString(-42046519));
		}
		if (count < 0) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42045896), count, ManifestStrings.ResolveString(-42047047));
		}
		// Ranges are half-open, so index + count may reach size exactly.
		if (index + count > this.size) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42047077), ManifestStrings.ResolveString(-42046991));
		}
		return this.FindPair(item.Key, item.Value, index, count);
	}
	
	public int FindPair(TKey key, TValue value, int index, int count) {
		if (index < 0) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42045897), index, ManifestStrings.ResolveString(-42046519));
		}
		if (count < 0) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42045950), count, ManifestStrings.ResolveString(-42047047));
		}
		if (index + count > this.size) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42047077), ManifestStrings.ResolveString(-42046991));
		}
		return this.FindPair(ref key, ref value, index, count);
	}
	
	/// <summary>
	/// <para>Searches for the specified key/value pair and returns the zero-based
	/// index of the first occurrence within the given range of elements in the
	/// ParallelKeyValueList.</para>
	/// </summary>
	/// <param name="key">key reference</param>
	/// <param name="value">value reference</param>
	/// <param name="index">index</param>
	/// <param name="count">count</param>
	private int FindPair(ref TKey key, ref TValue value, int index, int count) {
		// An empty or negative count finds nothing. A match needs both the key comparer and the
		// value comparer to agree.
		if (count <= 0) {
			return -1;
		}
		int i = index;
		int end = index + count;
		while (i < end) {
			if (this.keyComparer.Equals(key, this.keys[i]) && this.valueComparer.Equals(value, this.values[i])) {
				return i;
			}
			i++;
		}
		return -1;
	}
	
	/// <summary>
	/// Determines whether the ParallelKeyValueList contains the specified key.
	/// </summary>
	/// <param name="key">TKey</param>
	public bool ContainsKey(TKey key) {
		return this.IndexOfKey(ref key, 0, this.size) >= 0;
	}
	
	/// <summary>
	/// Determines whether the ParallelKeyValueList contains the specified value.
	/// </summary>
	/// <param name="value">TValue</param>
	public bool ContainsValue(TValue value) {
		return this.IndexOfValue(ref value, 0, this.size) >= 0;
	}
	
	/// <summary>
	/// Returns the index of the first occurrence of the specified key.
	/// </summary>
	/// <param name="key">TKey</param>
	public int IndexOfKey(TKey key) {
		return this.IndexOfKey(ref key, 0, this.size);
	}
	
	public int IndexOfValue(TValue value) {
		return this.IndexOfValue(ref value, 0, this.size);
	}
	
	public int IndexOfKey(TKey key, int index) {
		if (index < 0 || index > this.size) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42045927), index, ManifestStrings.ResolveString(-42046519));
		}
		return this.IndexOfKey(ref key, index, this.size - index);
	}
	
	public int IndexOfValue(TValue value, int index) {
		if (index < 0 || index > this.size) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42045932), index, ManifestStrings.ResolveString(-42046519));
		}
		return this.IndexOfValue(ref value, index, this.size - index);
	}
	
	/// <summary>
	/// Returns the index of the first occurrence of the specified key within
	/// the given range.
	/// </summary>
	/// <param name="key">TKey</param>
	/// <param name="index">index</param>
	/// <param name="count">count</param>
	public int IndexOfKey(TKey key, int index, int count) {
		if (index < 0) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42045853), index, ManifestStrings.ResolveString(-42046519));
		}
		if (count < 0) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42045826), count, ManifestStrings.ResolveString(-42047047));
		}
		if (index + count > this.size) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42047077), ManifestStrings.ResolveString(-42046991));
		}
		return this.IndexOfKey(ref key, index, count);
	}
	
	public int IndexOfValue(TValue value, int index, int count) {
		if (index < 0) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42045835), index, ManifestStrings.ResolveString(-42046519));
		}
		if (count < 0) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42045888), count, ManifestStrings.ResolveString(-42047047));
		}
		if (index + count > this.size) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42047077), ManifestStrings.ResolveString(-42046991));
		}
		return this.IndexOfValue(ref value, index, count);
	}
	
	/// <summary>
	/// Returns the index of <paramref name="key"/>, or else the complement of the
	/// index of the first occurrence of <paramref name="fallbackKey"/>, or
	/// <see cref="int.MinValue"/> when neither is found.
	/// </summary>
	/// <param name="key">TKey</param>
	/// <param name="fallbackKey">TKey</param>
	public int FindKeyOrInsertPoint(TKey key, TKey fallbackKey) {
		// int.MinValue means the fallback key has not been seen. ~i for an index in range lies in
		// -1..-size, so it never equals the marker. A match on key returns at once, even when the
		// fallback key appeared earlier. Only the first fallback position is recorded.
		int result = int.MinValue;
		for (int i = 0; i < this.size; i++) {
			if (this.keyComparer.Equals(key, this.keys[i])) {
				return i;
			}
			if (result == int.MinValue && this.keyComparer.Equals(fallbackKey, this.keys[i])) {
				result = ~i;
			}
		}
		return result;
	}
	
	private int IndexOfKey(ref TKey key, int index, int count) {
		if (count <= 0) {
			return -1;
		}
		int i = index;
		int end = index + count;
		while (i < end) {
			if (this.keyComparer.Equals(key, this.keys[i])) {
				return i;
			}
			i++;
		}
		return -1;
	}
	
	private int IndexOfValue(ref TValue value, int index, int count) {
		if (count <= 0) {
			return -1;
		}
		int i = index;
		int end = index + count;
		while (i < end) {
			if (this.valueComparer.Equals(value, this.values[i])) {
				return i;
			}
			i++;
		}
		return -1;
	}
	
	/// <summary>
	/// <para>Returns an enumerator for the ParallelKeyValueList.</para>
	/// </summary>
	public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() {
		// The iterator rereads size and the arrays at each step and has no version check. Changes
		// made during enumeration show up instead of throwing.
		for (int i = 0; i < this.size; i++) {
			yield return new KeyValuePair<TKey, TValue>(this.keys[i], this.values[i]);
		}
	}
	
	IEnumerator IEnumerable.GetEnumerator() {
		return this.GetEnumerator();
	}
	
	private IEnumerator<TKey> CreateKeyEnumerator() {
		for (int i = 0; i < this.size; i++) {
			yield return this.keys[i];
		}
	}
	
	private IEnumerator<TValue> CreateValueEnumerator() {
		for (int i = 0; i < this.size; i++) {
			yield return this.values[i];
		}
	}
	
	/// <summary>
	/// <para>Returns the index of a key/value pair in a ParallelKeyValueList that is
	/// sorted by key and then by value, using binary search, or the complement
	/// of the insertion point when the pair is not found.</para>
	/// </summary>
	/// <param name="item">KeyValuePair&lt;TKey, TValue&gt;</param>
	public int BinarySearchPair(KeyValuePair<TKey, TValue> item) {
		return this.BinarySearchPair(item.Key, item.Value);
	}
	
	public int BinarySearchPair(TKey key, TValue value) {
		if (this.size <= 0) {
			// -1 is ~0, the insertion point for an empty list.
			return -1;
		}
		// An equality-only comparer gives way to the default ordering comparer here, so order and
		// equality may then follow different rules. The list must be sorted by key and then by
		// value.
		IComparer<TKey> comparer = this.keyComparer as IComparer<TKey> ?? Comparer<TKey>.Default;
		IComparer<TValue> comparer2 = this.valueComparer as IComparer<TValue> ?? Comparer<TValue>.Default;
		int mid;
		int low = 0;
		int high = this.size - 1;
		do {
			mid = (low + high) / 2;
			int cmp = comparer.Compare(key, this.keys[mid]);
			if (cmp > 0) {
				low = mid + 1;
			} else if (cmp < 0) {
				high = mid - 1;
			} else {
				cmp = comparer2.Compare(value, this.values[mid]);
				if (cmp > 0) {
					low = mid + 1;
				} else if (cmp < 0) {
					high = mid - 1;
				} else {
					return mid;
				}
			}
		} while (low <= high);
		// ~low is the position where the pair would be inserted to keep the order.
		return ~low;
	}
	
	/// <summary>
	/// Searches a ParallelKeyValueList sorted by key for the specified key.
	/// </summary>
	/// <param name="key">TKey</param>
	public int BinarySearchKey(TKey key) {
		return this.BinarySearchKey(0, this.size, ref key);
	}
	
	public int BinarySearchKey(int index, int count, TKey key) {
		if (index < 0) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42045857), index, ManifestStrings.ResolveString(-42046519));
		}
		if (count < 0) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42045782), count, ManifestStrings.ResolveString(-42047047));
		}
		if (index + count > this.size) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42047077), ManifestStrings.ResolveString(-42046991));
		}
		return this.BinarySearchKey(index, count, ref key);
	}
	
	/// <summary>
	/// Searches the range of elements in a ParallelKeyValueList sorted by key for
	/// an element using the key comparer and returns the zero-based
	/// index of the element.
	/// </summary>
	/// <param name="index">index</param>
	/// <param name="count">count</param>
	/// <param name="key">key reference</param>
	/// <returns>int</returns>
	public int BinarySearchKey(int index, int count, ref TKey key) {
		// An empty range reports its start as the insertion point. This overload does no range
		// checks, so callers must pass a valid range.
		if (count <= 0) {
			return ~index;
		}
		IComparer<TKey> comparer = this.keyComparer as IComparer<TKey> ?? Comparer<TKey>.Default;
		int mid;
		int low = index;
		int high = index + count - 1;
		do {
			mid = (low + high) / 2;
			int cmp = comparer.Compare(key, this.keys[mid]);
			if (cmp > 0) {
				low = mid + 1;
			} else if (cmp < 0) {
				high = mid - 1;
			} else {
				return mid;
			}
		} while (low <= high);
		return ~low;
	}
	
	/// <summary>
	/// Searches the range of elements in a ParallelKeyValueList sorted by value
	/// for the specified value.
	/// </summary>
	/// <param name="index">index</param>
	/// <param name="count">count</param>
	/// <param name="value">TValue</param>
	public int BinarySearchValue(int index, int count, TValue value) {
		if (index < 0) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42045791), index, ManifestStrings.ResolveString(-42046519));
		}
		if (count < 0) {
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42045764), count, ManifestStrings.ResolveString(-42047047));
		}
		if (index + count > this.size) {
			throw new ArgumentException(ManifestStrings.ResolveString(-42047077), ManifestStrings.ResolveString(-42046991));
		}
		if (count <= 0) {
			return ~index;
		}
		IComparer<TValue> comparer = this.valueComparer as IComparer<TValue> ?? Comparer<TValue>.Default;
		int mid;
		int low = index;
		int high = index + count - 1;
		do {
			mid = (low + high) / 2;
			int cmp = comparer.Compare(value, this.values[mid]);
			if (cmp > 0) {
				low = mid + 1;
			} else if (cmp < 0) {
				high = mid - 1;
			} else {
				return mid;
			}
		} while (low <= high);
		return ~low;
	}
	
	/// <summary>
	/// <para>Searches a ParallelKeyValueList sorted by key and returns the index of
	/// the first occurrence of the key, with the number of occurrences in
	/// <paramref name="count"/>.</para>
	/// </summary>
	/// <param name="key">key</param>
	/// <param name="count">out count</param>
	public int FindKeyRange(TKey key, out int count) {
		return this.SearchKey(key, out count, 0);
	}
	
	/// <summary>
	/// Searches for the first occurrence of a key.
	/// </summary>
	public int FindFirstKey(TKey key) {
		int count;
		// Mode 2 skips widening, so count here is not the number of matches, and it is discarded.
		return this.SearchKey(key, out count, 2);
	}
	
	/// <summary>
	/// <para>Returns the index just past the last occurrence of the key.</para>
	/// </summary>
	public int FindLastKey(TKey key) {
		int index = this.SearchKey(key, out int count, 1);
		if (index >= 0) {
			// Mode 1 leaves low at the search bound, not at the first match. Even so, low + count
			// equals high + 1, which is just past the last match whatever low is.
			return index + count;
		}
		return index;
	}
	
	/// <summary>
	/// Binary search over a ParallelKeyValueList sorted by key. Unless bit 1 of
	/// <paramref name="mode"/> is set, the result is moved to the first match;
	/// unless bit 2 is set, the range is widened to the last match.
	/// </summary>
	private int SearchKey(TKey key, out int count, int mode) {
		// An empty list reports not found with insertion point 0, since -1 is ~0.
		if (this.size <= 0) {
			count = 0;
			return -1;
		}
		IComparer<TKey> comparer = this.keyComparer as IComparer<TKey> ?? Comparer<TKey>.Default;
		int low = 0;
		int high = this.size - 1;
		while (low <= high) {
			int mid = (low + high) / 2;
			int cmp = comparer.Compare(key, this.keys[mid]);
			if (cmp > 0) {
				low = mid + 1;
			} else if (cmp < 0) {
				high = mid - 1;
			} else {
				// Narrow to the first equal key. If the left neighbour differs, mid is already the
				// first match. Otherwise the loop searches low..mid-2 while keeping every key
				// below low smaller than the key, so low ends on the first match. Example: keys
				// 1,2,2,2,3, key 2, mid 2: keys[1] is 2, the probe over 0..0 finds 1, and low
				// becomes 1.
				if ((mode & 1) == 0 && mid > low)
				{
					if (comparer.Compare(key, this.keys[mid - 1]) != 0) {
						low = mid;
					} else {
						int upper = mid - 2;
						while (low <= upper) {
							int probe = (low + upper) / 2;
							if (comparer.Compare(key, this.keys[probe]) == 0) {
								upper = probe - 1;
							} else {
								low = probe + 1;
							}
						}
					}
				}
				// Widen to the last equal key the same way from the right, so high ends on the
				// last match. Continuing the example: keys[3] is 2, the probe over 4..4 finds 3,
				// and high becomes 3.
				if ((mode & 2) == 0 && mid < high)
				{
					if (comparer.Compare(key, this.keys[mid + 1]) != 0) {
						high = mid;
					} else {
						int lower = mid + 2;
						while (lower <= high) {
							int probe = (lower + high) / 2;
							if (comparer.Compare(key, this.keys[probe]) == 0) {
								lower = probe + 1;
							} else {
								high = probe - 1;
							}
						}
					}
				}
				// Count is the number of matches only when both steps above ran. If a mode bit
				// skipped one, low or high is still just a search bound. In the example, count is
				// 1 + 3 - 1 = 3.
				count = 1 + high - low;
				return low;
			}
		}
		count = 0;
		// Not found: count is 0 and ~low is the insertion point.
		return ~low;
	}
	
	/// <summary>
	/// <para>Sorts the elements in the entire ParallelKeyValueList using the comparer
	/// of the keys.</para>
	/// </summary>
	/// <exception cref="InvalidOperationException"/>
	public void SortByKeys() {
		this.SortByKeys(0, this.size);
	}
	
	public void SortByKeys(int index, int count) {
		if (count <= 1) {
			return;
		}
		// Array.Sort with a second array moves each value along with its key. The sort is not
		// stable, so equal keys may end up in any order. The count check keeps the null arrays of
		// a never-filled list away from Array.Sort.
		Array.Sort<TKey, TValue>(this.keys, this.values, index, count, this.keyComparer as IComparer<TKey> ?? Comparer<TKey>.Default);
	}
	
	/// <summary>
	/// <para>Sorts a range of elements using the specified comparer.</para>
	/// </summary>
	/// <param name="index">index</param>
	/// <param name="count">count</param>
	/// <param name="comparer">IComparer&lt;TKey&gt;</param>
	public void SortByKeys(int index, int count, IComparer<TKey> comparer) {
		if (count <= 1) {
			return;
		}
		// The given comparer is used only for this sort. Later binary searches still use the
		// stored key comparer, so the two must agree for those searches to work.
		Array.Sort<TKey, TValue>(this.keys, this.values, index, count, comparer);
	}
	
	/// <summary>
	/// <para>Sorts the elements in the entire ParallelKeyValueList using the comparer
	/// of the values.</para>
	/// </summary>
	/// <exception cref="InvalidOperationException"/>
	public void SortByValues() {
		this.SortByValues(0, this.size);
	}
	
	public void SortByValues(int index, int count) {
		if (count <= 1) {
			return;
		}
		// Same as sorting by keys with the roles swapped: values are the sort keys, and each key
		// moves with its value.
		Array.Sort<TValue, TKey>(this.values, this.keys, index, count, this.valueComparer as IComparer<TValue> ?? Comparer<TValue>.Default);
	}
	
	/// <summary>
	/// <para>Sorts a range of elements using the specified comparer.</para>
	/// </summary>
	/// <param name="index">index</param>
	/// <param name="count">count</param>
	/// <param name="comparer">IComparer&lt;TValue&gt;</param>
	public void SortByValues(int index, int count, IComparer<TValue> comparer) {
		if (count <= 1) {
			return;
		}
		Array.Sort<TValue, TKey>(this.values, this.keys, index, count, comparer);
	}
	
	/// <summary>
	/// Base for the key and value views. They hold the owner, not copies, so Count and items are
	/// read live from it.
	/// </summary>
	private abstract class ListViewBase<TItem>: IList<TItem>
	{
		protected ListViewBase(ParallelKeyValueList<TKey, TValue> owner) {
			this.Owner = owner;
		}
		
		public int Count {
			get {
				return this.Owner.size;
			}
		}
		
		public abstract bool IsReadOnly {
			get;
		}
		public abstract bool Contains(TItem item);
		public abstract int IndexOf(TItem item);
		public abstract void CopyTo(TItem[] array, int arrayIndex);
		
		public abstract TItem this[int index]
		{
			get;
			set;
		}
		
		IEnumerator IEnumerable.GetEnumerator() {
			return this.GetEnumerator();
		}
		
		public abstract IEnumerator<TItem> GetEnumerator();
		public abstract void Insert(int index, TItem item);
		public abstract void RemoveAt(int index);
		public abstract void Add(TItem item);
		public abstract void Clear();
		public abstract bool Remove(TItem item);
		
		protected ParallelKeyValueList<TKey, TValue> Owner;
	}
	
	private sealed partial class KeyListView: ListViewBase<TKey>, IBidirectionalList<TKey, TValue>
	{
		public KeyListView(ParallelKeyValueList<TKey, TValue> owner): base(owner) {
		}
		
		public Func<TValue> GetValueFactory() {
			return this.valueFactory;
		}
		
		public void SetValueFactory(Func<TValue> value) {
			this.valueFactory = value;
		}
		
		/// <summary>
		/// Without a value factory, Insert, Add, Remove, RemoveAt and Clear throw, because a key
		/// cannot be added without a value to pair with it.
		/// </summary>
		public override bool IsReadOnly {
			get {
				return this.valueFactory == null;
			}
		}
		
		public override TKey this[int index]
		{
			get {
				if (index >= base.Owner.size) {
					throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42046478), index, ManifestStrings.ResolveString(-42046519));
				}
				return base.Owner.keys[index];
			}
			set {
				if (index >= base.Owner.size) {
					throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42047445), index, ManifestStrings.ResolveString(-42046519));
				}
				base.Owner.keys[index] = value;
			}
		}
		
		public override bool Contains(TKey item) {
			return base.Owner.IndexOfKey(ref item, 0, base.Owner.size) >= 0;
		}
		
		public override int IndexOf(TKey item) {
			return base.Owner.IndexOfKey(ref item, 0, base.Owner.size);
		}
		
		public override void CopyTo(TKey[] array, int arrayIndex) {
			// With items, argument checks are left to Array.Copy. With none, the arguments are
			// still validated, though nothing is copied, and arrayIndex equal to array.Length is
			// allowed.
			if (base.Owner.size > 0) {
				Array.Copy(base.Owner.keys, 0, array, arrayIndex, base.Owner.size);
				return;
			}
			if (array == null) {
				throw new ArgumentNullException(ManifestStrings.ResolveString(-42047450));
			}
			if (arrayIndex < 0 || arrayIndex > array.Length) {
				throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42047427), arrayIndex, ManifestStrings.ResolveString(-42046519));
			}
		}
		
		public override IEnumerator<TKey> GetEnumerator() {
			return base.Owner.CreateKeyEnumerator();
		}
		
		public override void Insert(int index, TKey item) {
			if (this.valueFactory == null) {
				throw new NotSupportedException(ManifestStrings.ResolveString(-42047480));
			}
			// The factory is called once per inserted key to produce its paired value.
			base.Owner.InsertPair(index, item, this.valueFactory());
		}
		
		public override void RemoveAt(int index) {
			if (this.valueFactory == null) {
				throw new NotSupportedException(ManifestStrings.ResolveString(-42047480));
			}
			base.Owner.RemoveAt(index);
		}
		
		public override void Add(TKey item) {
			if (this.valueFactory == null) {
				throw new NotSupportedException(ManifestStrings.ResolveString(-42047480));
			}
			base.Owner.Append(item, this.valueFactory());
		}
		
		public override void Clear() {
			if (this.valueFactory == null) {
				throw new NotSupportedException(ManifestStrings.ResolveString(-42047480));
			}
			base.Owner.Clear();
		}
		
		public override bool Remove(TKey item) {
			if (this.valueFactory == null) {
				throw new NotSupportedException(ManifestStrings.ResolveString(-42047480));
			}
			// Removes the first pair whose key matches, together with its value.
			int index = base.Owner.IndexOfKey(ref item, 0, base.Owner.size);
			if (index < 0) {
				return false;
			}
			base.Owner.RemoveAtCore(index);
			return true;
		}
		
		private Func<TValue> valueFactory;
	}
	
	private sealed partial class ValueListView: ListViewBase<TValue>, IBidirectionalList<TValue, TKey>
	{
		public ValueListView(ParallelKeyValueList<TKey, TValue> owner): base(owner) {
		}
		
		public Func<TKey> GetKeyFactory() {
			return this.keyFactory;
		}
		
		public void SetKeyFactory(Func<TKey> value) {
			this.keyFactory = value;
		}
		
		/// <summary>
		/// Without a key factory, the view rejects the same changes of length as the key view.
		/// </summary>
		public override bool IsReadOnly {
			get {
				return this.keyFactory == null;
			}
		}
		
		public override TValue this[int index]
		{
			get {
				if (index >= base.Owner.size) {
					throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42047308), index, ManifestStrings.ResolveString(-42046519));
				}
				return base.Owner.values[index];
			}
			set {
				if (index >= base.Owner.size) {
					throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42047357), index, ManifestStrings.ResolveString(-42046519));
				}
				base.Owner.values[index] = value;
			}
		}
		
		public override bool Contains(TValue item) {
			return base.Owner.IndexOfValue(ref item, 0, base.Owner.size) >= 0;
		}
		
		public override int IndexOf(TValue item) {
			return base.Owner.IndexOfValue(ref item, 0, base.Owner.size);
		}
		
		public override void CopyTo(TValue[] array, int arrayIndex) {
			if (base.Owner.size > 0) {
				Array.Copy(base.Owner.values, 0, array, arrayIndex, base.Owner.size);
				return;
			}
			if (array == null) {
				throw new ArgumentNullException(ManifestStrings.ResolveString(-42047330));
			}
			if (arrayIndex < 0 || arrayIndex > array.Length) {
				throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42047339), arrayIndex, ManifestStrings.ResolveString(-42046519));
			}
		}
		
		public override IEnumerator<TValue> GetEnumerator() {
			return base.Owner.CreateValueEnumerator();
		}
		
		public override void Insert(int index, TValue item) {
			if (this.keyFactory == null) {
				throw new NotSupportedException(ManifestStrings.ResolveString(-42047480));
			}
			// The factory is called once per inserted value to produce its paired key.
			base.Owner.InsertPair(index, this.keyFactory(), item);
		}
		
		public override void RemoveAt(int index) {
			if (this.keyFactory == null) {
				throw new NotSupportedException(ManifestStrings.ResolveString(-42047480));
			}
			base.Owner.RemoveAt(index);
		}
		
		public override void Add(TValue item) {
			if (this.keyFactory == null) {
				throw new NotSupportedException(ManifestStrings.ResolveString(-42047480));
			}
			base.Owner.Append(this.keyFactory(), item);
		}
		
		public override void Clear() {
			if (this.keyFactory == null) {
				throw new NotSupportedException(ManifestStrings.ResolveString(-42047480));
			}
			base.Owner.Clear();
		}
		
		public override bool Remove(TValue item) {
			if (this.keyFactory == null) {
				throw new NotSupportedException(ManifestStrings.ResolveString(-42047480));
			}
			// Removes the first pair whose value matches, together with its key.
			int index = base.Owner.IndexOfValue(ref item, 0, base.Owner.size);
			if (index < 0) {
				return false;
			}
			base.Owner.RemoveAtCore(index);
			return true;
		}
		
		private Func<TKey> keyFactory;
	}
}
