/*
 * Holds Field objects in an array, with a Hashtable that maps names to array positions, and
 * exposes them through IList and a typed indexer by position or by name. Both mReadOnly and
 * mFixedSize start true, so Add, Clear, Insert, Remove and RemoveAt throw NotSupportedException
 * while those flags are set. Insert and RemoveAt build a new array each time and call AdjustNames
 * so that the name-to-position map stays in line with the shifted entries. FieldEnumerator walks
 * the collection through the position indexer, one entry per MoveNext.
 */
using System;
using System.ComponentModel;
using System.Collections;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Atoms;
using WebAlvetor.ABCpdf8.Operations;
using WebAlvetor.ABCpdf4.Objects;

namespace WebAlvetor.ABCpdf5.Objects
{
	/// <summary>
	/// A read-only collection of Fields. Fields may be accessed by index or name.
	/// </summary>
	[
	Category("Component"),
	Description("A collection of Fields"),
	]
	internal class Fields : IList
	{
		//-------------------------------------------------------------------

		#region Fields

        internal Field[] mEntries;
        /// <summary>
        /// Keys are field names and values are boxed int positions in mEntries; only the first
        /// position given for a name is kept.
        /// </summary>
        internal Hashtable mNames;
        /// <summary>
        /// The position setter checks only this flag, while every add or remove method checks both
        /// flags.
        /// </summary>
        internal bool mReadOnly = true;
        internal bool mFixedSize = true;
		#endregion

		//-------------------------------------------------------------------

		#region public Fields(...)

        internal Fields( Field[] fields, string[] names )
		{
			// Both arrays must be non-null; the two lengths are not compared with each other.
			if(fields == null || names == null)
				throw new NullReferenceException();

			// The caller's array is kept by reference, so later changes to that array show through
			// this collection.
			mEntries = fields;
            mNames = new Hashtable(fields.Length);
			// Names map by position and null or empty names are skipped; for example ["a", "",
			// "a", "b"] maps a→0 and b→3, and the second "a" is ignored.
			for(int i=0;i<names.Length;i++)
				if(!String.IsNullOrEmpty(names[i]) && !mNames.ContainsKey(names[i]))
					mNames.Add(names[i], i);
		}
		#endregion

		//-------------------------------------------------------------------
		#region public properties

		[
		Category("Settings"),
		Description("The number of Fields in the collection.")
		]
		public int Count
		{
			get {
				return mEntries.Length;
			}
		}
		#endregion

		//////////////////////////////////////////////
		#region ICollection methods

		bool IList.IsFixedSize
		{
			get { return mFixedSize; }
		}

		bool IList.IsReadOnly
		{
			get { return mReadOnly; }
		}

		object IList.this[int index]
		{
			get {
				return this[index];
			}
			set {
				this[index] = (Field) value;
			}
		}

		int IList.Add(object value)
		{
			return Add((Field) value);
		}

		void IList.Clear()
		{
			Clear();
		}

		bool IList.Contains(object value)
		{
			// An object of another type gives false; null is passed on, and IndexOf returns -1 for
			// it.
			if(value != null && !(value is Field))
			{
				return false; // not the right type
			}
			return Contains((Field) value);
		}

		int IList.IndexOf(object value)
		{
			if(value != null && !(value is Field))
			{
				return -1; // not the right type
			}
			return IndexOf((Field) value);
		}

		void IList.Insert(int index, object value)
		{
			Insert(index, (Field) value);
		}

		void IList.Remove(object value)
		{
			// An object of another type is ignored without an exception.
			if(value == null || value is Field)
				Remove((Field) value);
		}

        void IList.RemoveAt(int index)
		{
			RemoveAt(index);
        }

		[
		Category("Settings"),
		Description("Copies the Fields into an array.")
		]
		public void CopyTo(Field[] array, int index)
		{
			// No bounds check is made here; SetValue throws if the array has fewer than index +
			// Count slots.
			int processed = Count;
			for(int i=0; i<processed; i++)
			{
				array.SetValue(mEntries[i], index);
				index++;
			}
		}

