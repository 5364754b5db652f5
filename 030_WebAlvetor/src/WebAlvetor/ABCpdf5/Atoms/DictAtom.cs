/*
 * Wraps a native dictionary atom as a collection of Atoms keyed by string, usable through
 * IDictionary. Extra indexers read and write ints, doubles and strings under a key, and return a
 * caller-supplied default when the native side reports the value as missing. Every member forwards
 * to mAtom through an AtomMethod selector and then calls GC.KeepAlive. Positional access through
 * KeyAt and EntryAt feeds the key and value arrays, both CopyTo methods and DictAtomEnumerator,
 * which walks indices until a key comes back null.
 */
using System;
using System.Collections;
using System.ComponentModel;
using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf5.Atoms
{
	[Category("Component"), Description("An Atom containing a dictionary of other Atoms indexed by name.")]
	sealed class DictAtom : Atom, IDictionary
	{
		internal DictAtom(NAtom inAtom) : base(inAtom) {}
		
		[Category("Settings"), Description("DictAtom constructor.")]
		public DictAtom()
		{
			// The public constructor creates a new, empty native dictionary; the internal one
			// wraps an existing native atom.
			mAtom = NAtom.NewFromType(AtomType.Dict);
		}

        [Category("Settings"), Description("Get the number of elements in the dictionary.")]
		public int Count
		{
			get 
			{
                int aResult = mAtom.get_PropInt32(AtomMethod.DictCount, 0);
                // KeepAlive keeps this wrapper reachable until the native call has returned, so it
                // cannot be collected while mAtom is still in use.
                GC.KeepAlive(this);
                return aResult;
			}
		}

        [Category("Settings"), Description("Copies the Atoms into an array.")]
		public void CopyTo(Atom[] array, int index)
		{
			// Count is read once, and only the values are written, in index order, starting at
			// index; SetValue throws if the array runs out of room.
			for(int i = Count, j = 0; j < i; j++)
			{
				array.SetValue(EntryAt(j), index);
				index++;
			}
		}
		
		[Category("Settings"), Description("Get or set the Atom with the specified key.")]
		public Atom this[String key]
		{
			get 
			{
				NAtom aTemp = mAtom.get_NamedAtom(AtomMethod.Item, key);
                GC.KeepAlive(this);
                // A null native atom means the key is absent, and Contains relies on this null
                // result.
                return aTemp.IsNull ? null : Atom.CreateFromIntPtr(aTemp);
			}
			set 
			{
				if (key == null) throw new ArgumentNullException("key");
				// The value is swapped for whatever GetInsertable returns, and that atom's native
				// handle is what gets stored.
				value = Atom.GetInsertable(value);
                mAtom.set_NamedAtom(AtomMethod.Item, key, value.mAtom);
                GC.KeepAlive(this);
                GC.KeepAlive(value);
			}
		}

		[Category("Settings"), Description("Get or set the integer with the specified key.")]
		public int this[String key, int def]
		{
			get 
			{
                int aResult = mAtom.get_NamedInt32(AtomMethod.Integers, key);
                GC.KeepAlive(this);
                // int.MinValue is the native marker for a missing value, so a stored int.MinValue
                // also reads back as def.
                return aResult == int.MinValue ? def : aResult;
			}
			set 
			{
				if (key == null) throw new ArgumentNullException("key");
                mAtom.set_NamedInt32(AtomMethod.Integers, key, value);
                GC.KeepAlive(this);
			}
		}
		
		[Category("Settings"), Description("Get or set the double with the specified key.")]
		public double this[String key, double def]
		{
			get 
			{
                double aResult = mAtom.get_NamedDouble(AtomMethod.Doubles, key);
                GC.KeepAlive(this);
                // double.MaxValue is the missing-value marker here, so a stored double.MaxValue
                // reads back as def.
                return aResult == double.MaxValue ? def : aResult;
			}
			set 
			{
				if (key == null) throw new ArgumentNullException("key");
                mAtom.set_NamedDouble(AtomMethod.Doubles, key, value);
                GC.KeepAlive(this);
			}
		}

		[Category("Settings"), Description("Get or set the string with the specified key.")]
		public String this[String key, String def]
		{
			get 
			{
                string aResult = mAtom.get_NamedString(AtomMethod.Strings, key);
                GC.KeepAlive(this);
                // A fixed marker string from the native side means missing, and def is returned in
                // its place.
                return aResult == "abcpdf_undefined" ? def : aResult;
			}
			set 
			{
				if (key == null) throw new ArgumentNullException("key");
                mAtom.set_NamedString(AtomMethod.Strings, key, value);
                GC.KeepAlive(this);
			}
		}
		
		[Category("Settings"), Description("Add an Atom to the dictionary.")]
		public void Add(String key, Atom value) 
		{
			if (key == null) throw new ArgumentNullException("key");
			// Contains goes through the Atom indexer, so a key holding a value of any type counts
			// as present; on a duplicate key nothing is written.
			if (Contains(key)) throw new ArgumentException("key");
			this[key] = value;
		}
		
		[Category("Settings"), Description("Add an integer to the dictionary.")]
		public void Add(String key, int value) 
		{
			if (key == null) throw new ArgumentNullException("key");
			if (Contains(key)) throw new ArgumentException("key");
			// int.MaxValue only selects the int overload of the indexer, and the setter ignores
			// it.
			this[key, int.MaxValue] = value;
		}
		
		[Category("Settings"), Description("Add a double to the dictionary.")]
		public void Add(String key, double value) 
		{
			if (key == null) throw new ArgumentNullException("key");
			if (Contains(key)) throw new ArgumentException("key");
			this[key, double.MaxValue] = value;
		}

		[Category("Settings"), Description("Add a string to the dictionary.")]
		public void Add(String key, String value) 
		{
			if (key == null) throw new ArgumentNullException("key");
			if (Contains(key)) throw new ArgumentException("key");
			this[key, string.Empty] = value;
		}

		[Category("Settings"), Description("Removes all elements from the dictionary.")]
		public void Clear() 
		{
            // Clearing is triggered through a property read, and the returned number is discarded.
            mAtom.get_PropInt32(AtomMethod.DictClear, 0);
            GC.KeepAlive(this);
		}

		[Category("Settings"), Description("Determines whether the dictionary contains an element with a specific name.")]
		public bool Contains(String key)
		{
			return this[key] != null;
		}

        [Category("Settings"), Description("Remove an element from the dictionary.")]
		public void Remove(String key)
		{
            // The key is passed straight to the native delete, with no null check or presence
            // check here.
            mAtom.set_PropString(AtomMethod.Delete, 0, key);
            GC.KeepAlive(this);
		}

        [Category("Settings"), Description("Get an array of all the names in the dictionary.")]
		public String[] GetKeys()
		{
			// The arrays are snapshots taken at call time and are not updated by later changes to
			// the dictionary.
			int aCount = Count;
			String[] aResult = new String[aCount];
			for(int i = 0; i < aCount; i++) aResult[i] = KeyAt(i);
			return aResult;
		}

        [Category("Settings"), Description("Get an array of all the Atoms in the dictionary.")]
		public Atom[] GetValues()
		{
			int aCount = Count;
			Atom[] aResult = new Atom[aCount];
			for(int i = 0; i < aCount; i++) aResult[i] = EntryAt(i);
			return aResult;
		}
		
        [Category("Settings"), Description("The keys in the dictionary.")]
		public ICollection Keys 
		{
			// A new array is built on every access, so repeated reads of Keys cost a full pass
			// each time.
			get { return GetKeys(); }
		}

        [Category("Settings"), Description("The Atoms in the dictionary.")]
		public ICollection Values 
		{
			get { return GetValues(); }
		}

        [Category("Settings"), Description("Get an enumerator for the Dictionary.")]
		public IDictionaryEnumerator GetEnumerator() 
		{
			return new DictAtomEnumerator(this);
		}

		internal Atom EntryAt(int index) 
		{
			NAtom aTemp = mAtom.get_PropAtom(AtomMethod.Value, index);
            GC.KeepAlive(this);
            return aTemp.IsNull ? null : Atom.CreateFromIntPtr(aTemp);
		}

		internal String KeyAt(int index) 
		{
			string aResult = mAtom.get_PropString(AtomMethod.Key, index);
            GC.KeepAlive(this);
			return aResult;
		}

        //-------------------- IDictionary --------------------

		bool IDictionary.IsFixedSize 
		{
			get { return false; }
		}
		bool IDictionary.IsReadOnly 
		{
			get { return false; }
		}
		object IDictionary.this[object key] 
		{
			// A non-string key returns null instead of throwing, while a null key is passed
			// through to the string indexer.
			get { return (key == null || key is String) ? this[(String)key] : null; }
			// The casts throw InvalidCastException for a non-string key or a non-Atom value.
			set { this[(String)key] = (Atom)value; }
		}
		ICollection IDictionary.Keys 
		{
			get { return GetKeys(); }
		}
		ICollection IDictionary.Values 
		{
			get { return GetValues(); }
		}
		void IDictionary.Add(object key, object value) 
		{
			Add((String)key, (Atom)value);
		}
		void IDictionary.Clear() 
		{
			Clear();
		}
		bool IDictionary.Contains(object key) 
		{
			// A non-string key can never be present, so the check returns false without querying
			// the native dictionary.
			return (key == null || key is String) ? Contains((String)key) : false;
		}
		IDictionaryEnumerator IDictionary.GetEnumerator() 
		{
			return GetEnumerator();
		}
		void IDictionary.Remove(object key) 
		{
			// A non-string key is ignored silently.
			if (key == null || key is String) Remove((String)key);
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
			// The dictionary itself serves as the lock object.
			get { return this; }
		}
		void ICollection.CopyTo(Array array, int index) 
		{
			for(int i = Count, j = 0; j < i; j++) {
				// Unlike the public CopyTo, which writes only the Atoms, this version writes
				// key/value DictionaryEntry pairs.
				array.SetValue(new DictionaryEntry(KeyAt(j), EntryAt(j)), index);
				index++;
			}
		}
		IEnumerator IEnumerable.GetEnumerator() 
		{
			return GetEnumerator();
		}
	}

	/// <summary>
	/// Reads the dictionary live through KeyAt and EntryAt, one index per step; mIndex starts at -1
	/// so the first MoveNext reads index 0.
	/// </summary>
	sealed class DictAtomEnumerator : IDictionaryEnumerator 
	{
		DictAtom mDict;
		int mIndex;
		String mKey;
		Atom mEntry;
    
		public DictAtomEnumerator(DictAtom col) 
		{
			mDict = col;
			mIndex = -1;
			mKey = null;
			mEntry = null;
		}

		object IEnumerator.Current 
		{
			get {
				// mKey is null both before the first MoveNext and after the end, so reading
				// Current at either point throws.
				if (mKey == null) throw new InvalidOperationException();
				return new DictionaryEntry(mKey, mEntry);
			}
		}

		bool IEnumerator.MoveNext() 
		{
			mIndex++;
			// The end is detected only when KeyAt returns a null key, not by comparing the index
			// with Count.
			mKey = mDict.KeyAt(mIndex);
			mEntry = mDict.EntryAt(mIndex);
			return mKey != null;
		}

		void IEnumerator.Reset() 
		{
			// Resetting to -1 restarts the walk at index 0 on the next MoveNext.
			mIndex = -1;
			mKey = null;
			mEntry = null;
		}

		object IDictionaryEnumerator.Key 
		{
			get {
				if (mKey == null) throw new InvalidOperationException();
				return mKey;
			}
		}
    
		object IDictionaryEnumerator.Value 
		{
			get {
				if (mKey == null) throw new InvalidOperationException();
				return mEntry;
			}
		}

		DictionaryEntry IDictionaryEnumerator.Entry 
		{
			get {
				if (mKey == null) throw new InvalidOperationException();
				return new DictionaryEntry(mKey, mEntry);
			}
		}
	}
}
