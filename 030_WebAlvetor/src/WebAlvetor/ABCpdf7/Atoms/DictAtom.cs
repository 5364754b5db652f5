/*
 * Wraps a native dictionary handle, mAtom, as a .NET dictionary from string names to Atom values,
 * implementing both the generic and non-generic dictionary and collection interfaces. Every read
 * or write is a named or indexed call on mAtom selected by an AtomMethod code, followed by
 * GC.KeepAlive so the wrapper stays reachable until the call returns. Lookups by name go through
 * the string indexer, which returns null for a missing key; positional reads go through KeyAt and
 * EntryAt, which CopyTo, GetKeys, GetValues and the enumerators walk from index 0. KeyCollection
 * and ValueCollection are read-only views that query the same DictAtom on every call, and their
 * enumerators wrap DictAtom.Enumerator and project the key or the value.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf8;
using WebAlvetor.ABCpdf8.Objects;
using WebAlvetor.ABCpdf8.Internal;

namespace WebAlvetor.ABCpdf7.Atoms
{
	/// <summary>
	/// An Atom containing a dictionary of other Atoms indexed by name.
	/// </summary>
	[Category("Component")]
	[Description("An Atom containing a dictionary of other Atoms indexed by name.")]
	internal sealed class DictAtom : Atom, IDictionary<string, Atom>, IDictionary
	{
		/// <summary>
		/// Wraps an existing native handle without creating anything new, so the instance reflects
		/// whatever entries that handle already holds.
		/// </summary>
		internal DictAtom(NAtom inAtom) :
			base(inAtom)
		{}

		/// <summary>
		/// DictAtom constructor.
		/// </summary>
		[Category("Settings")]
		[Description("DictAtom constructor.")]
		public DictAtom()
		{
			// Creates a fresh, empty native dictionary for this wrapper to own through mAtom.
			mAtom = NAtom.NewFromType(AtomType.Dict);
		}

		/// <summary>
		/// Get the number of elements in the dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("Get the number of elements in the dictionary.")]
		public int Count
		{
			get
			{
				// The count is read from the native side on every access, so it always reflects
				// adds and removes made through any wrapper of the same handle.
				int rVal = mAtom.get_PropInt32(AtomMethod.DictCount, 0); GC.KeepAlive(this); return rVal;
			}
		} 

		/// <summary>
		/// Copies the Atoms into an array.
		/// </summary>
		[Category("Settings")]
		[Description("Copies the Atoms into an array.")]
		public void CopyTo(Atom[] array, int index)
		{
			// No bounds or null checks run first, so a short array fails inside SetValue after the
			// earlier slots have already been written.
			int cnt = Count;
			for (int i = 0; i < cnt; i++)
			{
				array.SetValue(EntryAt(i), index);
				index++;
			}
		}

		/// <summary>
		/// Copies the names and Atoms into an array.
		/// </summary>
		[Category("Settings")]
		[Description("Copies the names and Atoms into an array.")]
		public void CopyTo(KeyValuePair<string, Atom>[] array, int index)
		{
			int cnt = Count;
			for (int i = 0; i < cnt; i++)
			{
				// Key and value for each slot come from two separate positional reads at the same
				// index i.
				array[index] = new KeyValuePair<string, Atom>(KeyAt(i), EntryAt(i));
				index++;
			}
		}

		/// <summary>
		/// Get or set the Atom with the specified key.
		/// </summary>
		[Category("Settings")]
		[Description("Get or set the Atom with the specified key.")]
		public Atom this[string key]
		{
			get 
			{
				// A null native handle means no Atom entry under this key, and it maps to null
				// rather than an exception; Contains, TryGetValue and both Remove paths depend on
				// that null.
				NAtom rVal = mAtom.get_NamedAtom(AtomMethod.Item, key); GC.KeepAlive(this);
				if (!rVal.IsNull)
				{
					return Atom.CreateFromIntPtr(rVal);
				}
				return null;
			}
			set
			{
				if (key == null) throw new ArgumentNullException("key");
				// The stored handle is the mAtom of the Atom that GetInsertable returns, not
				// necessarily that of the caller's value, and both objects are kept alive until
				// the native write has finished.
				value = Atom.GetInsertable(value);
				mAtom.set_NamedAtom(AtomMethod.Item, key, value.mAtom); GC.KeepAlive(this); GC.KeepAlive(value);
			}
		}

		/// <summary>
		/// Get or set the integer with the specified key.
		/// </summary>
		[Category("Settings")]
		[Description("Get or set the integer with the specified key.")]
		public int this[string key, int def]
		{
			get 
			{
				// Int32.MinValue serves as the "not present" marker, so a stored Int32.MinValue
				// reads back as def. For example, this["W", 5] returns 5 both when W is absent and
				// when W holds Int32.MinValue.
				int rVal = mAtom.get_NamedInt32(AtomMethod.Integers, key); GC.KeepAlive(this);
				if (rVal != Int32.MinValue)
				{
					return rVal;
				}
				return def;
			}
			set
			{
				if (key == null) throw new ArgumentNullException("key");
				// The setter ignores def entirely; def only selects this overload over the other
				// indexers.
				mAtom.set_NamedInt32(AtomMethod.Integers, key, value); GC.KeepAlive(this);
			}
		} 

		/// <summary>
		/// Get or set the double with the specified key.
		/// </summary>
		[Category("Settings")]
		[Description("Get or set the double with the specified key.")]
		public double this[string key, double def]
		{
			get 
			{
				// Double.MaxValue is the "not present" marker, so a stored Double.MaxValue cannot
				// be told apart from a missing key and yields def instead.
				double rVal = mAtom.get_NamedDouble(AtomMethod.Doubles, key); GC.KeepAlive(this);
				if (rVal != Double.MaxValue)
				{
					return rVal;
				}
				return def;
			}
			set
			{
				if (key == null) throw new ArgumentNullException("key");
				mAtom.set_NamedDouble(AtomMethod.Doubles, key, value); GC.KeepAlive(this);
			}
		} 

		/// <summary>
		/// Get or set the string with the specified key.
		/// </summary>
		[Category("Settings")]
		[Description("Get or set the string with the specified key.")]
		public string this[string key, string def]
		{
			get 
			{
				string rVal = mAtom.get_NamedString(AtomMethod.Strings, key); GC.KeepAlive(this);
				// Only the exact marker string is replaced by def; a null coming back from the
				// native call is not equal to the marker and is returned as null.
				if (rVal != "abcpdf_undefined")
				{
					return rVal;
				}
				return def;
			}
			set
			{
				if (key == null) throw new ArgumentNullException("key");
				mAtom.set_NamedString(AtomMethod.Strings, key, value); GC.KeepAlive(this);
			}
		} 

		/// <summary>
		/// Add an Atom to the dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("Add an Atom to the dictionary.")]
		public void Add(string key, Atom value)
		{
			if(key == null) throw new ArgumentNullException("key");
			// Unlike the indexer setter, which overwrites silently, Add refuses a key that the
			// Atom indexer already finds and throws ArgumentException instead.
			if (Contains(key)) throw new ArgumentException("key");
			this[key] = value;
		}

		/// <summary>
		/// Add an integer to the dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("Add an integer to the dictionary.")]
		public void Add(string key, int value)
		{
			if (key == null) throw new ArgumentNullException("key");
			if (Contains(key)) throw new ArgumentException("key");
			// Int32.MaxValue here only picks the int indexer overload; its setter never reads it.
			this[key, Int32.MaxValue] = value;
		}

		/// <summary>
		/// Add a double to the dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("Add a double to the dictionary.")]
		public void Add(string key, double value)
		{
			if (key == null) throw new ArgumentNullException("key");
			if (Contains(key)) throw new ArgumentException("key");
			// Double.MaxValue only picks the double indexer overload; the value written is the
			// caller's value.
			this[key, Double.MaxValue] = value;
		}

		/// <summary>
		/// Add a string to the dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("Add a string to the dictionary.")]
		public void Add(string key, string value)
		{
			if (key == null) throw new ArgumentNullException("key");
			if (Contains(key)) throw new ArgumentException("key");
			// String.Empty only picks the string indexer overload; it is not stored.
			this[key, String.Empty] = value;
		}

		/// <summary>
		/// Removes all elements from the dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("Removes all elements from the dictionary.")]
		public void Clear()
		{
			// Clearing is triggered through a property read with the DictClear code, and the
			// integer result is discarded.
			mAtom.get_PropInt32(AtomMethod.DictClear, 0); GC.KeepAlive(this);
		}

		/// <summary>
		/// Determines whether the dictionary contains an element with a specific name.
		/// </summary>
		[Category("Settings")]
		[Description("Determines whether the dictionary contains an element with a specific name.")]
		public bool Contains(string key)
		{
			// Performs a full lookup through the Atom indexer; a null key is passed on to the
			// native lookup without a check here.
			return this[key] != null;
		}

		/// <summary>
		/// Linear scan over all positions using Atom.Equals, so cost grows with Count; a null value
		/// matches a position whose entry reads back as null. ValueCollection.Contains relies on
		/// this.
		/// </summary>
		bool ContainsValue(Atom value)
		{
			int cnt = Count;
			for (int i = 0; i < cnt; i++)
			{
				Atom entry = EntryAt(i);
				if (entry == null)
				{
					if (value == null) return true;
				}
				else if (entry.Equals(value)) return true;
			}
			return false;
		}

		/// <summary>
		/// Remove an element from the dictionary.
		/// </summary>		
		[Category("Settings")]
		[Description("Remove an element from the dictionary.")]
		public void Remove(string key)
		{
			// Returns nothing; callers that need to know whether something was removed, like the
			// generic Remove, compare Count before and after.
			mAtom.set_PropString(AtomMethod.Delete, 0, key); GC.KeepAlive(this); return;
		}

		/// <summary>
		/// Get an array of all the names in the dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("Get an array of all the names in the dictionary.")]
		public string[] GetKeys()
		{
			// The array is a snapshot taken at call time and does not follow later changes.
			int cnt = Count;
			string[] array = new string[cnt];
			for (int i = 0; i < cnt; i++)
			{
				array[i] = KeyAt(i);
			}
			return array;
		}

		/// <summary>
		/// Get an array of all the Atoms in the dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("Get an array of all the Atoms in the dictionary.")]
		public Atom[] GetValues()
		{
			int cnt = Count;
			Atom[] array = new Atom[cnt];
			for (int i = 0; i < cnt; i++)
			{
				array[i] = EntryAt(i);
			}
			return array;
		}

		/// <summary>
		/// The keys in the dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("The keys in the dictionary.")]
		public KeyCollection Keys
		{
			get
			{
				// Created on first use and cached; caching is harmless because the view holds no
				// data of its own and queries the dictionary on every call.
				if (mKeys == null) mKeys = new KeyCollection(this);
				return mKeys;
			}
		}
		KeyCollection mKeys;

		/// <summary>
		/// The Atoms in the dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("The Atoms in the dictionary.")]
		public ValueCollection Values
		{
			get
			{
				// Cached the same way as Keys, and equally live.
				if (mValues == null) mValues = new ValueCollection(this);
				return mValues;
			}
		}
		ValueCollection mValues;

		/// <summary>
		/// Get an enumerator for the Dictionary.
		/// </summary>
		[Category("Settings")]
		[Description("Get an enumerator for the Dictionary.")]
		public Enumerator GetEnumerator()
		{
			// Returns a struct positioned before the first entry; MoveNext must be called before
			// Current is read.
			return new Enumerator(this);
		}

		internal Atom EntryAt(int index)
		{
			// Despite the local's name, this reads the value at the given position via
			// AtomMethod.Value; a null handle becomes null, which the enumerator treats as the
			// end.
			NAtom key = mAtom.get_PropAtom(AtomMethod.Value, index); GC.KeepAlive(this);
			if (!key.IsNull)
			{
				return Atom.CreateFromIntPtr(key);
			}
			return null;
		}

		internal string KeyAt(int index)
		{
			// Reads the name at the given position; it pairs with EntryAt at the same index to
			// form one entry.
			string rVal = mAtom.get_PropString(AtomMethod.Key, index); GC.KeepAlive(this); return rVal;
		}

		///-------------------------//
		// IDictionary<string, Atom> Methods

		Atom IDictionary<string, Atom>.this[string key]
		{
			get
			{
				// The generic interface contract expects a throw on a missing key, so the null
				// from the public indexer is turned into KeyNotFoundException here.
				Atom ret = this[key];
				if (ret == null)
					throw new KeyNotFoundException("The given key was not present in the dictionary.");
				return ret;
			}
			set
			{
				this[key] = value;
			}
		}

		bool IDictionary<string, Atom>.ContainsKey(string key)
		{
			return Contains(key);
		}

		bool IDictionary<string, Atom>.Remove(string key)
		{
			// Success is inferred from a drop in Count. For example, Count 3 before and 2 after
			// returns true, while a missing key leaves 3 and returns false; an empty dictionary
			// returns false without any native call.
			int count = Count;
			if (count <= 0) return false;
			Remove(key);
			return Count < count;
		}

		bool IDictionary<string, Atom>.TryGetValue(string key, out Atom value)
		{
			// A null lookup result doubles as the "absent" signal, so value is null whenever this
			// returns false.
			value = this[key];
			return value != null;
		}

		ICollection<string> IDictionary<string, Atom>.Keys
		{
			get { return Keys; }
		}

		ICollection<Atom> IDictionary<string, Atom>.Values
		{
			get { return Values; }
		}

		///-------------------//
		// ICollection<KeyValuePair<string, Atom>> Methods

		bool ICollection<KeyValuePair<string, Atom>>.IsReadOnly
		{
			get { return false; }
		}

		bool ICollection<KeyValuePair<string, Atom>>.Contains(KeyValuePair<string, Atom> value)
		{
			// Both the key and the value must match: the key is looked up first, and the stored
			// Atom is then compared with Equals.
			Atom ret = this[value.Key];
			return ret != null && ret.Equals(value.Value);
		}

		void ICollection<KeyValuePair<string, Atom>>.Add(KeyValuePair<string, Atom> value)
		{
			Add(value.Key, value.Value);
		}

		bool ICollection<KeyValuePair<string, Atom>>.Remove(KeyValuePair<string, Atom> value)
		{
			int count = Count;
			if (count <= 0) return false;
			// Nothing is removed unless the stored Atom equals the pair's value, so a matching key
			// alone is not enough.
			Atom ret = this[value.Key];
			if (ret != null && ret.Equals(value.Value))
			{
				Remove(value.Key);
				return Count < count;
			}
			return false;
		}

		///--------------------------------------------//
		// IEnumerable<KeyValuePair<string, Atom>> Methods

		IEnumerator<KeyValuePair<string, Atom>> IEnumerable<KeyValuePair<string, Atom>>.GetEnumerator()
		{
			return GetEnumerator();
		}

		///------------------//
		// IDictionary Methods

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
			get
			{
				// A non-string key yields null instead of throwing; a null key still passes
				// through to the string indexer.
				if (null != key && !(key is string)) return null;
				return this[(string)key];
			}
			set
			{
				// The casts throw InvalidCastException for a non-string key or a non-Atom value
				// before anything is written.
				this[(string)key] = (Atom)value;
			}
		}

		ICollection IDictionary.Keys
		{
			get { return Keys; }
		}

		ICollection IDictionary.Values
		{
			get { return Values; }
		}

		void IDictionary.Add(object key, object value)
		{
			Add((string)key, (Atom)value);
		}

		bool IDictionary.Contains(object key)
		{
			// Any non-string key is simply reported as absent.
			if (null != key && !(key is string)) return false;
			return Contains((string)key);
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			return GetEnumerator();
		}

		void IDictionary.Remove(object key)
		{
			// Non-string keys are ignored silently rather than rejected.
			if (key == null || key is string) Remove((string)key);
		}

		///-------------//
		// ICollection Methods

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			// The dictionary itself is the lock object, and both key and value views hand out this
			// same object.
			get { return this; }
		}

		void ICollection.CopyTo(Array array, int index)
		{
			int cnt = Count;
			// An empty dictionary returns at once, before the array type is even inspected.
			if (cnt <= 0) return;
			Type elType = array.GetType().GetElementType();
			// Selects DictionaryEntry elements up front only when the element type can hold a
			// DictionaryEntry but not a KeyValuePair, as with DictionaryEntry[]. For object[],
			// both fit, so KeyValuePair is tried first.
			bool useEntries = null != elType && !elType.IsAssignableFrom(typeof(KeyValuePair<string, Atom>)) && elType.IsAssignableFrom(typeof(System.Collections.DictionaryEntry));
			if (!useEntries)
			{
				try
				{
					for (int i = 0; i < cnt; i++)
					{
						array.SetValue(new KeyValuePair<string, Atom>(KeyAt(i), EntryAt(i)), index);
						index++;
					}
				}
				catch (InvalidCastException)
				{
					// A type mismatch fails on the very first SetValue, before index is advanced,
					// so the retry writes from the original index. If DictionaryEntry does not fit
					// either, as with string[], that second attempt throws out of this method.
					useEntries = true;
				}
			}
			if (useEntries)
			{
				for (int i = 0; i < cnt; i++)
				{
					array.SetValue(new System.Collections.DictionaryEntry(KeyAt(i), EntryAt(i)), index);
					index++;
				}
			}
		}

		///----------------------//
		// IEnumerable Methods

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

        /// <summary>
        /// The collection of names in a DictAtom.
        /// </summary>
		[Category("Settings"), 
		Description("The collection of names in a DictAtom.")]
        public sealed class KeyCollection : ICollection<string>, ICollection
        {
            /// <summary>
            /// Shared message for every mutating member of this read-only view.
            /// </summary>
            const string _modifying = "Mutating a key collection derived from a dictionary is not allowed.";
            DictAtom _dict;

            /// <summary>
            /// Initializes a new instance that reflects the keys in the specified DictAtom.
            /// </summary>
			[Category("Settings"), 
			Description("Initializes a new instance that reflects the keys in the specified DictAtom.")]
			public KeyCollection(DictAtom dict)
            {
                _dict = dict;
            }

            /// <summary>
            /// Gets the number of elements contained.
            /// </summary>
			[Category("Settings"), 
			Description("Gets the number of elements contained.")]
			public int Count
            {
                // Forwards to the dictionary every time, so the view never holds a stale count.
                get { return _dict.Count; }
            }

            bool ICollection<string>.IsReadOnly
            {
                get { return true; }
            }

            bool System.Collections.ICollection.IsSynchronized
            {
                get { return false; }
            }

            object System.Collections.ICollection.SyncRoot
            {
                // Shares the dictionary's lock object, so one lock guards both the view and the
                // dictionary.
                get { return ((ICollection)_dict).SyncRoot; }
            }

            bool ICollection<string>.Contains(string item)
            {
                return _dict.Contains(item);
            }

            void ICollection<string>.Clear()
            {
                throw new NotSupportedException(_modifying);
            }

            void ICollection<string>.Add(string item)
            {
                throw new NotSupportedException(_modifying);
            }

            bool ICollection<string>.Remove(string item)
            {
                throw new NotSupportedException(_modifying);
            }

            /// <summary>
            /// Copies the DictAtom.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.
            /// </summary>
			[Category("Settings"), 
			Description("Copies the DictAtom.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
			public void CopyTo(string[] array, int arrayIndex)
            {
                if (null == array)
                    throw new ArgumentNullException("array");
                // An arrayIndex equal to array.Length is accepted, which only succeeds when the
                // dictionary is empty.
                if (arrayIndex < 0 || arrayIndex > array.Length)
                    throw new ArgumentOutOfRangeException("arrayIndex");

                int count = _dict.Count;
                // The space check runs before any write, so a short array leaves the destination
                // untouched. For example, a length of 5, arrayIndex 3 and count 3 gives 6 > 5 and
                // throws.
                if (arrayIndex + count > array.Length)
                    throw new ArgumentException("Destination array is not long enough to copy all the items in the collection. Check array index and length.");

                for (int i = 0; i < count; i++)
                {
                    array[arrayIndex + i] = _dict.KeyAt(i);
                }
            }

            void ICollection.CopyTo(Array array, int index)
            {
                if (null == array)
                    throw new ArgumentNullException("array");
                if (index < 0 || index > array.Length)
                    throw new ArgumentOutOfRangeException("index");

                int count = _dict.Count;
                if (index + count > array.Length)
                    throw new ArgumentException("Destination array is not long enough to copy all the items in the collection. Check array index and length.");

                for (int i = 0; i < count; i++)
                {
                    // SetValue raises InvalidCastException when the array's element type cannot
                    // hold a string.
                    array.SetValue(_dict.KeyAt(i), index + i);
                }
            }

            /// <summary>
            /// Returns an enumerator that iterates through the DictAtom.KeyCollection.
            /// </summary>
			[Category("Settings"), 
			Description("Returns an enumerator that iterates through the DictAtom.KeyCollection.")]
			public Enumerator GetEnumerator()
            {
                // Wraps a new dictionary enumerator, so key enumeration stops exactly where the
                // full enumeration stops.
                return new Enumerator(_dict.GetEnumerator());
            }

            IEnumerator<string> IEnumerable<string>.GetEnumerator()
            {
                return GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// Enumerates the elements of a DictAtom.KeyCollection.
            /// </summary>
			[StructLayout(LayoutKind.Auto)]
			[Category("Settings"),
			Description("Enumerates the elements of a DictAtom.KeyCollection.")]
			public struct Enumerator : IEnumerator<string>
            {
                /// <summary>
                /// Held by value, so copying this struct also copies the current position.
                /// </summary>
                private DictAtom.Enumerator _enumerator;

                internal Enumerator(DictAtom.Enumerator enumerator)
                {
                    _enumerator = enumerator;
                }

                /// <summary>
                /// Releases all resources used by the DictAtom.KeyCollection.Enumerator.
                /// </summary>
				[Category("Settings"),
				Description("Releases all resources used by the DictAtom.KeyCollection.Enumerator.")]
                public void Dispose()
                {
                    this._enumerator.Dispose();
                }

                /// <summary>
                /// Gets the element at the current position of the enumerator.
                /// </summary>
				[Category("Settings"),
				Description("Gets the element at the current position of the enumerator.")]
                public string Current
                {
                    // Goes through the inner Current, which throws InvalidOperationException
                    // before the first MoveNext and after the end.
                    get { return _enumerator.Current.Key; }
                }

                /// <summary>
                /// Advances the enumerator to the next element of the DictAtom.KeyCollection.
                /// </summary>
				[Category("Settings"),
				Description("Advances the enumerator to the next element of the DictAtom.KeyCollection.")]
                public bool MoveNext()
                {
                    // Advancing the inner enumerator reads both key and value, even though only
                    // the key is exposed here.
                    return _enumerator.MoveNext();
                }

                object IEnumerator.Current
                {
                    get { return this.Current; }
                }

                void IEnumerator.Reset()
                {
                    ((IEnumerator)_enumerator).Reset();
                }
            }
        }

        /// <summary>
        /// The collection of Atoms in a DictAtom.
        /// </summary>
		[Category("Settings"), 
		Description("The collection of Atoms in a DictAtom.")]
		public sealed class ValueCollection : ICollection<Atom>, ICollection
        {
			/// <summary>
			/// Shared message for every mutating member of this read-only view.
			/// </summary>
			const string _modifying = "Mutating a value collection derived from a dictionary is not allowed.";
            DictAtom _dict;

            /// <summary>
            /// Initializes a new instance that reflects the values in the specified DictAtom.
            /// </summary>
			[Category("Settings"), 
			Description("Initializes a new instance that reflects the values in the specified DictAtom.")]
			public ValueCollection(DictAtom dict)
            {
                _dict = dict;
            }

            /// <summary>
            /// Gets the number of elements contained.
            /// </summary>
			[Category("Settings"), 
			Description("Gets the number of elements contained.")]
			public int Count
            {
                // Forwards to the dictionary every time, so the view never holds a stale count.
                get { return _dict.Count; }
            }

            bool ICollection<Atom>.IsReadOnly
            {
                get { return true; }
            }

            bool System.Collections.ICollection.IsSynchronized
            {
                get { return false; }
            }

            object System.Collections.ICollection.SyncRoot
            {
                get { return ((ICollection)_dict).SyncRoot; }
            }

            bool ICollection<Atom>.Contains(Atom item)
            {
				// Delegates to the dictionary's linear Equals scan, since values are not indexed.
				return _dict.ContainsValue(item);
            }

            void ICollection<Atom>.Clear()
            {
                throw new NotSupportedException(_modifying);
            }

            void ICollection<Atom>.Add(Atom item)
            {
                throw new NotSupportedException(_modifying);
            }

            bool ICollection<Atom>.Remove(Atom item)
            {
                throw new NotSupportedException(_modifying);
            }

            /// <summary>
            /// Copies the DictAtom.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.
            /// </summary>
			[Category("Settings"), 
			Description("Copies the DictAtom.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
			public void CopyTo(Atom[] array, int arrayIndex)
            {
                if (null == array)
                    throw new ArgumentNullException("array");
                if (arrayIndex < 0 || arrayIndex > array.Length)
                    throw new ArgumentOutOfRangeException("arrayIndex");

                int count = _dict.Count;
                // The space check runs before any write, with the same bounds rule as the key
                // view.
                if (arrayIndex + count > array.Length)
                    throw new ArgumentException("Destination array is not long enough to copy all the items in the collection. Check array index and length.");

                for (int i = 0; i < count; i++)
                {
                    // Entries are read by position, so a null native handle at some index is
                    // copied as null.
                    array[arrayIndex + i] = _dict.EntryAt(i);
                }
            }

            void ICollection.CopyTo(Array array, int index)
            {
                if (null == array)
                    throw new ArgumentNullException("array");
                if (index < 0 || index > array.Length)
                    throw new ArgumentOutOfRangeException("index");

                int count = _dict.Count;
                if (index + count > array.Length)
                    throw new ArgumentException("Destination array is not long enough to copy all the items in the collection. Check array index and length.");

                for (int i = 0; i < count; i++)
                {
                    // SetValue raises InvalidCastException when the element type cannot hold an
                    // Atom.
                    array.SetValue(_dict.EntryAt(i), index + i);
                }
            }

            /// <summary>
            /// Returns an enumerator that iterates through the DictAtom.ValueCollection.
            /// </summary>
			[Category("Settings"), 
			Description("Returns an enumerator that iterates through the DictAtom.ValueCollection.")]
			public Enumerator GetEnumerator()
            {
                // Wraps a new dictionary enumerator, so value enumeration stops where the full
                // enumeration stops.
                return new Enumerator(_dict.GetEnumerator());
            }

            IEnumerator<Atom> IEnumerable<Atom>.GetEnumerator()
            {
                return GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// Enumerates the elements of a DictAtom.ValueCollection.
            /// </summary>
			[StructLayout(LayoutKind.Auto)]
			[Category("Settings"), 
			Description("Enumerates the elements of a DictAtom.ValueCollection.")]
			public struct Enumerator : IEnumerator<Atom>
            {
                private DictAtom.Enumerator _enumerator;

                internal Enumerator(DictAtom.Enumerator enumerator)
                {
                    _enumerator = enumerator;
                }

                /// <summary>
                /// Releases all resources used by the DictAtom.ValueCollection.Enumerator.
                /// </summary>
				[Category("Settings"), 
				Description("Releases all resources used by the DictAtom.ValueCollection.Enumerator.")]
				public void Dispose()
                {
                    this._enumerator.Dispose();
                }

                /// <summary>
                /// Gets the element at the current position of the enumerator.
                /// </summary>
				[Category("Settings"), 
				Description("Gets the element at the current position of the enumerator.")]
				public Atom Current
                {
                    // Projects the value from the inner pair; it throws the same way the inner
                    // Current does when no valid position exists.
                    get { return _enumerator.Current.Value; }
                }

                /// <summary>
                /// Advances the enumerator to the next element of the DictAtom.ValueCollection.
                /// </summary>
				[Category("Settings"), 
				Description("Advances the enumerator to the next element of the DictAtom.ValueCollection.")]
				public bool MoveNext()
                {
                    return _enumerator.MoveNext();
                }

                object IEnumerator.Current
                {
                    get { return this.Current; }
                }

                void IEnumerator.Reset()
                {
                    ((IEnumerator)_enumerator).Reset();
                }
            }
        }
  
		/// <summary>
		/// Enumerates the elements of a DictAtom.
		/// </summary>
		[StructLayout(LayoutKind.Auto)]
		[Category("Settings"),
		Description("Enumerates the elements of a DictAtom.")]
		public struct Enumerator : IEnumerator<KeyValuePair<string, Atom>>, IDictionaryEnumerator
		{
			/// <summary>
			/// Message thrown by every accessor when no entry has been loaded at the current
			/// position.
			/// </summary>
			const string _invalid = "Enumerator is not at a valid position.";
			DictAtom _dict;
			/// <summary>
			/// Position of the entry last loaded by MoveNext; -1 before the first call.
			/// </summary>
			int _index;
			string _key;
			/// <summary>
			/// The key and value are cached by MoveNext, so reading Current repeatedly does not
			/// call the native side again.
			/// </summary>
			Atom _value;

			internal Enumerator(DictAtom dict)
			{
				_dict = dict;
				// Starting at -1 makes the first MoveNext read position 0.
				_index = -1;
				_key = null;
				_value = null;
			}

			/// <summary>
			/// Releases all resources used by the DictAtom.Enumerator.
			/// </summary>
			[Category("Settings"),
			Description("Releases all resources used by the DictAtom.Enumerator.")]
			public void Dispose()
			{
			}

			/// <summary>
			/// Gets the element at the current position of the enumerator.
			/// </summary>
			[Category("Settings"),
			Description("Gets the element at the current position of the enumerator.")]
			public KeyValuePair<string, Atom> Current
			{
				get
				{
					// Validity is judged by _value here, while the non-generic accessors test _key
					// instead.
					if (_value == null) throw new InvalidOperationException(_invalid);
					return new KeyValuePair<string, Atom>(_key, _value);
				}
			}

			/// <summary>
			/// Advances the enumerator to the next element of the DictAtom.
			/// </summary>
			[Category("Settings"),
			Description("Advances the enumerator to the next element of the DictAtom.")]
			public bool MoveNext()
			{
				// The end is detected by EntryAt returning null, not by comparing against Count,
				// so enumeration stops at the first position whose value reads back as null.
				_index++;
				_key = _dict.KeyAt(_index);
				_value = _dict.EntryAt(_index);
				return _value != null;
			}

			object IEnumerator.Current
			{
				get
				{
					if (_key == null) throw new InvalidOperationException(_invalid);
					// Non-generic consumers receive a DictionaryEntry, which is the shape
					// IDictionaryEnumerator users expect from Current.
					return new System.Collections.DictionaryEntry(_key, _value);
				}
			}

			DictionaryEntry IDictionaryEnumerator.Entry
			{
				get
				{
					if (_key == null) throw new InvalidOperationException(_invalid);
					// Same pair as the non-generic Current, exposed through the typed Entry
					// property.
					return new DictionaryEntry(_key, _value);
				}
			}

			void IEnumerator.Reset()
			{
				// Restores the state from the constructor, so the next MoveNext starts over at
				// position 0.
				_index = -1;
				_key = null;
				_value = null;
			}

			object IDictionaryEnumerator.Key
			{
				get
				{
					if (_key == null) throw new InvalidOperationException(_invalid);
					// Validity is checked through _key, matching the other non-generic accessors.
					return _key;
				}
			}

			object IDictionaryEnumerator.Value
			{
				get
				{
					if (_key == null) throw new InvalidOperationException(_invalid);
					// May return null even after the check passes, because _key can be set while
					// _value is null.
					return _value;
				}
			}
		}
	}
}
