using System;
using System.Collections;
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine
{
	/// <summary>A queue that also provides random access to its elements.</summary>
	internal sealed class RandomAccessQueue<T> : ICollection, IEnumerable<T>
	{
		/// <summary>Initializes a new instance of the RandomAccessQueue class.</summary>
		public RandomAccessQueue () { }

		/// <summary>Gets or sets the number of elements that the RandomAccessQueue can contain.</summary>
		public int Capacity {
			// A queue that has never allocated, or was trimmed while empty, holds no array and
			// reports a capacity of zero.
			get { return _list == null ? 0 : _list.Length; }
			set {
				if (_list != null && _list.Length == value) return;
				// Shrinking below the live element count would drop elements, so that request is
				// rejected.
				if (value < _count) throw new ArgumentOutOfRangeException (avt.ugq(1274209591), value, avt.ugq(1274242499));
				// With nothing stored there is nothing to copy, so the array is simply replaced,
				// or released when the new capacity is zero or less.
				if (_count <= 0) {
					if (value <= 0) _list = null;
					else _list = new T[value];
					return;
				}
				// The live elements are copied unwrapped into the new array, so the head moves to
				// index zero.
				T[] clist = new T[value];
				CopyToInternal (clist, 0);
				_list = clist;
				_startIndex = 0;
			}
		}

		/// <summary>Gets the number of elements contained in the RandomAccessQueue.</summary>
		public int Count { get { return _count; } }

		/// <summary>Gets or sets the element at the specified index, an exception is thrown if the given index is out of range.</summary>
		public T this[int index] {
			get {
				if (index < 0 || index >= _count) throw new ArgumentOutOfRangeException (avt.ugq(1274212543), index, avt.ugq(1274215118));
				// Slots from the head to the array end hold logical indices 0 to toStart-1, and
				// the rest wrap to the array start. For example, with length 8, start 6 and index
				// 3, toStart is 2, so the physical slot is 3-2=1.
				int toStart = _list.Length - _startIndex;
				return _list[index < toStart ? _startIndex + index : index - toStart];
			}
			set {
				if (index < 0 || index >= _count) throw new ArgumentOutOfRangeException (avt.ugq(1274212543), index, avt.ugq(1274215118));
				int toStart = _list.Length - _startIndex;
				_list[index < toStart ? _startIndex + index : index - toStart] = value;
			}
		}

		/// <summary>Removes all elements from the RandomAccessQueue.</summary>
		public void Clear () {
			if (_count <= 0) return;
			int toStart = _list.Length - _startIndex;
			// The elements are cleared so the array holds no references to removed items. When
			// they wrap, both the head segment and the wrapped segment are cleared.
			if (toStart >= _count) Array.Clear (_list, _startIndex, _count);
			else {
				Array.Clear (_list, 0, _count - toStart);
				Array.Clear (_list, _startIndex, toStart);
			}
			_count = 0;
			// Resetting the start keeps later appends contiguous from slot zero.
			_startIndex = 0;
		}

		/// <summary>Determines whether an element is in the RandomAccessQueue.</summary>
		public bool Contains (T v) {
			if (_count <= 0) return false;
			// Equality is decided by the default ordering comparer returning zero, not by Equals.
			Comparer<T> comparer = Comparer<T>.Default;
			int first = _list.Length - _startIndex;
			// This branch runs when the elements do not wrap and form a single contiguous run.
			if (first >= _count) {
				for (int i = _startIndex, end = _startIndex + _count; i < end; i++)
					if (comparer.Compare (_list[i], v) == 0) return true;
				return false;
			}
			for (int i = _startIndex; i < _list.Length; i++)
				if (comparer.Compare (_list[i], v) == 0) return true;
			for (int i = 0, end = _count - first; i < end; i++)
				if (comparer.Compare (_list[i], v) == 0) return true;
			return false;
		}

		/// <summary>Copies the RandomAccessQueue elements to an existing one-dimensional Array, starting at the specified index of the target array.</summary>
		public void CopyTo (T[] array, int index) {
			// An empty queue copies nothing but still validates its arguments. An index equal to
			// the array length is accepted.
			if (_count > 0) CopyToInternal (array, index);
			else {
				if (array == null) throw new ArgumentNullException (avt.ugq(1274215340));
				if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException (avt.ugq(1274212543), index, avt.ugq(1274215118));
			}
		}
		
		/// <summary>Helper method for copying list elements.</summary>
		private void CopyToInternal (Array array, int index) {
			// The head segment goes to the target start and the wrapped segment follows it, so the
			// target receives the elements in queue order.
			int firstSize = _list.Length - _startIndex;
			if (firstSize >= _count) Array.Copy (_list, _startIndex, array, index, _count);
			else {
				Array.Copy (_list, 0, array, index + firstSize, _count - firstSize);
				Array.Copy (_list, _startIndex, array, index, firstSize);
			}
		}
		
		/// <summary>Removes the object at the beginning of the RandomAccessQueue and adds a new object at the end.</summary>
		public void DequeueAndEnqueue (T v) {
			// The count never changes here: one element leaves and one enters.
			if (_count <= 0) throw new InvalidOperationException (avt.ugq(1274243057));
			// With a single element the new value simply overwrites it, and the start index stays
			// put.
			if (_count == 1) _list[_startIndex] = v;
			else {
				// set new value in next free index
				if (_count >= _list.Length) _list[_startIndex] = v;
				else {
					int toStart = _list.Length - _startIndex;
					// The slot just past the last element receives the new value. The old head is
					// cleared afterwards so the array keeps no reference to it.
					_list[_count < toStart ? _startIndex + _count : _count - toStart] = v;
					// clear first value
					_list[_startIndex] = default(T);
				}
				// increment start index
				if (++_startIndex >= _list.Length) _startIndex = 0;
			}
		}
		
		/// <summary>Removes and returns the object at the beginning of the RandomAccessQueue.</summary>
		public T Dequeue () {
			// get current value
			if (_count <= 0) throw new InvalidOperationException (avt.ugq(1274243057));
			T result = _list[_startIndex];
			// clear value
			_list[_startIndex] = default(T);
			// increment start index
			if (--_count <= 0 || ++_startIndex >= _list.Length) _startIndex = 0;
			return result;
		}
		
		/// <summary>Adds an object to the end of the RandomAccessQueue.</summary>
		public void Enqueue (T v, int maxCapacity) {
			if (_list == null) {
				// The first allocation needs a positive limit. The array size is capped at the
				// limit, so a limit of 2 gives an array of 2 instead of the default 4.
				if (maxCapacity <= 0) throw new ArgumentOutOfRangeException (avt.ugq(1274243047), maxCapacity, avt.ugq(1274242499));
				_list = new T[Math.Min (DefaultCapacity, maxCapacity)];
				_list[0] = v;
			}
			else {
				if (_count < _list.Length) {
					int toStart = _list.Length - _startIndex;
					_list[_count < toStart ? _startIndex + _count : _count - toStart] = v;
				}
				else {
					// A full queue can grow only if the limit exceeds the current count. Growth
					// doubles the count but never exceeds the limit; for example, a count of 4
					// with a limit of 6 gives an array of 6.
					if (maxCapacity <= _count) throw new ArgumentOutOfRangeException (avt.ugq(1274243047), maxCapacity, avt.ugq(1274242499));
					T[] clist = new T[Math.Min (Factor * _count, maxCapacity)];
					CopyToInternal (clist, 0);;
					clist[_count] = v;
					_list = clist;
					_startIndex = 0;
				}
			}
			_count++;
		}
		
		/// <summary>Adds an object to the end of the RandomAccessQueue.</summary>
		public void Enqueue (T v) {
			if (_list == null) {
				_list = new T[DefaultCapacity];
				_list[0] = v;
			}
			else {
				if (_count < _list.Length) {
					int toStart = _list.Length - _startIndex;
					_list[_count < toStart ? _startIndex + _count : _count - toStart] = v;
				}
				else {
					// A full array doubles, so 4 elements grow to 8, and the copy unwraps them
					// with the head at index zero.
					T[] clist = new T[Factor * _count];
					CopyToInternal (clist, 0);;
					clist[_count] = v;
					_list = clist;
					_startIndex = 0;
				}
			}
			_count++;
		}
		
		/// <summary>Returns the object at the beginning of the RandomAccessQueue without removing it.</summary>
		public T Peek () {
			if (_count <= 0) throw new InvalidOperationException (avt.ugq(1274243057));
			return _list[_startIndex];
		}
		
		/// <summary>Copies the RandomAccessQueue elements to a new array.</summary>
		public T[] ToArray () {
			T[] result = new T[_count];
			if (_count > 0) CopyToInternal (result, 0);
			return result;
		}
		
		/// <summary>Sets the capacity to the actual number of elements in the RandomAccessQueue.</summary>
		public void TrimExcess () {
			// Nothing is done when there is no array or the array is already exactly full.
			if (_list == null || _count == _list.Length) return;
			if (_count <= 0) {
				_list = null;
				return;
			}
			T[] clist = new T[_count];
			CopyToInternal (clist, 0);
			_list = clist;
			_startIndex = 0;
		}

		/// <summary>Uses a binary search algorithm to locate a specific element in the sorted RandomAccessQueue.</summary>
		public int BinarySearch (T v) {
			// An empty queue returns -1, which equals ~0, the insertion point at the front.
			if (_count <= 0) return -1;
			int toStart, start, stop, half, n;
			Comparer<T> c = Comparer<T>.Default;
			toStart = _list.Length - _startIndex;
			start = 0;
			stop = _count - 1;
			do {
				half = (start + stop) / 2;
				// The search runs over logical indices, each mapped to its wrapped physical slot.
				// The queue must be sorted by the default comparer.
				n = c.Compare (v, _list[half < toStart ? _startIndex + half : half - toStart]);
				if (n > 0) start = half + 1;
				else if (n < 0) stop = half - 1;
				else return half;
			}
			while (start <= stop);
			// When the value is absent, the bitwise complement of the insertion point is returned,
			// which is always negative.
			return ~start;
		}

		void ICollection.CopyTo (Array array, int index) {
			if (_count > 0) CopyToInternal (array, index);
			else {
				if (array == null) throw new ArgumentNullException (avt.ugq(1274215340));
				if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException (avt.ugq(1274212543), index, avt.ugq(1274215118));
			}
		}

		bool ICollection.IsSynchronized { get { return false; } }

		/// <summary>
		/// The queue itself serves as the lock object; the queue does no synchronisation of its
		/// own.
		/// </summary>
		object ICollection.SyncRoot { get { return this; } }
		
		IEnumerator<T> IEnumerable<T>.GetEnumerator () {
			if (_count <= 0) yield break;
			// The enumerator reads the live array as it runs, so changing the queue during
			// enumeration affects what it yields.
			for (int toStart = _list.Length - _startIndex, i = 0; i < _count; i++)
				yield return _list[i < toStart ? _startIndex + i : i - toStart];
		}

		IEnumerator IEnumerable.GetEnumerator () {
			return ((IEnumerable<T>) this).GetEnumerator ();
		}

		private const int DefaultCapacity = 4;
		private const int Factor = 2;

		private T[] _list;
		private int _startIndex;
		private int _count;
	}
}