		int ICollection.Count
		{
			get { return Count; }
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return this; }
		}

		void ICollection.CopyTo(System.Array array, int index)
		{
			int processed = Count;
			for(int i=0; i<processed; i++)
			{
				array.SetValue(this[i], index);
				index++;
			}
		}
		#endregion

		//////////////////////////////////////////////
		#region IEnumerable methods

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion

		//-------------------------------------------------------------------

		#region IList Implementation

		/// <summary>
		/// Gets or sets the Field at the specified index.
		/// </summary>
		[
		Category("Settings"),
		Description("Gets or sets the Field at the specified index.")
		]
        public Field this[int index]
		{
			get {
				// The upper bound is checked against the current array, which Insert and RemoveAt
				// replace.
				if(index < 0 || index >= mEntries.Length)
					throw new ArgumentOutOfRangeException("index");
				return mEntries[index];
			}
			set {
				// The read-only check comes before the range check, and mNames is left unchanged,
				// so a name still points to the same position after its entry is replaced.
				if (this.mReadOnly)
					throw new NotSupportedException();

				if(index < 0 || index >= mEntries.Length)
					throw new ArgumentOutOfRangeException("index");

				mEntries[index] = value;
			}
		}

		/// <summary>
		/// Gets or sets the Field of the specified name.
		/// </summary>
		[
		Category("Settings"),
		Description("Gets or sets the Field of the specified name.")
		]
		public Field this[string name]
		{
			get
			{
                // The Hashtable gives null for a missing key, so an unknown name returns null
                // rather than throwing, while a null name throws from the Hashtable.
                object index = this.mNames[name];
                if (index == null)
                    return null;
                return this[(int)index];
			}
			set
			{
				throw new NotSupportedException(); //no support for adding by name
			}
		}

		/// <summary>
		/// Add a Field to the end of the list.
		/// </summary>
		[
		Category("Settings"),
		Description("Add a Field to the end of the list.")
		]
		public int Add(Field value)
		{
			// Appends through Insert at the current length, so the new entry's index is the new
			// length minus one.
			if (this.mReadOnly || this.mFixedSize)
				throw new NotSupportedException();

			Insert(mEntries.Length, value);
			return mEntries.Length - 1;
		}

		/// <summary>
		/// Removes all Fields.
		/// </summary>
		[
		Category("Settings"),
		Description("Removes all Fields.")
		]
		public void Clear()
		{
			if (this.mReadOnly || this.mFixedSize)
				throw new NotSupportedException();

			// The count is read once, before the loop, because each RemoveAt(0) shortens the array
			// and also drops the name that maps to position 0.
			int count = mEntries.Length;
			for (int i = 0; i < count; i++)
				RemoveAt(0);
		}

		/// <summary>
		/// Determines whether the list contains a specific Field.
		/// </summary>
		[
		Category("Settings"),
		Description("Determines whether the list contains a specific Field.")
		]
		public bool Contains(Field value)
		{
            return this.IndexOf(value) >= 0;
        }

		/// <summary>
		/// Determines the index of a specific Field.
		/// </summary>
		[
		Category("Settings"),
		Description("Determines the index of a specific Field.")
		]
		public int IndexOf(Field value)
		{
			if(value != null)
            {
				int count = Count;
				// Calls Equals on each entry, so a null entry reached before a match throws
				// NullReferenceException.
				for (int i = 0; i < count; i++)
					if (this[i].Equals(value))
                        return i;
            }
			return -1;
		}

		/// <summary>
		/// Inserts a Field into the list at the specified position.
		/// </summary>
		[
		Category("Settings"),
		Description("Inserts a Field into the list at the specified position.")
		]
		public void Insert(int index, Field value)
		{
			if(this.mReadOnly || this.mFixedSize)
				throw new NotSupportedException();

	        if(index < 0 || index > this.mEntries.Length)
		        throw new ArgumentOutOfRangeException("index");

			// For example, inserting X at 1 into [A, B, C] copies A, places X, then copies B and
			// C, giving [A, X, B, C].
			Field[] array = new Field[this.mEntries.Length + 1];
			Array.Copy(this.mEntries, 0, array, 0, index);
			array[index] = value;
			Array.Copy(this.mEntries, index, array, index + 1, this.mEntries.Length - index);
			this.mEntries = array;
			// Names at position 1 or later then move up by one.
			AdjustNames(index, 1);
		}

