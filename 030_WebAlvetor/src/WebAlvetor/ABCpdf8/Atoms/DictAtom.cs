/*
 * Wraps a native dictionary handle (mAtom) as a string-keyed collection of Atom values, and every
 * read or write goes straight to the native object through AtomMethod-selected calls rather than
 * to any managed copy. Typed indexers read integers, doubles and strings, and turn a sentinel
 * result into a caller-supplied default. Positional access through KeyAt and EntryAt supports
 * copying, key and value arrays, and the enumerators. KeyCollection and ValueCollection are
 * read-only live views that delegate to the owning dictionary, and their enumerators wrap
 * DictAtom.Enumerator. The IDictionary and ICollection members adapt these operations to the
 * generic and non-generic framework contracts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf8.Atoms 
{
	/*
	<summary>An <see cref='DictAtom'/> is a dictionary whose keys are <see cref='string'/>s, and whose values are <see cref='Atom'/>s.</summary>
	*/
	[Description("An Atom containing a dictionary of other Atoms indexed by name.")]
	[Category("Component")]
	sealed class DictAtom : Atom, IDictionary<string, Atom>, IDictionary
	{
		/// <summary>
		/// Wraps an existing native atom without creating a new one; the public constructor instead
		/// asks the native layer for a fresh empty dictionary.
		/// </summary>
		internal DictAtom(NAtom inAtom) : base(inAtom) { }

		/*
		<summary>Initializes a new instance of the <see cref='DictAtom'/> class.</summary>
		*/
		[Category("Settings")]
		[Description("DictAtom constructor.")]
		public DictAtom() { mAtom = NAtom.NewFromType(AtomType.Dict); }

		/*
		<summary>Gets the number of elements in the <see cref='DictAtom'/>.</summary>
		*/
		[Description("Get the number of elements in the dictionary.")]
		[Category("Settings")]
		public int Count
		{
			get
			{
				// The native count is queried on every call, so it always reflects changes made
				// through any wrapper of the same native object.
				int cnt = mAtom.get_PropInt32(AtomMethod.DictCount, 0);
				// Keeps this wrapper reachable until the native call has returned, so no cleanup
				// tied to its collection can run while mAtom is still in use; the same pattern
				// follows every native call in this class.
				GC.KeepAlive(this);
				return cnt;
			}
		}

		/*
		<overloads>
		<summary>Get, set, or remove the indexed member of an array or dictionary.</summary>
		</overloads>
		*/

		/*
		<summary>Copies the contents of a <see cref='DictAtom'/> to an Atom array.</summary>
		<param name="array">The array.</param>
		<param name="index">The starting index.</param>
		*/
		[Description("Copies the Atoms into an array.")]
		[Category("Settings")]
		public void CopyTo(Atom[] array, int index)
		{
			// Fills consecutive slots from index onward in native order with values only, so the
			// array needs room for Count elements after index.
			int cnt = Count;
			for (int i = 0; i < cnt; i++) { array.SetValue(EntryAt(i), index); index++; }
		}

		/*
		<summary>Copies the contents of a <see cref='DictAtom'/> to a key-value pair array.</summary>
		<param name="array">The array.</param>
		<param name="index">The starting index.</param>
		*/
		[Category("Settings")]
		[Description("Copies the names and Atoms into an array.")]
		public void CopyTo(KeyValuePair<string, Atom>[] array, int index)
		{
			// Pairs each position's key with its value in the same native order, so key i and
			// value i always belong to one entry.
			int cnt = Count;
			for (int i = 0; i < cnt; i++) { array[index] = new KeyValuePair<string, Atom>(KeyAt(i), EntryAt(i)); index++; }
		}

		/*
		<summary>Get or set the Atom with the specified key.</summary>
		*/
		[Category("Settings")]
		[Description("Get or set the Atom with the specified key.")]
		public Atom this[string key] 
		{
			get
			{
				// A missing key comes back as a null native handle, and the getter maps that to a
				// null Atom instead of throwing; Contains and TryGetValue depend on this.
				NAtom ret = mAtom.get_NamedAtom(AtomMethod.Item, key);
				GC.KeepAlive(this);
				if (!ret.IsNull) return Atom.CreateFromIntPtr(ret);
				return null;
			}
			set
			{
				if (key == null) throw new ArgumentNullException("key");
				// GetInsertable may return a different Atom than the one passed in, so the
				// reassigned value is the one whose handle is stored and kept alive below.
				value = Atom.GetInsertable(value);
				mAtom.set_NamedAtom(AtomMethod.Item, key, value.mAtom);
				GC.KeepAlive(this);
				GC.KeepAlive(value);
			}
		}

		/*
		<summary>Get or set the integer with the specified key.</summary>
		*/
		[Category("Settings")]
		[Description("Get or set the integer with the specified key.")]
		public int this[string key, int def]
		{
			get
			{
				// A result of int.MinValue is taken to mean the key is absent or not an integer,
				// and def is returned instead; def has no effect on the setter.
				int ret = mAtom.get_NamedInt32(AtomMethod.Integers, key);
				GC.KeepAlive(this);
				if (ret != int.MinValue) return ret;
				return def;
			}
			set 
			{ 
				if (key == null) throw new ArgumentNullException("key");
				mAtom.set_NamedInt32(AtomMethod.Integers, key, value);
				GC.KeepAlive(this);
			}
		}
	
		/*
		<summary>Get or set the double with the specified key.</summary>
		*/
		[Category("Settings")]
		[Description("Get or set the double with the specified key.")]
		public double this[string key, double def]
		{
			get
			{
				// double.MaxValue works as the "not found" result here, so for example a missing
				// key with def 1.5 yields 1.5.
				double ret = mAtom.get_NamedDouble(AtomMethod.Doubles, key);
				GC.KeepAlive(this);
				if (ret != double.MaxValue) return ret;
				return def;
			}
			set
			{
				if (key == null) throw new ArgumentNullException("key");
				mAtom.set_NamedDouble(AtomMethod.Doubles, key, value);
				GC.KeepAlive(this);
			}
		}

		/*
		<summary>Get or set the string with the specified key.</summary>
		*/
		[Category("Settings")]
		[Description("Get or set the string with the specified key.")]
		public string this[string key, string def]
		{
			get
			{
				// The literal "abcpdf_undefined" marks a missing or non-string entry, and is
				// swapped for def.
				string ret = mAtom.get_NamedString(AtomMethod.Strings, key);
				GC.KeepAlive(this);
				if (ret != "abcpdf_undefined") return ret;
				return def;
			}
			set
			{
				if (key == null) throw new ArgumentNullException("key");
				mAtom.set_NamedString(AtomMethod.Strings, key, value);
				GC.KeepAlive(this);
			}
		}

		/*
		<overloads>
		<summary>Adds an element with the specified key and value to a <see cref='DictAtom'/>.</summary>
		</overloads>
		*/

		/*
		<summary>Add an Atom to the dictionary.</summary>
		*/
		[Category("Settings")]
		[Description("Add an Atom to the dictionary.")]
		public void Add(string key, Atom value)
		{
			if (key == null) throw new ArgumentNullException("key");
			// Duplicates are rejected by checking the Atom indexer first, so Add never overwrites
			// an entry, while the indexer setter does.
			if (Contains(key)) throw new ArgumentException("key");
			this[key] = value;
		}

		/*
		<summary>Add an integer to the dictionary.</summary>
		*/
		[Category("Settings")]
		[Description("Add an integer to the dictionary.")]
		public void Add(string key, int value)
		{
			if (key == null) throw new ArgumentNullException("key");
			if (Contains(key)) throw new ArgumentException("key");
			// The second index argument only picks the int overload; the setter ignores it, so
			// int.MaxValue stands for no real default.
			this[key, int.MaxValue] = value;
		}
	
		/*
		<summary>Add a double to the dictionary.</summary>
		*/
		[Category("Settings")]
		[Description("Add a double to the dictionary.")]
		public void Add(string key, double value)
		{
			if (key == null) throw new ArgumentNullException("key");
			if (Contains(key)) throw new ArgumentException("key");
			// double.MaxValue is passed only to pick the double indexer overload and is not
			// stored.
			this[key, double.MaxValue] = value;
		}

		/*
		<summary>Add a string to the dictionary.</summary>
		*/
		[Category("Settings")]
		[Description("Add a string to the dictionary.")]
		public void Add(string key, string value)
		{
			if (key == null) throw new ArgumentNullException("key");
			if (Contains(key)) throw new ArgumentException("key");
			// string.Empty only selects the string indexer overload; the value stored is the one
			// given.
			this[key, string.Empty] = value;
		}

		/*
		<summary>Removes all elements from the <see cref='DictAtom'/>.</summary>
		*/
		[Category("Settings")]
		[Description("Removes all elements from the dictionary.")]
		public void Clear() 
		{ 
			// Clearing is triggered through a property-read call whose integer result is
			// discarded.
			mAtom.get_PropInt32(AtomMethod.DictClear, 0); 
			GC.KeepAlive(this);
		}

		/*
		<summary>Determines whether a <see cref='DictAtom'/> contains an element with a specific key.</summary>
		<param name="key">The key.</param>
		<returns>true if the <see cref='DictAtom'/> contains an element with the key; otherwise, false.</returns>
		*/
		[Category("Settings")]
		[Description("Determines whether the dictionary contains an element with a specific name.")]
		public bool Contains(string key) { return (this[key] != null); }

		/// <summary>
		/// Linear scan over positions 0..Count-1 using Atom.Equals; a null value matches only a
		/// position whose EntryAt returned null.
		/// </summary>
		private bool ContainsValue(Atom value)
		{
			int cnt = Count;
			for (int i = 0; i < cnt; i++)
			{
				Atom atom = EntryAt(i);
				if (atom == null)
				{
					if (value == null) return true;
				}
				else if (atom.Equals(value)) return true;
			}
			return false;
		}

		/*
		<summary>Removes the element with the specified key from the <see cref='DictAtom'/>.</summary>
		<param name="key">The key.</param>
		*/
		[Category("Settings")]
		[Description("Remove an element from the dictionary.")]
		public void Remove(string key)
		{
			// The key travels as the string argument of a Delete call; the result gives no sign of
			// whether anything was removed.
			mAtom.set_PropString(AtomMethod.Delete, 0, key);
			GC.KeepAlive(this);
		}

		/*
		<summary>Gets an array containing the keys of a <see cref='DictAtom'/>.</summary>
		<returns>An array containing the keys.</returns>
		*/
		[Category("Settings")]
		[Description("Get an array of all the names in the dictionary.")]
		public string[] GetKeys()
		{
			// Count is read once, so the array length and the loop bound agree even though each
			// KeyAt is a separate native call.
			int cnt = Count;
			string[] keys = new string[cnt];
			for (int i = 0; i < cnt; i++)
			{
				keys[i] = KeyAt(i);
			}
			return keys;
		}

		/*
		<summary>Gets an array containing the values of a <see cref='DictAtom'/>.</summary>
		<returns>An array containing the values.</returns>
		*/
		[Category("Settings")]
		[Description("Get an array of all the Atoms in the dictionary.")]
		public Atom[] GetValues()
		{
			// Builds a snapshot array; later changes to the dictionary do not affect the returned
			// values.
			int cnt = Count;
			Atom[] vals = new Atom[cnt];
			for (int i = 0; i < cnt; i++)
			{
				vals[i] = EntryAt(i);
			}
			return vals;
		}

		/*
		<summary>Gets a <see cref='DictAtom.KeyCollection'/> containing the keys of a <see cref='DictAtom'/>.</summary>
		*/
		[Category("Settings")]
		[Description("The keys in the dictionary.")]
		public KeyCollection Keys
		{
			// Creates the key view on first access and then reuses it; the view reads through to
			// this dictionary, so it never needs rebuilding.
			get { return (mKeys == null) ? (mKeys = new KeyCollection(this)) : mKeys; }
		}
		private KeyCollection mKeys;

		/*
		<summary>Gets a <see cref='DictAtom.ValueCollection'/> containing the values of a <see cref='DictAtom'/>.</summary>
		*/
		[Category("Settings")]
		[Description("The Atoms in the dictionary.")]
		public ValueCollection Values
		{
			// Created lazily and cached like Keys; it holds no copy of the values.
			get { return (mValues == null) ? (mValues = new ValueCollection(this)) : mValues; }
		}
		private ValueCollection mValues;

		/*
		<summary>Returns an enumerator for the <see cref='DictAtom'/>.</summary>
		*/
		[Category("Settings")]
		[Description("Get an enumerator for the Dictionary.")]
		public Enumerator GetEnumerator()
		{
			// Returns a struct enumerator that starts before the first entry; the first MoveNext
			// moves it to position 0.
			return new Enumerator(this);
		}

		/// <summary>
		/// Reads the value at a position in native order; an out-of-range or empty slot yields
		/// null, which the enumerator uses as its stop signal.
		/// </summary>
		internal Atom EntryAt(int index)
		{
			NAtom ret = mAtom.get_PropAtom(AtomMethod.Value, index);
			GC.KeepAlive(this);
			if (!ret.IsNull) return Atom.CreateFromIntPtr(ret);
			return null;
		}

		internal string KeyAt(int index)
		{
			// Returns the key at a position in the same native order that EntryAt uses.
			string ret = mAtom.get_PropString(AtomMethod.Key, index);
			GC.KeepAlive(this);
			return ret;
		}

		Atom IDictionary<string, Atom>.this[string key]
		{
			get
			{
				Atom ret = this[key];
				// The generic contract needs an exception for a missing key, unlike the public
				// indexer, which returns null.
				if (ret == null) throw new KeyNotFoundException("The given key was not present in the dictionary.");
				return ret;
			}
			set { this[key] = value; }
		}

		bool IDictionary<string, Atom>.ContainsKey(string key) { return Contains(key); }

		bool IDictionary<string, Atom>.Remove(string key)
		{
			// Success is judged by comparing counts before and after: with 3 entries, removing a
			// present key leaves 2, and 2 < 3 returns true; an absent key leaves 3 and returns
			// false.
			int cnt = Count;
			if (cnt <= 0) return false;
			Remove(key);
			return Count < cnt;
		}

		bool IDictionary<string, Atom>.TryGetValue(string key, out Atom value)
		{
			// value is null when the key is missing, which doubles as the return flag.
			value = this[key];
			return (value != null);
		}

		ICollection<string> IDictionary<string, Atom>.Keys { get { return Keys; } }

		ICollection<Atom> IDictionary<string, Atom>.Values { get { return Values; } }

		bool ICollection<KeyValuePair<string, Atom>>.IsReadOnly { get { return false; } }

		/// <summary>
		/// Both key and value must match; the value is compared with Atom.Equals on the stored
		/// Atom.
		/// </summary>
		bool ICollection<KeyValuePair<string, Atom>>.Contains(KeyValuePair<string, Atom> value)
		{
			Atom atom = this[value.Key];
			return (atom != null) && atom.Equals(value.Value);
		}

		void ICollection<KeyValuePair<string, Atom>>.Add(KeyValuePair<string, Atom> value)
		{
			// Goes through the public Add, so a duplicate key throws ArgumentException as the
			// generic contract expects.
			Add(value.Key, value.Value);
		}

		bool ICollection<KeyValuePair<string, Atom>>.Remove(KeyValuePair<string, Atom> value)
		{
			// Removes only when the stored Atom equals the pair's value, then uses the same
			// before-and-after count check as the key-only Remove.
			int cnt = Count;
			if (cnt <= 0) return false;
			Atom atom = this[value.Key];
			if ((atom == null) || !atom.Equals(value.Value)) return false;
			Remove(value.Key);
			return Count < cnt;
		}

		IEnumerator<KeyValuePair<string, Atom>> IEnumerable<KeyValuePair<string, Atom>>.GetEnumerator()
		{
			return GetEnumerator();
		}

		bool IDictionary.IsFixedSize { get { return false; } }

		bool IDictionary.IsReadOnly { get { return false; } }

		object IDictionary.this[object key]
		{
			get
			{
				// A non-string key returns null rather than throwing; a null key is passed on to
				// the string indexer.
				if ((key != null) && !(key is string)) return null;
				return this[(string)key];
			}
			// Both casts throw InvalidCastException for wrong types before anything reaches the
			// native layer.
			set { this[(string)key] = (Atom)value; }
		}

		ICollection IDictionary.Keys { get { return Keys; } }

		ICollection IDictionary.Values { get { return Values; } }

		void IDictionary.Add(object key, object value)
		{
			Add((string)key, (Atom)value);
		}

		bool IDictionary.Contains(object key)
		{
			// Non-string keys are reported as absent, which matches the lookup rule in the object
			// indexer.
			if ((key != null) && !(key is string)) return false;
			return Contains((string)key);
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			return GetEnumerator();
		}

		void IDictionary.Remove(object key)
		{
			// Keys of any other type are silently ignored.
			if ((key == null) || (key is string)) Remove((string)key);
		}

		bool ICollection.IsSynchronized { get { return false; } }

		/// <summary>
		/// Returns the dictionary itself as the lock object, and both views forward to it so they
		/// share one lock.
		/// </summary>
		object ICollection.SyncRoot { get { return this; } }

		void ICollection.CopyTo(Array array, int index)
		{
			int cnt = Count;
			// An empty dictionary writes nothing and skips the element-type checks.
			if (cnt <= 0) return;
			// GetElementType returns null when array is not an array type; the null check sends
			// that case down the key-value-pair path.
			Type elementType = array.GetType().GetElementType();
			// KeyValuePair is written first for object[] (object is assignable from it) or for any
			// array that cannot hold DictionaryEntry; a DictionaryEntry[] fails the first two
			// tests and passes the third, so it skips straight to the DictionaryEntry loop.
			if ((elementType == null) || elementType.IsAssignableFrom(typeof(KeyValuePair<string, Atom>)) || !elementType.IsAssignableFrom(typeof(DictionaryEntry)))
			{
				try
				{
					// If SetValue rejects the pair type, the InvalidCastException is swallowed and
					// copying falls through to the DictionaryEntry form.
					for (int i = 0; i < cnt; i++) { array.SetValue(new KeyValuePair<string, Atom>(KeyAt(i), EntryAt(i)), index); index++; }
					return;
				}
				catch (InvalidCastException)
				{
				}
			}
			for (int i = 0; i < cnt; i++) { array.SetValue(new DictionaryEntry(KeyAt(i), EntryAt(i)), index); index++; }
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/*
		<summary>The collection of keys in a <see cref='DictAtom'/>.</summary>
		*/
		[Description("The collection of names in a DictAtom.")]
		[Category("Settings")]
		public sealed class KeyCollection : ICollection<string>, ICollection
		{
			/// <summary>
			/// Shared message for every mutating ICollection member, because this view is
			/// read-only.
			/// </summary>
			const string _modifying = "Mutating a key collection derived from a dictionary is not allowed.";

			/// <summary>
			/// The owning dictionary; every member reads through it, so the view stays in step with
			/// its current contents.
			/// </summary>
			private DictAtom _dict;

			[Description("Initializes a new instance that reflects the keys in the specified DictAtom.")]
			[Category("Settings")]
			public KeyCollection(DictAtom dict)
			{
				_dict = dict;
			}

			[Description("Gets the number of elements contained.")]
			[Category("Settings")]
			public int Count
			{
				get { return _dict.Count; }
			}

			bool ICollection<string>.IsReadOnly { get { return true; } }

			bool ICollection.IsSynchronized { get { return false; } }

			object ICollection.SyncRoot { get { return ((ICollection)_dict).SyncRoot; } }

			/// <summary>
			/// Checks key presence through the dictionary, so a key whose value reads back as null
			/// counts as absent.
			/// </summary>
			bool ICollection<string>.Contains(string item) { return _dict.Contains(item); }

			void ICollection<string>.Clear() { throw new NotSupportedException(_modifying); }

			void ICollection<string>.Add(string item) { throw new NotSupportedException(_modifying); }

			bool ICollection<string>.Remove(string item) { throw new NotSupportedException(_modifying); }

			[Description("Copies the DictAtom.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
			[Category("Settings")]
			public void CopyTo(string[] array, int arrayIndex)
			{
				if (array == null) throw new ArgumentNullException("array");
				// arrayIndex equal to array.Length is allowed, which permits copying an empty
				// dictionary into a full array.
				if ((arrayIndex < 0) || (arrayIndex > array.Length)) throw new ArgumentOutOfRangeException("arrayIndex");
				int cnt = _dict.Count;
				// With Length 5 and arrayIndex 3, a dictionary of 3 entries needs slots 3 to 5 and
				// is rejected, since 3 + 3 > 5.
				if (arrayIndex + cnt > array.Length) throw new ArgumentException("Destination array is not long enough to copy all the items in the collection. Check array index and length.");
				for (int i = 0; i < cnt; i++)
				{
					array[arrayIndex + i] = _dict.KeyAt(i);
				}
			}

			void ICollection.CopyTo(Array array, int index)
			{
				if (array == null) throw new ArgumentNullException("array");
				// Same bounds rules as the typed CopyTo, applied to a non-generic Array and
				// written through SetValue.
				if ((index < 0) || (index > array.Length)) throw new ArgumentOutOfRangeException("index");
				int cnt = _dict.Count;
				if (index + cnt > array.Length) throw new ArgumentException("Destination array is not long enough to copy all the items in the collection. Check array index and length.");
				for (int i = 0; i < cnt; i++)
				{
					array.SetValue(_dict.KeyAt(i), index + i);
				}
			}

			[Description("Returns an enumerator that iterates through the DictAtom.KeyCollection.")]
			[Category("Settings")]
			public Enumerator GetEnumerator()
			{
				// Wraps a fresh dictionary enumerator, so iteration order and stopping follow
				// DictAtom.Enumerator.
				return new Enumerator(_dict.GetEnumerator());
			}

			IEnumerator<string> IEnumerable<string>.GetEnumerator()
			{
				return GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			/*
			<summary>Enumerates the elements of a <see cref='DictAtom.KeyCollection'/>.</summary>
			*/
			[StructLayout(LayoutKind.Auto)]
			[Description("Enumerates the elements of a DictAtom.KeyCollection.")]
			[Category("Settings")]
			public struct Enumerator : IEnumerator<string>
			{
				/// <summary>
				/// A copy of the struct enumerator is held in this field, and advancing changes
				/// only this copy.
				/// </summary>
				private DictAtom.Enumerator _enumerator;

				internal Enumerator(DictAtom.Enumerator enumerator)
				{
					_enumerator = enumerator;
				}

				[Description("Releases all resources used by the DictAtom.KeyCollection.Enumerator.")]
				[Category("Settings")]
				public void Dispose()
				{
					_enumerator.Dispose();
				}

				[Category("Settings")]
				[Description("Gets the element at the current position of the enumerator.")]
				public string Current
				{
					// Goes through the inner Current, so reading before MoveNext or after the end
					// throws InvalidOperationException.
					get { return _enumerator.Current.Key; }
				}

				[Description("Advances the enumerator to the next element of the DictAtom.KeyCollection.")]
				[Category("Settings")]
				public bool MoveNext()
				{
					return _enumerator.MoveNext();
				}

				object IEnumerator.Current
				{
					get { return Current; }
				}

				void IEnumerator.Reset()
				{
					((IEnumerator)_enumerator).Reset();
				}
			}
		}

		/*
		<summary>The collection of values in a <see cref='DictAtom'/>.</summary>
		*/
		[Category("Settings")]
		[Description("The collection of Atoms in a DictAtom.")]
		public sealed class ValueCollection : ICollection<Atom>, ICollection
		{
			/// <summary>
			/// Used by every mutating member, because values can only change through the dictionary
			/// itself.
			/// </summary>
			const string _modifying = "Mutating a value collection derived from a dictionary is not allowed.";

			/// <summary>
			/// The owning dictionary; Count, Contains, CopyTo and enumeration all read through it
			/// live.
			/// </summary>
			private DictAtom _dict;

			[Description("Initializes a new instance that reflects the values in the specified DictAtom.")]
			[Category("Settings")]
			public ValueCollection(DictAtom dict)
			{
				_dict = dict;
			}

			[Description("Gets the number of elements contained.")]
			[Category("Settings")]
			public int Count
			{
				get { return _dict.Count; }
			}

			bool ICollection<Atom>.IsReadOnly { get { return true; } }

			bool ICollection.IsSynchronized { get { return false; } }

			object ICollection.SyncRoot { get { return ((ICollection)_dict).SyncRoot; } }

			/// <summary>
			/// Uses the dictionary's linear ContainsValue scan, so the cost grows with the number
			/// of entries.
			/// </summary>
			bool ICollection<Atom>.Contains(Atom item) { return _dict.ContainsValue(item); }

			void ICollection<Atom>.Clear() { throw new NotSupportedException(_modifying); }

			void ICollection<Atom>.Add(Atom item) { throw new NotSupportedException(_modifying); }

			bool ICollection<Atom>.Remove(Atom item) { throw new NotSupportedException(_modifying); }

			[Description("Copies the DictAtom.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
			[Category("Settings")]
			public void CopyTo(Atom[] array, int arrayIndex)
			{
				if (array == null) throw new ArgumentNullException("array");
				if ((arrayIndex < 0) || (arrayIndex > array.Length)) throw new ArgumentOutOfRangeException("arrayIndex");
				int cnt = _dict.Count;
				// Needs arrayIndex + Count <= array.Length, the same check as
				// KeyCollection.CopyTo.
				if (arrayIndex + cnt > array.Length) throw new ArgumentException("Destination array is not long enough to copy all the items in the collection. Check array index and length.");
				for (int i = 0; i < cnt; i++)
				{
					// Values are written in native position order, matching the order of keys in
					// KeyCollection.CopyTo.
					array[arrayIndex + i] = _dict.EntryAt(i);
				}
			}

			void ICollection.CopyTo(Array array, int index)
			{
				if (array == null) throw new ArgumentNullException("array");
				// index may equal array.Length, which is valid only when there is nothing to copy.
				if ((index < 0) || (index > array.Length)) throw new ArgumentOutOfRangeException("index");
				int cnt = _dict.Count;
				if (index + cnt > array.Length) throw new ArgumentException("Destination array is not long enough to copy all the items in the collection. Check array index and length.");
				for (int i = 0; i < cnt; i++)
				{
					array.SetValue(_dict.EntryAt(i), index + i);
				}
			}

			[Description("Returns an enumerator that iterates through the DictAtom.ValueCollection.")]
			[Category("Settings")]
			public Enumerator GetEnumerator()
			{
				// Each call gives an independent enumerator over the current dictionary contents.
				return new Enumerator(_dict.GetEnumerator());
			}

			IEnumerator<Atom> IEnumerable<Atom>.GetEnumerator()
			{
				return GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			/*
			<summary>Enumerates the elements of a <see cref='DictAtom.ValueCollection'/>.</summary>
			*/
			[StructLayout(LayoutKind.Auto)]
			[Category("Settings")]
			[Description("Enumerates the elements of a DictAtom.ValueCollection.")]
			public struct Enumerator : IEnumerator<Atom>
			{
				/// <summary>
				/// Holds the dictionary enumerator by value; only Value is taken from its Current.
				/// </summary>
				private DictAtom.Enumerator _enumerator;

				internal Enumerator(DictAtom.Enumerator enumerator)
				{
					_enumerator = enumerator;
				}

				[Category("Settings")]
				[Description("Releases all resources used by the DictAtom.ValueCollection.Enumerator.")]
				public void Dispose()
				{
					_enumerator.Dispose();
				}

				[Category("Settings")]
				[Description("Gets the element at the current position of the enumerator.")]
				public Atom Current
				{
					// Throws InvalidOperationException through the inner Current when no current
					// entry exists.
					get { return _enumerator.Current.Value; }
				}

				[Description("Advances the enumerator to the next element of the DictAtom.ValueCollection.")]
				[Category("Settings")]
				public bool MoveNext()
				{
					return _enumerator.MoveNext();
				}

				object IEnumerator.Current
				{
					get { return Current; }
				}

				void IEnumerator.Reset()
				{
					((IEnumerator)_enumerator).Reset();
				}
			}
		}

		/*
		<summary>Enumerates the elements of a <see cref='DictAtom'/>.</summary>
		*/
		[StructLayout(LayoutKind.Auto)]
		[Category("Settings")]
		[Description("Enumerates the elements of a DictAtom.")]
		public struct Enumerator : IEnumerator<KeyValuePair<string, Atom>>, IDictionaryEnumerator
		{
			/// <summary>
			/// Message thrown when a Current-style member is read before the first MoveNext or
			/// after iteration ends.
			/// </summary>
			const string _invalid = "Enumerator is not at a valid position.";

			private DictAtom _dict;
			/// <summary>
			/// -1 means before the first entry; MoveNext increments it before reading, so the first
			/// entry read is position 0.
			/// </summary>
			private int _index;
			private string _key;
			/// <summary>
			/// The cached value of the current entry; null means there is no valid position, and
			/// Current checks it.
			/// </summary>
			private Atom _value;

			internal Enumerator(DictAtom dict)
			{
				_dict = dict;
				_index = -1;
				_key = null;
				_value = null;
			}

			/*
			<summary>Releases all resources used by the <see cref='DictAtom.Enumerator'/>.</summary>
			*/
			[Category("Settings")]
			[Description("Releases all resources used by the DictAtom.Enumerator.")]
			public void Dispose()
			{
			}

			/*
			<summary>Gets the element at the current position of the enumerator.</summary>
			*/
			[Category("Settings")]
			[Description("Gets the element at the current position of the enumerator.")]
			public KeyValuePair<string, Atom> Current
			{
				// The generic Current tests _value, while the non-generic members below test _key,
				// so the two can disagree if a key is present but its value reads back null.
				get { if (_value == null) throw new InvalidOperationException(_invalid); return new KeyValuePair<string, Atom>(_key, _value); }
			}

			/*
			<summary>Advances the enumerator to the next element of the <see cref='DictAtom'/>.</summary>
			<returns>true if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of the dict.</returns>
			*/
			[Category("Settings")]
			[Description("Advances the enumerator to the next element of the DictAtom.")]
			public bool MoveNext()
			{
				// No count check is made here: the end is found when EntryAt returns null, so
				// iteration also stops at the first position whose value reads back null.
				_index++;
				_key = _dict.KeyAt(_index);
				_value = _dict.EntryAt(_index);
				return (_value != null);
			}

			object IEnumerator.Current
			{
				// Returns a boxed DictionaryEntry instead of a KeyValuePair, which suits the
				// non-generic IDictionary consumers.
				get { if (_key == null) throw new InvalidOperationException(_invalid); return new DictionaryEntry(_key, _value); }
			}

			DictionaryEntry IDictionaryEnumerator.Entry
			{
				get { if (_key == null) throw new InvalidOperationException(_invalid); return new DictionaryEntry(_key, _value); }
			}

			void IEnumerator.Reset() 
			{
				// Restores the state set by the constructor, so the next MoveNext starts again
				// from position 0.
				_index = -1;
				_key = null;
				_value = null;
			}

			object IDictionaryEnumerator.Key
			{
				// Valid only after MoveNext has set a non-null key.
				get { if (_key == null) throw new InvalidOperationException(_invalid); return _key; }
			}

			object IDictionaryEnumerator.Value
			{
				get { if (_key == null) throw new InvalidOperationException(_invalid); return _value; }
			}
		}
	}
}
