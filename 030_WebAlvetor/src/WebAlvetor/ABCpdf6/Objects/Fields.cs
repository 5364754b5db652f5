/*
 * Holds a fixed array of Field objects plus a Hashtable that maps each name to its array index, so
 * fields can be read by position or by name. The constructor pairs names[i] with fields[i] by
 * position. Every mutating member checks mReadOnly (and all but the index setter also check
 * mFixedSize); both default to true, so changes throw NotSupportedException until internal code
 * clears them. Insert and RemoveAt rebuild the array and then call AdjustNames so the name indices
 * keep pointing at the same fields. Enumeration goes through FieldEnumerator, which stops with an
 * exception if Count changes mid-walk.
 */
#region Using directives

using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.ComponentModel;

using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Internal;

#endregion

namespace WebAlvetor.ABCpdf6.Objects
{
	/// <summary>
	/// A collection of Fields
	/// </summary>
	[Category("Component")]
	[Description("A collection of Fields")]
	class Fields : IList
	{
		#region Constructors

		internal Fields(Field[] fields, string[] names)
		{
			// Either array being null aborts construction before any state is set.
			if (fields == null || names == null) throw new NullReferenceException();
			mEntries = fields;
			mNames = new Hashtable(fields.Length);
			// Null or empty names are skipped, and a repeated name keeps its first index: names
			// {"a","b","a"} gives a→0, b→1.
			for (int i = 0; i < names.Length; i++)
				if (!String.IsNullOrEmpty(names[i]) && !mNames.ContainsKey(names[i])) mNames.Add(names[i], i);
		}
		#endregion
		#region Array-like semantics

		/// <summary>
		/// The number of Fields in the collection.
		/// </summary>
		[Description("The number of Fields in the collection.")]
		[Category("Settings")]
		public int Count {
			get {
				// Count is always the live array length, because every insert or removal swaps in
				// a new array.
				return mEntries.Length;
			}
		}

		/// <summary>
		/// Copies the Fields into an array.
		/// </summary>
		[Category("Settings")]
		[Description("Copies the Fields into an array.")]
		public void CopyTo(Field[] array, int index)
		{
			int i, c;
			// Entries are written from the given index onward, one slot per field; a destination
			// that is too small makes SetValue throw partway through.
			for (i = 0, c = Count; i < c; i++) {
				array.SetValue(mEntries[i], index);
				index++;
			}
		}

		#endregion
		#region Items
		/// <summary>
		/// Gets or sets the Field at the specified index.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the Field at the specified index.")]
		public Field this[int index] {
			get {
				if (index < 0 || index >= mEntries.Length) throw new ArgumentOutOfRangeException("index");
				return mEntries[index];
			}
			set {
				// The read-only check comes before the range check, so a read-only list throws
				// NotSupportedException even for a bad index.
				if (mReadOnly) throw new NotSupportedException();
				if (index < 0 || index >= mEntries.Length) throw new ArgumentOutOfRangeException("index");
				// Only the entry is replaced; mNames is untouched, so a name mapped to this index
				// now returns the new field.
				mEntries[index] = value;
			}
		}

		/// <summary>
		/// Gets or sets the Field of the specified name.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets the Field of the specified name.")]
		public Field this[string name] {
			get {
				// A missing name gives a null index and so a null result rather than an exception.
				object index = mNames[name];
				return (index == null) ? null : this[(int)index];
			}
			set {
				throw new NotSupportedException();
			}
		}
		/// <summary>
		/// Add a Field to the end of the list.
		/// </summary>
		[Category("Settings")]
		[Description("Add a Field to the end of the list.")]
		public int Add(Field value)
		{
			if (mReadOnly || mFixedSize) throw new NotSupportedException();
			// The field is placed at the current length, so the new last index equals the old
			// Count.
			Insert(mEntries.Length, value);
			return mEntries.Length - 1;
		}

		/// <summary>
		/// Removes all Fields.
		/// </summary>
		[Category("Settings")]
		[Description("Removes all Fields.")]
		public void Clear()
		{
			if (mReadOnly || mFixedSize) throw new NotSupportedException();
			int i, c;
			// Removing index 0 Count times empties the array; each RemoveAt drops the name at
			// index 0 and shifts the rest down, so mNames also ends up empty.
			for (i = 0, c = mEntries.Length; i < c; i++) RemoveAt(0);
		}

		/// <summary>
		/// Determines whether the list contains a specific Field.
		/// </summary>
		[Category("Settings")]
		[Description("Determines whether the list contains a specific Field.")]
		public bool Contains(Field value)
		{
			return IndexOf(value) >= 0;
		}