		/// <summary>
		/// Removes a Field.
		/// </summary>
		[
		Category("Settings"),
		Description("Removes a Field.")
		]
		public void Remove(Field value)
		{
			if(this.mReadOnly || this.mFixedSize)
				throw new NotSupportedException();

			int index = IndexOf(value);
			if(index >= 0)
	            RemoveAt(index);
		}
		
		/// <summary>
		/// Removes a Field at a specified position.
		/// </summary>
		[
		Category("Settings"),
		Description("Removes a Field at a specified position.")
		]
		public void RemoveAt(int index)
		{
			if(this.mReadOnly || this.mFixedSize)
				throw new NotSupportedException();

			if(index < 0 || index >= this.mEntries.Length)
				throw new ArgumentOutOfRangeException("index");

			// For example, removing position 1 from [A, B, C] copies A, then C, giving [A, C].
			Field[] array = new Field[this.mEntries.Length - 1];
			if (index > 0)
				Array.Copy(this.mEntries, 0, array, 0, index);
			Array.Copy(this.mEntries, index + 1, array, index, this.mEntries.Length - index - 1);
			this.mEntries = array;
			AdjustNames(index, -1);
		}

		private void AdjustNames(int index, int delta)
		{
			// The keys are copied into an ArrayList first, because changing the Hashtable while
			// enumerating its Keys would throw.
			foreach (object key in new ArrayList(this.mNames.Keys))
			{
				int i = (int)this.mNames[key];
				// For example, with delta -1 at index 1, the name at 1 is dropped, a name at 2
				// moves to 1, and a name at 0 is unchanged; with delta +1 at index 1, the name at
				// 1 moves to 2.
				if (delta < 0 && i == index)
					this.mNames.Remove(key);
				else if (i >= index)
					this.mNames[key] = i + delta;
			}
		}

		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		[
		Category("Settings"),
		Description("Gets an enumerator for the Collection.")
		]
		public IEnumerator GetEnumerator()
		{
			return new FieldEnumerator(this);
		}

		#endregion
    }

	/// <summary>
	/// Reads entries through the Fields indexer at each step and does not check for changes, so an
	/// insert or removal made during enumeration is seen at later steps.
	/// </summary>
	internal class FieldEnumerator : IEnumerator
	{
		private Fields mArray;
		private int mIndex;
		private Field mItem;

		public FieldEnumerator(Fields col)
		{
			mArray = col;
			// A position of -1 means no entry has been read yet, so the first MoveNext reads
			// position 0.
			this.mIndex = -1;
			this.mItem = null;
		}
        //-------------------------------------------------------------------

        #region IEnumerator methods

        object IEnumerator.Current
        {
            get
            {
                // Before the first MoveNext or past the end Current throws; a null entry in the
                // collection is returned as null.
                if (this.mIndex < 0 || this.mIndex >= this.mArray.Count)
                    throw new System.InvalidOperationException();
                return this.mItem;
            }
        }

        bool IEnumerator.MoveNext()
        {
            mIndex++;
            // Cleared first so no stale item is kept once enumeration has run past the end.
            mItem = null;
            // Count is read again on every step, so a collection that has shrunk ends the
            // enumeration earlier.
            if (this.mIndex < 0 || ((int) this.mIndex) >= this.mArray.Count)
                return false;
            mItem = this.mArray[this.mIndex];
            return true;
        }

        void IEnumerator.Reset()
        {
            // Returns to the before-first state, so the next MoveNext starts again at position 0.
            mIndex = -1;
            mItem = null;
        }
        #endregion
    }
}
