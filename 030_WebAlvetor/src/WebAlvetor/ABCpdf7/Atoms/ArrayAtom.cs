/*
 * Exposes a native array atom as a mutable list of Atom values, with typed indexers and Add
 * overloads for integers, doubles and strings. Every operation is a call on the native handle
 * mAtom, selected by an AtomMethod code plus an index. Nothing is cached on the managed side, so
 * Count and the items are read afresh each time. Atoms being stored pass through GetInsertable
 * first, and GC.KeepAlive keeps this wrapper and the stored value alive until each native call
 * returns. ArrayAtomEnumerator walks the items by index and fails if Count changes during the
 * walk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf7.Atoms
{
	/// <summary>
	/// ArrayAtom class.
	/// </summary>
	[Description("An Atom containing an array of other Atoms.")]
	[Category("Component")]
	internal sealed class ArrayAtom : Atom, IList<Atom>, IList
	{
		/// <summary>
		/// Wraps an existing native atom handle supplied by the caller.
		/// </summary>
		internal ArrayAtom(WebAlvetor.ABCpdf8.Internal.NAtom inAtom) : base(inAtom)
		{
		}

		/// <summary>
		/// ArrayAtom constructor.
		/// </summary>
		[Category("Settings")]
		[Description("ArrayAtom constructor.")]
		public ArrayAtom()
		{
			// Allocates a fresh native atom of array type for this wrapper.
			mAtom = WebAlvetor.ABCpdf8.Internal.NAtom.NewFromType(WebAlvetor.ABCpdf8.Internal.AtomType.Array);
		}
		
		/// <summary>
		/// The number of Atoms in the array.
		/// </summary>
		[Category("Settings")]
		[Description("The number of Atoms in the array.")]
		public int Count
		{
			get
			{
				// Asks the native array for its length on every access. Add, the enumerator and
				// the bounds checks all depend on this live value.
				int aCount = mAtom.get_PropInt32(WebAlvetor.ABCpdf8.Internal.AtomMethod.ArrayCount, 0);
				GC.KeepAlive(this);
				return (aCount);
			}
		}

		#region Specialized Copy

		/// <summary>
		/// Copies the Atoms into an array.
		/// </summary>
		[Category("Settings")]
		[Description("Copies the Atoms into an array.")]
		public void CopyTo(Atom[] array, int index)
		{
			// Copies by reading each item through the indexer. The destination must have room for
			// Count items starting at index, or Array.SetValue throws.
			int cCount = Count;
			for(int i = 0; i < cCount; i++)
			{
				array.SetValue(this[i], index);
				index++;
			}
		}
		#endregion

		#region Specialized Setters and Getters

		/// <summary>
		/// Gets or sets the Atom at the specified index.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the Atom at the specified index.")]
		public Atom this [int index]
		{
			get
			{
				WebAlvetor.ABCpdf8.Internal.NAtom aAtom = mAtom.get_PropAtom(WebAlvetor.ABCpdf8.Internal.AtomMethod.Item, index);
				GC.KeepAlive(this);
				// The index is not checked here; a null result from the native lookup is reported
				// as ArgumentOutOfRangeException.
				if (aAtom.IsNull)
				{
                    throw new ArgumentOutOfRangeException("index");
				}
				return Atom.CreateFromIntPtr(aAtom);
			}

			set
			{
				// The setter checks bounds itself: valid indexes run from 0 to Count - 1, so it
				// only overwrites an existing slot and never appends.
				if ((index < 0) || (index >= mAtom.get_PropInt32(WebAlvetor.ABCpdf8.Internal.AtomMethod.ArrayCount, 0)))
				{
                    throw new ArgumentOutOfRangeException("index");
				}

				// The atom actually stored is the one GetInsertable returns, and that is also the
				// value kept alive afterwards.
				value = GetInsertable(value);
				mAtom.set_PropAtom(WebAlvetor.ABCpdf8.Internal.AtomMethod.Item, index, value.mAtom);
				GC.KeepAlive(this);
				GC.KeepAlive(value);
			}
		}

		/// <summary>
		/// Gets or sets the integer at the specified index.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the integer at the specified index.")]
		public int this [int index, int def]
		{
			get
			{
				int aValue = mAtom.get_PropInt32(WebAlvetor.ABCpdf8.Internal.AtomMethod.Integers, index);
				GC.KeepAlive(this);
				// int.MinValue is treated as "no integer here" and replaced by def, so a genuinely
				// stored int.MinValue also reads back as def.
				if (aValue != int.MinValue)
					return (aValue);
				return (def);
			}

			set
			{
				// Same bounds rule as the Atom setter: only existing slots can be overwritten.
				if ((index < 0) || (index >= mAtom.get_PropInt32(WebAlvetor.ABCpdf8.Internal.AtomMethod.ArrayCount, 0)))
				{
                    throw new ArgumentOutOfRangeException("index");
				}

				mAtom.set_PropInt32(WebAlvetor.ABCpdf8.Internal.AtomMethod.Integers, index, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets or sets the double at the specified index.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the double at the specified index.")]
		public double this [int index, double def]
		{
			get
			{
				double dValue = mAtom.get_PropDouble(WebAlvetor.ABCpdf8.Internal.AtomMethod.Doubles, index);
				GC.KeepAlive(this);
				// double.MaxValue plays the same role for doubles: that result becomes def.
				if (dValue != double.MaxValue)
					return (dValue);
				return (def);
			}

			set
			{
				if ((index < 0) || (index >= mAtom.get_PropInt32(WebAlvetor.ABCpdf8.Internal.AtomMethod.ArrayCount, 0)))
				{
                    throw new ArgumentOutOfRangeException("index");
				}

				mAtom.set_PropDouble(WebAlvetor.ABCpdf8.Internal.AtomMethod.Doubles, index, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets or sets the string at the specified index.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the string at the specified index.")]
		public string this [int index, string def]
		{
			get
			{
				string aString = mAtom.get_PropString(WebAlvetor.ABCpdf8.Internal.AtomMethod.Strings, index);
				GC.KeepAlive(this);
				// The literal "abcpdf_undefined" is treated as an absent string and replaced by
				// def, so an element holding exactly that text reads as def too.
				if (aString != "abcpdf_undefined")
					return (aString);
				return (def);
			}

			set
			{
				if ((index < 0) || (index >= mAtom.get_PropInt32(WebAlvetor.ABCpdf8.Internal.AtomMethod.ArrayCount, 0)))
				{
                    throw new ArgumentOutOfRangeException("index");
				}

				mAtom.set_PropString(WebAlvetor.ABCpdf8.Internal.AtomMethod.Strings, index, value);
				GC.KeepAlive(this);
			}
		}
		#endregion

		#region IList

		/// <summary>
		/// Add an Atom to the end of the array.
		/// </summary>
		[Category("Settings")]
		[Description("Add an Atom to the end of the array.")]
		public int Add(Atom value)
		{
			// Appends with the Append code and then re-reads Count to get the new index. For an
			// array that held 3 items, the result is 3.
			value = GetInsertable(value);
			mAtom.set_PropAtom(WebAlvetor.ABCpdf8.Internal.AtomMethod.Append, 0, value.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(value);

			return (Count - 1);
		}

		/// <summary>
		/// Add an integer to the end of the array.
		/// </summary>
		[Category("Settings")]
		[Description("Add an integer to the end of the array.")]
		public int Add(int value)
		{
			// Passing int.MaxValue as the index is how this overload and the double and string
			// overloads below reach the end of the array. The returned index again comes from
			// Count - 1 after the write.
			mAtom.set_PropInt32(WebAlvetor.ABCpdf8.Internal.AtomMethod.Integers, int.MaxValue, value);
			GC.KeepAlive(this);

			return (Count - 1);
		}

		/// <summary>
		/// Add a double to the end of the array.
		/// </summary>
		[Category("Settings")]
		[Description("Add a double to the end of the array.")]
		public int Add(double value)
		{
			mAtom.set_PropDouble(WebAlvetor.ABCpdf8.Internal.AtomMethod.Doubles, int.MaxValue, value);
			GC.KeepAlive(this);

			return (Count - 1);
		}

		/// <summary>
		/// Add a string to the end of the array.
		/// </summary>
		[Category("Settings")]
		[Description("Add a string to the end of the array.")]
		public int Add(string value)
		{
			mAtom.set_PropString(WebAlvetor.ABCpdf8.Internal.AtomMethod.Strings, int.MaxValue, value);
			GC.KeepAlive(this);

			return (Count - 1);
		}

		/// <summary>
		/// Removes all Atoms from the array.
		/// </summary>
		[Category("Settings")]
		[Description("Removes all Atoms from the array.")]
		public void Clear()
		{
			// Clearing is issued through the integer read call with the ArrayClear code, and its
			// result is discarded.
			mAtom.get_PropInt32(WebAlvetor.ABCpdf8.Internal.AtomMethod.ArrayClear, 0);
			GC.KeepAlive(this);
		}
		
		/// <summary>
		/// Determines whether the array contains a specific Atom.
		/// </summary>
		[Category("Settings")]
		[Description("Determines whether the array contains a specific Atom.")]
		public bool Contains(Atom value)
		{
			// True when IndexOf finds at least one element equal to value; null always gives
			// false.
			return (IndexOf(value) >= 0);
		}

		/// <summary>
		/// Determines the index of a specific Atom.
		/// </summary>
		[Category("Settings")]
		[Description("Determines the index of a specific Atom.")]
		public int IndexOf(Atom value)
		{
			if (value != null)
			{
				int cCount = Count;
				// Linear search from index 0 using Atom.Equals, so the first equal element wins. A
				// null value skips the loop and yields -1.
				for (int cIndex = 0; cIndex < cCount; cIndex++)
				{
					if (this[cIndex].Equals(value))
						return (cIndex);
				}
			}

			return (-1);
		}

		/// <summary>
		/// Inserts an Atom into the array at the specified position.
		/// </summary>
		[Category("Settings")]
		[Description("Inserts an Atom into the array at the specified position.")]
		public void Insert(int index, Atom value)
		{
			// Unlike the setters, index may equal Count, which inserts at the end. For a 3-item
			// array the valid positions are 0 to 3.
			if (index < 0 || index > mAtom.get_PropInt32(WebAlvetor.ABCpdf8.Internal.AtomMethod.ArrayCount, 0))
			{
                throw new ArgumentOutOfRangeException("index");
			}

			value = GetInsertable(value);
			mAtom.set_PropAtom(WebAlvetor.ABCpdf8.Internal.AtomMethod.Insert, index, value.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
		}

		/// <summary>
		/// Removes an Atom from the array.
		/// </summary>
		[Category("Settings")]
		[Description("Removes an Atom from the array.")]
		public bool Remove(Atom value)
		{
			// Removes only the first element equal to value. False means nothing matched, and the
			// array is left unchanged.
			int cIndex = IndexOf(value);

			if (cIndex < 0)
				return (false);

			RemoveAt(cIndex);
			return true;
		}

		/// <summary>
		/// Removes an Atom at a specified position from the array.
		/// </summary>
		[Category("Settings")]
		[Description("Removes an Atom at a specified position from the array.")]
		public void RemoveAt(int index)
		{
			// Bounds are left to the native call, which signals failure by returning 0; that
			// becomes ArgumentOutOfRangeException.
			int aResult = mAtom.get_PropInt32(WebAlvetor.ABCpdf8.Internal.AtomMethod.RemoveAt, index);
			GC.KeepAlive(this);
			if (aResult == 0)
			{
                throw new ArgumentOutOfRangeException("index");
			}
		}
		#endregion

		#region IEnumerable

		[Category("Settings")]
		[Description("Gets an enumerator for the Collection.")]
		public IEnumerator<Atom> GetEnumerator()
		{
			// Each enumerator captures Count when it is created.
			return new ArrayAtomEnumerator(this);
		}

		bool ICollection<Atom>.IsReadOnly => false;

        /// <summary>
        /// The explicit ICollection version discards the index that the public Add returns.
        /// </summary>
        void ICollection<Atom>.Add(Atom value)
		{
			Add(value);
		}

		#endregion

		#region Non-generic collection

		bool IList.IsFixedSize => false;

		bool IList.IsReadOnly => false;

		object IList.this[int index]
		{
			get
			{
				return this[index];
			}

			set
			{
				// A value that is not an Atom makes this cast throw InvalidCastException.
				this[index] = (Atom)value;
			}
		}

		int IList.Add(object value)
		{
			return Add((Atom)value);
		}

		bool IList.Contains(object value)
		{
			// Objects of other types are reported as not contained. Null falls through to
			// Contains, which returns false.
			if (value != null && !(value is Atom))
				return (false);
			return Contains((Atom)value);
		}

		int IList.IndexOf(object value)
		{
			if (value != null && !(value is Atom))
				return (-1);
			return IndexOf((Atom)value);
		}

		void IList.Insert(int index, object value)
		{
			Insert(index, (Atom)value);
		}

		void IList.Remove(object value)
		{
			// Values of other types are ignored silently. Null passes through but removes nothing,
			// because IndexOf(null) is -1.
			if (value == null || value is Atom)
				Remove((Atom)value);
		}

		bool ICollection.IsSynchronized => false;

		object ICollection.SyncRoot => this;

		void ICollection.CopyTo(Array array, int index)
		{
			int cCount = Count;
			for(int i = 0; i < cCount; i++)
			{
				// Works like the typed CopyTo, but SetValue also throws if the target array's
				// element type cannot hold an Atom.
				array.SetValue(this[i], index);
				index++;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
	}

	/// <summary>
	/// ArrayAtomEnumerator class.
	/// </summary>
	internal sealed class ArrayAtomEnumerator : IEnumerator<Atom>
	{
		/// <summary>
		/// Array being walked. Each step reads it through its indexer.
		/// </summary>
		private ArrayAtom mArray;

		private int mIndex;
		/// <summary>
		/// Count taken at construction. MoveNext compares it with the live Count to detect added or
		/// removed items.
		/// </summary>
		private int mCount;
		/// <summary>
		/// Element at the current position, or null when the enumerator is not positioned on one.
		/// </summary>
		private Atom mItem;

		public ArrayAtomEnumerator(ArrayAtom col)
		{
			mArray = col;
			// Starts before the first element, so the first MoveNext moves to index 0.
			mIndex = -1;
			mCount = mArray.Count;
			mItem = null;
		}

        /// <summary>
        /// Nothing to release, because the enumerator holds no handle of its own.
        /// </summary>
        void IDisposable.Dispose()
        {
            
		}

        public Atom Current
        {
            get
            {
		        // Before the first MoveNext, after the end, or after Reset, mItem is null and
		        // Current throws.
		        if (mItem == null)
		        {
			        throw new InvalidOperationException();
		        }
		        return mItem;
	        }
        }

        object System.Collections.IEnumerator.Current => Current;

        public bool MoveNext()
		{
			mIndex++;
			mItem = null;

			// Adding or removing items between steps changes Count, and the next MoveNext throws.
			// Replacing an item in place keeps Count the same and is not detected.
			if (mCount != mArray.Count)
			{
				throw new InvalidOperationException();
			}

			// For 2 items, successive calls reach index 0 and 1 and return true, then reach 2 and
			// return false.
			if ((mIndex < 0) || (mIndex >= mCount))
			{
				return false;
			}

			mItem = mArray[mIndex];
			
			return true;
		}

		public void Reset()
		{
			// Reset does not re-read Count, so an array whose size changed still fails on the next
			// MoveNext.
			mIndex = -1;
			mItem = null;
		}
	}
}