		/// <summary>
		/// Determines the index of a specific Field.
		/// </summary>
		[Category("Settings")]
		[Description("Determines the index of a specific Field.")]
		public int IndexOf(Field value)
		{
			// A null value never matches, so it gives -1 without calling Equals.
			if (value != null) {
				int i, c;
				for (i = 0, c = Count; i < c; i++) if (this[i].Equals(value)) return i;
			}
			return -1;
		}

		/// <summary>
		/// Inserts a Field into the list at the specified position.
		/// </summary>
		[Category("Settings")]
		[Description("Inserts a Field into the list at the specified position.")]
		public void Insert(int index, Field value)
		{
			if (mReadOnly || mFixedSize) throw new NotSupportedException();
			if (index < 0 || index > mEntries.Length) throw new ArgumentOutOfRangeException("index");
			// Insert trace: 3 entries, index 1 gives a 4-slot array: old [0] stays, the value goes
			// to 1, and old 1..2 move to 2..3.
			Field[] temp = new Field[mEntries.Length + 1];
			Array.Copy(mEntries, 0, temp, 0, index);
			temp[index] = value;
			Array.Copy(mEntries, index, temp, index + 1, mEntries.Length - index);
			mEntries = temp;
			// Every name at index 1 or higher moves up by one.
			AdjustNames(index, 1);
		}

		/// <summary>
		/// Removes a Field.
		/// </summary>
		[Category("Settings")]
		[Description("Removes a Field.")]
		public void Remove(Field value)
		{
			if (mReadOnly || mFixedSize) throw new NotSupportedException();
			int index = IndexOf(value);
			if (index >= 0) RemoveAt(index);
		}

		/// <summary>
		/// Removes a Field at a specified position.
		/// </summary>
		[Category("Settings")]
		[Description("Removes a Field at a specified position.")]
		public void RemoveAt(int index)
		{
			if (mReadOnly || mFixedSize) throw new NotSupportedException();
			if (index < 0 || index >= mEntries.Length) throw new ArgumentOutOfRangeException("index");
			Field[] temp = new Field[mEntries.Length - 1];
			if (index > 0) Array.Copy(mEntries, 0, temp, 0, index);
			// Remove trace: 4 entries, index 1 gives a 3-slot array: old [0] stays, and old 2..3
			// move to 1..2.
			Array.Copy(mEntries, index + 1, temp, index, mEntries.Length - index - 1);
			mEntries = temp;
			AdjustNames(index, -1);
		}

		private void AdjustNames(int index, int delta)
		{
			// Keys are copied first because changing a Hashtable while enumerating its Keys
			// throws. For example, with a→0, b→1, c→2, AdjustNames(1, -1) removes b, sets c→1 and
			// leaves a.
			foreach (object key in new ArrayList(mNames.Keys)) {
				int i = (int)mNames[key];
				if (delta < 0 && i == index) mNames.Remove(key);
				else if (i >= index) mNames[key] = i + delta;
			}
		}
		#endregion
		#region Enumeration

		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		[Category("Settings")]
		[Description("Gets an enumerator for the Collection.")]
		public IEnumerator GetEnumerator()
		{
			// The enumerator records Count now, so adding or removing fields makes its next
			// MoveNext throw.
			return new FieldEnumerator(this);
		}
		#endregion

		#region IList Members
		bool IList.IsFixedSize { get { return mFixedSize; } }
		bool IList.IsReadOnly { get { return mReadOnly; } }
		object IList.this[int index] {
			get { return this[index]; }
			set { this[index] = (Field)value; }
		}
		int IList.Add(object value)
		{
			return Add((Field)value);
		}
		void IList.Clear()
		{
			Clear();
		}
		bool IList.Contains(object value)
		{
			// A value that is neither null nor a Field returns false instead of failing the cast.
			return (value == null || value is Field) ? Contains((Field)value) : false;
		}
		int IList.IndexOf(object value)
		{
			return (value == null || value is Field) ? IndexOf((Field)value) : -1;
		}
		void IList.Insert(int index, object value)
		{
			Insert(index, (Field)value);
		}
		void IList.Remove(object value)
		{
			if (value == null || value is Field) Remove((Field)value);
		}
		void IList.RemoveAt(int index)
		{
			RemoveAt(index);
		}
		#endregion
		#region ICollection Members

		int ICollection.Count { get { return Count; } }
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return this; } }

		void ICollection.CopyTo(Array array, int index)
		{
			int i, c;
			for (i = 0, c = Count; i < c; i++) {
				array.SetValue(this[i], index);
				index++;
			}
		}

		#endregion
		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
		#region Internal

		internal Field[] mEntries;
		internal Hashtable mNames;
		/// <summary>
		/// Because both flags start true, a Fields instance is read-only until internal code resets
		/// them.
		/// </summary>
		internal bool mReadOnly = true;
		internal bool mFixedSize = true;
		#endregion
	}
}
