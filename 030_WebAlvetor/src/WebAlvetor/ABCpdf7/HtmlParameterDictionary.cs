/*
 * Holds named HTML parameters read from a native list and tracks each change, so that only the
 * differences need to go back to the native side. Each name maps to a StateParameter that records
 * a state (unchanged, removed, added or modified), the entry's position in the native list and the
 * value. Removing an entry that has a native position does not delete it. The entry stays in the
 * map as a tombstone in the Removed state and is counted in _removedCount, and every public
 * lookup, count, copy and enumeration skips it. The pointer constructor loads the list, the
 * generic and non-generic dictionary members edit it, and GetModifications turns the states into a
 * sorted list of native positions to remove and a list of structs to add or update.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf7 {
	/// <summary>
	/// Implements the generic and the non-generic dictionary interfaces over one backing map. The
	/// non-generic members reject a key that is not a string or a value that is not an
	/// HtmlParameter, or treat such a key as absent.
	/// </summary>
	[System.ComponentModel.Category("Settings")]
	[System.ComponentModel.Description("The collection of HTML parameter names and values.")]
	internal sealed class HtmlParameterDictionary : IDictionary<string, HtmlParameter>, IDictionary {

		/// <summary>
		/// Native positions of entries that a later entry with the same name shadowed during
		/// loading. It stays null until the first duplicate, and GetModifications reports every
		/// position in it for removal.
		/// </summary>
		private List<int> _duplicatedList;
		/// <summary>
		/// Backing map from parameter name to its tracked state. It also holds Removed tombstones,
		/// so its Count is larger than the public Count by _removedCount.
		/// </summary>
		private Dictionary<string, StateParameter> _dict;
		/// <summary>
		/// Number of entries in _dict that are in the Removed state. Every move into or out of
		/// Removed adjusts it, because Count and the size of the removal array in GetModifications
		/// both depend on it being exact.
		/// </summary>
		private int _removedCount;
		/// <summary>
		/// Cached view created on the first read of Keys. It reads this dictionary live, so one
		/// instance stays valid across later edits.
		/// </summary>
		private KeyCollection _keys;
		/// <summary>
		/// Cached view created on the first read of Values, live in the same way as _keys.
		/// </summary>
		private ValueCollection _values;

		/// <summary>
		/// In a dictionary built by this or any public constructor, every entry starts as Added
		/// with index -1, so GetModifications reports all of them in the modify list.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Initializes a new instance that is empty, has the default initial capacity, and uses the default equality comparer for the key type.")]
		public HtmlParameterDictionary() {
            _dict = new Dictionary<string, StateParameter>();
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Initializes a new instance that is empty, has the specified initial capacity, and uses the default equality comparer for the key type.")]
		public HtmlParameterDictionary(int capacity) {
            _dict = new Dictionary<string, StateParameter>(capacity);
		}

			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Initializes a new instance that is empty, has the default initial capacity, and uses the specified IEqualityComparer.")]
		public HtmlParameterDictionary(IEqualityComparer<string> comparer) {
            _dict = new Dictionary<string, StateParameter>(comparer);
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Initializes a new empty instance that has the specified initial capacity, and uses the specified IEqualityComparer.")]
		public HtmlParameterDictionary(int capacity, IEqualityComparer<string> comparer) {
            _dict = new Dictionary<string, StateParameter>(capacity, comparer);
		}

		/// <summary>
		/// Delegates to the comparer overload with the default string comparer, which matches keys
		/// case-sensitively.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Initializes a new instance that contains elements copied from the specified IDictionary and uses the default equality comparer for the key type.")]
		public HtmlParameterDictionary(IDictionary<string, HtmlParameter> dictionary)
			: this(dictionary, EqualityComparer<string>.Default) {
		}

		/// <summary>
		/// Copies the source one pair at a time through Add, so two source keys that the chosen
		/// comparer treats as equal make the constructor throw. For example, "Width" and "width"
		/// under OrdinalIgnoreCase fail on the second Add.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Initializes a new instance that contains elements copied from the specified IDictionary and uses the specified IEqualityComparer.")]
		public HtmlParameterDictionary(IDictionary<string, HtmlParameter> dictionary, IEqualityComparer<string> comparer) {
			if (dictionary == null)
				throw new ArgumentNullException("dictionary");
            _dict = new Dictionary<string, StateParameter>(dictionary.Count, comparer);
			foreach (KeyValuePair<string, HtmlParameter> item in dictionary)
				Add(item.Key, item.Value);
        }

		/// <summary>
		/// Reads count structs from the native block through FromSourcePtr and matches names with
		/// Ordinal or OrdinalIgnoreCase depending on caseSensitive. When a name repeats, the later
		/// struct wins and the earlier entry's position moves to _duplicatedList, so the native
		/// side will drop it.
		/// </summary>
		internal HtmlParameterDictionary(int size, IntPtr list, int count, bool caseSensitive) {
            _dict = new Dictionary<string,StateParameter>(caseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase);
			for (int i = 0; i < count; i++) {
				ABCpdf8.Internal.HtmlParameterStruct v = ABCpdf8.Internal.HtmlParameterStruct.FromSourcePtr(size, list, i);
				StateParameter v1; 
                // First occurrence of this name: a live struct keeps its own state and index.
                if (!_dict.TryGetValue(v.Name, out v1)) {
                    if (v.State != (int)ParameterState.Removed) {
                        _dict[v.Name] = new StateParameter(v);
                    } else {
                        // A struct that arrives already removed is stored as a tombstone. Its
                        // index is the loop position i, not the struct's own Index.
                        _dict[v.Name] = new StateParameter(i);
                        _removedCount++;
                    }
                } else { // duplicated item
                    // The earlier entry's native position goes on the duplicate list. v1 is the
                    // same StateParameter object that is stored in _dict, so the Assign calls
                    // below update the map in place without another lookup.
                    if (_duplicatedList == null)
                        _duplicatedList = new List<int>();
                    _duplicatedList.Add(v1.Index);
                    // If the shadowed entry was a tombstone, its count is undone first and counted
                    // again below only if the new struct is itself removed. Example: "a" removed
                    // at position 2, then "a" live at 5. The count goes from 1 to 0, and position
                    // 2 is listed as a duplicate.
                    if (v1.State == ParameterState.Removed)
                        _removedCount--;
                    if (v.State != (int)ParameterState.Removed) {
                        v1.Assign(v);
                    } else {
                        v1.Assign(i);
                        _removedCount++;
                    }
                }
            }
        }

		/// <summary>
		/// Works out what must change on the native side. outRemoveList holds the positions of all
		/// duplicates and tombstones, sorted ascending. outModifyList holds a struct, named by its
		/// key, for each entry that is Added or Modified. Unchanged entries appear in neither list,
		/// and either output is null rather than empty when there is nothing to report.
		/// </summary>
		internal void GetModifications(out int[] outRemoveList, out ABCpdf8.Internal.HtmlParameterStruct[] outModifyList) {
			int removedCount = _removedCount;
			int dupCount = 0;
			if (_duplicatedList != null) {
				dupCount = _duplicatedList.Count;
				// Duplicates and tombstones share one array. With 2 duplicates and _removedCount 1
				// it has length 3: the duplicates are copied to slots 0 and 1, and the loop below
				// writes the tombstone's index into slot 2.
				removedCount += _duplicatedList.Count;
			}
			int[] removeList = null;
			if (removedCount > 0) {
				removeList = new int[removedCount];
				if (_duplicatedList != null)
					_duplicatedList.CopyTo(removeList);
			}
			List<ABCpdf8.Internal.HtmlParameterStruct> modifyList = null;
			// From here dupCount is the next free slot after the copied duplicates. Because
			// _removedCount equals the number of Removed entries, the loop fills exactly the
			// remaining slots.
			foreach (var item in _dict) {
				if (item.Value.State == ParameterState.Removed) {
					removeList[dupCount] = item.Value.Index;
					dupCount++;
				} else if (item.Value.State != ParameterState.Unchanged) {
					if (modifyList == null)
						modifyList = new List<ABCpdf8.Internal.HtmlParameterStruct>();
					// An entry added in managed code carries Index -1 into its struct, while a
					// revived tombstone keeps its native position.
					modifyList.Add(item.Value.ToStruct(item.Key));
				}
			}
			// Sorting merges duplicate and tombstone positions into one ascending order; for
			// example {7, 2, 5} becomes {2, 5, 7}.
			if (removeList != null)
				Array.Sort(removeList);
			outRemoveList = removeList;
			outModifyList = modifyList == null ? null : modifyList.ToArray();
		}

		/// <summary>
		/// Returns the backing map's comparer, so it shows whichever comparer a constructor chose,
		/// including Ordinal or OrdinalIgnoreCase from the native-list constructor.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets the IEqualityComparer that is used to determine equality of keys for the dictionary.")]
		public IEqualityComparer<string> Comparer {
			get { return _dict.Comparer; }
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets a collection containing the keys.")]
		public KeyCollection Keys {
			get {
				if (_keys == null)
					_keys = new KeyCollection(this);
				return _keys;
			}
		}

		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets a collection containing the values.")]
		public ValueCollection Values {
			get {
				if (_values == null)
					_values = new ValueCollection(this);
				return _values;
			}
		}

		/// <summary>
		/// Scans every entry in turn, skips tombstones and compares with value.Equals. An empty
		/// dictionary returns false before any comparison.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Determines whether the HtmlParameterDictionary contains a specific value.")]
		public bool ContainsValue(HtmlParameter value) {
			if (Count <= 0)
				return false;
			foreach (StateParameter v in _dict.Values)
				if (v.State != ParameterState.Removed && value.Equals(v.Value))
					return true;
			return false;
        }

        /// <summary>
        /// The explicit interface members return the same cached views as the public properties.
        /// </summary>
        ICollection<string> IDictionary<string, HtmlParameter>.Keys {
			get { return Keys; }
		}

		ICollection<HtmlParameter> IDictionary<string, HtmlParameter>.Values {
			get { return Values; }
        }

		/// <summary>
		/// Reading throws KeyNotFoundException for a missing key and for a tombstone alike, so a
		/// removed entry looks absent. The empty-dictionary shortcut checks for null itself,
		/// because it returns before the map's TryGetValue would reject a null key.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets or sets the value associated with the specified key.")]
		public HtmlParameter this[string key] {
			get {
				if (Count <= 0) {
					if (key == null)
						throw new ArgumentNullException("key");
					throw new KeyNotFoundException("The given key was not present in the dictionary.");
                }
				StateParameter v;
				if (!_dict.TryGetValue(key, out v))
					throw new KeyNotFoundException("The given key was not present in the dictionary.");
				if (v.State == ParameterState.Removed)
					throw new KeyNotFoundException("The given key was not present in the dictionary.");
				return v.Value;
			}
			// Setting a new key adds it as Added with index -1. Setting an existing key updates
			// the same StateParameter in place: a tombstone is revived as Added and leaves the
			// removed count, an Added entry stays Added, and an Unchanged or Modified entry
			// becomes Modified. In each case GetModifications then sends the new value.
			set {
				StateParameter v;
				if (!_dict.TryGetValue(key, out v)) {
                    _dict[key] = new StateParameter(value);
				} else {
					v.Value = value;
					if (v.State == ParameterState.Removed) {
						v.State = ParameterState.Added;
						_removedCount--;
					} else if(v.State != ParameterState.Added) {
						v.State = ParameterState.Modified;
					}
				}
            }
        }

		/// <summary>
		/// A tombstone counts as absent, as does any key when the dictionary is empty.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Determines whether the HtmlParameterDictionary contains the specified key.")]
		public bool ContainsKey(string key) {
			if (Count <= 0)
				return false;
			StateParameter v;
			if (!_dict.TryGetValue(key, out v))
				return false;
			return v.State != ParameterState.Removed;
        }

		/// <summary>
		/// Fails in three ways, each setting value to the default: an empty dictionary, an unknown
		/// key or a tombstone.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets the value associated with the specified key.")]
		public bool TryGetValue(string key, out HtmlParameter value) {
			if (Count <= 0) {
				value = default(HtmlParameter);
				return false;
			}
			StateParameter v;
			if (!_dict.TryGetValue(key, out v)) {
				value = default(HtmlParameter);
				return false;
			}
			if (v.State == ParameterState.Removed) {
				value = default(HtmlParameter);
				return false;
			}
			value = v.Value;
			return true;
        }

		/// <summary>
		/// Adding over a tombstone revives it as Added and keeps its native position, so it is
		/// reported for update rather than removal. Adding over a live entry throws, as a standard
		/// dictionary does.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Adds the specified key and value to the dictionary.")]
		public void Add(string key, HtmlParameter value) {
			StateParameter v;
			if (!_dict.TryGetValue(key, out v)) {
                _dict.Add(key, new StateParameter(value));
				return;
			}
			if (v.State != ParameterState.Removed)
				throw new ArgumentException("An item with the same key has already been added.", "key");
			v.State = ParameterState.Added;
			v.Value = value;
			_removedCount--;
        }

		/// <summary>
		/// An entry that exists only in managed code (Index below zero) is deleted outright, since
		/// the native list has nothing to remove. An entry with a native position becomes a
		/// tombstone with its value cleared, so GetModifications can report the position. Returns
		/// false for an empty dictionary, an unknown key or an already removed key.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Removes the value with the specified key.")]
		public bool Remove(string key) {
			if (Count <= 0)
				return false;
			StateParameter v;
			if (!_dict.TryGetValue(key, out v))
				return false;
			if (v.State == ParameterState.Removed)
				return false;
			if (v.Index < 0)
				return _dict.Remove(key);
			v.State = ParameterState.Removed;
			v.Value = default(HtmlParameter);
			_removedCount++;
			return true;
        }

		/// <summary>
		/// Counts live entries only; for example, 5 entries in the map with 2 tombstones gives 3.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Gets the number of key/value pairs contained.")]
		public int Count {
			get {
				return _dict.Count - _removedCount;
			}
		}

		bool ICollection<KeyValuePair<string, HtmlParameter>>.IsReadOnly {
			get { return false;}
		}

		/// <summary>
		/// Matches only when the key is live and its stored value Equals the pair's value.
		/// </summary>
		bool ICollection<KeyValuePair<string, HtmlParameter>>.Contains(KeyValuePair<string, HtmlParameter> item) {
			if (Count <= 0)
				return false;
			StateParameter v;
			if (!_dict.TryGetValue(item.Key, out v))
				return false;
			if (v.State == ParameterState.Removed)
				return false;
			return item.Value.Equals(v.Value);
		}

		void ICollection<KeyValuePair<string, HtmlParameter>>.Add(KeyValuePair<string, HtmlParameter> item) {
			Add(item.Key, item.Value);
        }

		/// <summary>
		/// Managed-only entries are deleted from the map and native entries become tombstones.
		/// After Clear, Count is zero, but GetModifications still lists every native position for
		/// removal.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Removes all keys and values.")]
		public void Clear() {
			if (Count <= 0)
				return;
			int numToRemove = 0;
			string[] toRemove = null;
			foreach (KeyValuePair<string, StateParameter> item in _dict) {
				if (item.Value.State != ParameterState.Removed) {
					// Keys are collected here and deleted after the loop, because removing from a
					// Dictionary while enumerating it throws. Changing State inside the loop is
					// allowed, since it changes the StateParameter object and not the map.
					if (item.Value.Index < 0) {
						if (toRemove == null)
							toRemove = new string[Count];
						toRemove[numToRemove] = item.Key;
						numToRemove++;
					} else {
						item.Value.State = ParameterState.Removed;
						_removedCount++;
					}
				}
			}
			for (int i = 0; i < numToRemove; i++)
				_dict.Remove(toRemove[i]);
        }

		/// <summary>
		/// Works like Remove(key), but only when the stored value Equals the pair's value; on a
		/// mismatch the entry is left untouched.
		/// </summary>
		bool ICollection<KeyValuePair<string, HtmlParameter>>.Remove(KeyValuePair<string, HtmlParameter> item) {
			if (Count <= 0)
				return false;
			StateParameter v;
			if (!_dict.TryGetValue(item.Key, out v))
				return false;
			if (v.State == ParameterState.Removed || !item.Value.Equals(v.Value))
				return false;
			if (v.Index < 0)
				return _dict.Remove(item.Key);
			v.State = ParameterState.Removed;
			v.Value = default(HtmlParameter);
			_removedCount++;
			return true;
        }

		/// <summary>
		/// Writes live pairs only, in map order. The length check uses the live Count; for example,
		/// an array of length 5 with arrayIndex 3 fails when Count is 3, because 3 + 3 &gt; 5.
		/// </summary>
		void ICollection<KeyValuePair<string, HtmlParameter>>.CopyTo(KeyValuePair<string, HtmlParameter>[] array, int arrayIndex) {
			if (array == null)
				throw new ArgumentNullException("array");
			if (arrayIndex < 0 || arrayIndex > array.Length)
				throw new ArgumentOutOfRangeException("arrayIndex");
			if (arrayIndex + Count > array.Length)
				throw new ArgumentException("Destination array is not long enough to copy all the items in the collection. Check array index and length.");
			if (Count <= 0)
				return;
			foreach (KeyValuePair<string, StateParameter> item in _dict) {
				if (item.Value.State != ParameterState.Removed) {
					array[arrayIndex] = new KeyValuePair<string, HtmlParameter>(item.Key, item.Value.Value);
					arrayIndex++;
				}
			}
        }

		bool IDictionary.IsFixedSize {
			get { return false; }
		}

		bool IDictionary.IsReadOnly {
			get { return false; }
		}

		ICollection IDictionary.Keys {
			get { return Keys; }
		}

		ICollection IDictionary.Values {
			get { return Values; }
		}

		/// <summary>
		/// Follows the non-generic convention: the getter returns null for a missing key, a
		/// tombstone or a key that is not a string, and throws only on a null key. The setter
		/// rejects non-string keys and non-HtmlParameter values, then goes through the typed
		/// indexer so that state tracking applies.
		/// </summary>
		object IDictionary.this[object key] {
			get {
				string keyAsString = key as string;
				if (keyAsString == null) {
					if (key == null)
						throw new ArgumentNullException("key");
					return null;
				}
				StateParameter v;
				if (!_dict.TryGetValue(keyAsString, out v))
					return null;
				if (v.State == ParameterState.Removed)
					return null;
				return v.Value;
			}
			set {
				string keyAsString = key as string;
				if (keyAsString == null) {
					if (key == null)
						throw new ArgumentNullException("key");
					throw new ArgumentException(string.Format("The value \"{0}\" is not of type \"{1}\" and cannot be used in \"{2}\".", key, typeof(string), typeof(HtmlParameterDictionary)), "key");	
				}
				if (!(value is HtmlParameter))
					throw new ArgumentException(string.Format("The value \"{0}\" is not of type \"{1}\" and cannot be used in \"{2}\".", value, typeof(HtmlParameter), typeof(HtmlParameterDictionary)), "value");
				this[keyAsString] = (HtmlParameter)value;
			}
		}

		/// <summary>
		/// A key that is not a string simply reports false; only null throws.
		/// </summary>
		bool IDictionary.Contains(object key) {
			string keyAsString = key as string;
			if (keyAsString == null) {
				if (key == null)
					throw new ArgumentNullException("key");
				return false;
			}
			return ContainsKey(keyAsString);
		}

		/// <summary>
		/// Checks types as the indexer setter does, then calls the typed Add, so a duplicate live
		/// key still throws.
		/// </summary>
		void IDictionary.Add(object key, object value) {
			string keyAsString = key as string;
			if (keyAsString == null) {
				if (key == null)
					throw new ArgumentNullException("key");
				throw new ArgumentException(string.Format("The value \"{0}\" is not of type \"{1}\" and cannot be used in \"{2}\".", key, typeof(string), typeof(HtmlParameterDictionary)), "key");
			}
			if (!(value is HtmlParameter))
				throw new ArgumentException(string.Format("The value \"{0}\" is not of type \"{1}\" and cannot be used in \"{2}\".", value, typeof(HtmlParameter), typeof(HtmlParameterDictionary)), "value");
			Add(keyAsString, (HtmlParameter)value);
		}

		/// <summary>
		/// A key that is not a string is ignored; only null throws.
		/// </summary>
		void IDictionary.Remove(object key) {
			string keyAsString = key as string;
			if (keyAsString == null) {
				if (key == null)
					throw new ArgumentNullException("key");
				return;
			}
			Remove(keyAsString);
		}

		bool ICollection.IsSynchronized {
			get { return false; }
		}

		/// <summary>
		/// The dictionary itself is the sync root, and the key and value views return this same
		/// object.
		/// </summary>
		object ICollection.SyncRoot {
			get { return this; }
		}

		/// <summary>
		/// Uses Array.SetValue, so the target's element type must accept a boxed KeyValuePair.
		/// Tombstones are skipped, as in the generic copy.
		/// </summary>
		void ICollection.CopyTo(Array array, int index) {
			if (array == null)
				throw new ArgumentNullException("array");
			if (index < 0 || index > array.Length)
				throw new ArgumentOutOfRangeException("index");
			if (index + Count > array.Length)
				throw new ArgumentException("Destination array is not long enough to copy all the items in the collection. Check array index and length.");
			if (_dict.Count <= 0)
				return;
			foreach (KeyValuePair<string, StateParameter> item in _dict) {
				if (item.Value.State != ParameterState.Removed) {
					array.SetValue(new KeyValuePair<string, HtmlParameter>(item.Key, item.Value.Value), index);
					index++;
				}
			}
        }

		/// <summary>
		/// Wraps a lazy iterator that walks the backing map and skips tombstones. Adding or
		/// deleting map entries during enumeration makes the underlying Dictionary enumerator throw
		/// on the next step.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Returns an enumerator that iterates through the HtmlParameterDictionary.")]
		public Enumerator GetEnumerator() {
			return new Enumerator(GetEnumerator(_dict));
		}

		private static IEnumerator<KeyValuePair<string, HtmlParameter>> GetEnumerator(Dictionary<string, StateParameter> dict) {
			foreach (KeyValuePair<string, StateParameter> item in dict) {
				if (item.Value.State != ParameterState.Removed)
					yield return new KeyValuePair<string, HtmlParameter>(item.Key, item.Value.Value);
			}
		}

		IEnumerator<KeyValuePair<string, HtmlParameter>> IEnumerable<KeyValuePair<string, HtmlParameter>>.GetEnumerator() {
			return GetEnumerator();
		}

		/// <summary>
		/// The non-generic paths return the same struct, whose object Current yields a
		/// DictionaryEntry.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		IDictionaryEnumerator IDictionary.GetEnumerator() {
			return GetEnumerator();
		}

		/// <summary>
		/// The numeric values are shared with HtmlParameterStruct.State through plain casts
		/// (Unchanged 0, Removed 1, Added 2, Modified 3), so reordering the members changes how
		/// native states are read and written.
		/// </summary>
		private enum ParameterState {
			Unchanged,
			Removed,
			Added,
			Modified
		}

		/// <summary>
		/// A reference type, so an instance fetched with TryGetValue can be changed in place and
		/// the map sees the change. Index is -1 for an entry created in managed code and a native
		/// position otherwise.
		/// </summary>
		private sealed class StateParameter {
			public ParameterState State;
			public int Index;
			public HtmlParameter Value;

			/// <summary>
			/// Builds a tombstone for a removed native entry at the given position, with no value.
			/// </summary>
			public StateParameter(int index) {
				State = ParameterState.Removed;
				Index = index;
			}

			/// <summary>
			/// Copies the state, index and value from a native struct.
			/// </summary>
			public StateParameter(ABCpdf8.Internal.HtmlParameterStruct v) {
				State = (ParameterState)v.State;
				Index = v.Index;
				Value = new HtmlParameter(v);
			}

			/// <summary>
			/// Entry created in managed code: Added, with no native position.
			/// </summary>
			public StateParameter(HtmlParameter v) {
				State = ParameterState.Added;
				Index = -1;
				Value = v;
			}

			/// <summary>
			/// Turns an existing entry into a tombstone at the given position and clears its value.
			/// </summary>
			public void Assign(int index) {
				State = ParameterState.Removed;
				Index = index;
				Value = default(HtmlParameter);
			}

			/// <summary>
			/// Overwrites an entry with a later duplicate struct of the same name.
			/// </summary>
			public void Assign(ABCpdf8.Internal.HtmlParameterStruct v) {
				State = (ParameterState)v.State;
				Index = v.Index;
				Value = new HtmlParameter(v);
			}

			/// <summary>
			/// Passes the state as an int, the index and the given name to HtmlParameter.ToStruct.
			/// </summary>
			public ABCpdf8.Internal.HtmlParameterStruct ToStruct(string name) {
				return Value.ToStruct((int)State, Index, name);
			}
		}

		/// <summary>
		/// Read-only live view over the parent's keys. It reads the parent's private map directly,
		/// skips tombstones, and every member that would change it throws NotSupportedException.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The collection of parameter names in a HtmlParameterDictionary.")]
		public sealed class KeyCollection : ICollection<string>, ICollection {

			private const string _modifying = "Mutating a key collection derived from a dictionary is not allowed.";
			private HtmlParameterDictionary _dict;

			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Initializes a new instance that reflects the keys in the specified HtmlParameterDictionary.")]
			public KeyCollection(HtmlParameterDictionary dictionary) {
				_dict = dictionary;
			}

			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Gets the number of elements contained.")]
			public int Count {
				get {
					return _dict.Count;
				}
			}

			bool ICollection<string>.IsReadOnly {
				get { return true; }
			}

			bool ICollection.IsSynchronized {
				get { return false; }
			}

			object ICollection.SyncRoot {
				get { return ((ICollection)_dict).SyncRoot; }
			}

			bool ICollection<string>.Contains(string item) {
				return _dict.ContainsKey(item);
			}

			void ICollection<string>.Clear() {
				throw new NotSupportedException(_modifying);
			}

			void ICollection<string>.Add(string item) {
				throw new NotSupportedException(_modifying);
			}

			bool ICollection<string>.Remove(string item) {
				throw new NotSupportedException(_modifying);
			}

			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Copies the HtmlParameterDictionary.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
			public void CopyTo(string[] array, int arrayIndex) {
				if (array == null)
					throw new ArgumentNullException("array");
				if (arrayIndex < 0 || arrayIndex > array.Length)
					throw new ArgumentOutOfRangeException("arrayIndex");
				if (arrayIndex + _dict.Count > array.Length)
					throw new ArgumentException("Destination array is not long enough to copy all the items in the collection. Check array index and length.");
				if (_dict.Count <= 0)
					return;
				foreach (var item in _dict._dict) {
					if (item.Value.State != ParameterState.Removed) {
						array[arrayIndex] = item.Key;
						arrayIndex++;
					}
				}
			}

			void ICollection.CopyTo(Array array, int index) {
				if (array == null)
					throw new ArgumentNullException("array");
				if (index < 0 || index > array.Length)
					throw new ArgumentOutOfRangeException("index");
				if (index + _dict.Count > array.Length)
					throw new ArgumentException("Destination array is not long enough to copy all the items in the collection. Check array index and length.");
				if (_dict.Count <= 0)
					return;
				foreach (var item in _dict._dict) {
					if (item.Value.State != ParameterState.Removed) {
						array.SetValue(item.Key, index);
						index++;
					}
				}
			}

			/// <summary>
			/// Wraps a lazy iterator, so keys are read as the caller advances rather than copied up
			/// front.
			/// </summary>
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Returns an enumerator that iterates through the HtmlParameterDictionary.KeyCollection.")]
			public Enumerator GetEnumerator() {
				return new Enumerator(GetEnumerator(_dict._dict));
			}

			private static IEnumerator<string> GetEnumerator(Dictionary<string, StateParameter> dict) {
				foreach (KeyValuePair<string, StateParameter> item in dict) {
					if (item.Value.State != ParameterState.Removed)
						yield return item.Key;
				}
			}

			IEnumerator<string> IEnumerable<string>.GetEnumerator() {
				return GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator() {
				return GetEnumerator();
			}

			/// <summary>
			/// Thin wrapper over the iterator. Reset is passed through, and an iterator written
			/// with yield throws NotSupportedException on Reset.
			/// </summary>
			[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Enumerates the elements of a HtmlParameterDictionary.KeyCollection.")]
			public struct Enumerator : IEnumerator<string> {

				private IEnumerator<string> _enumerator;

				internal Enumerator(IEnumerator<string> enumerator) {
					_enumerator = enumerator;
				}

				[System.ComponentModel.Category("Settings")]
				[System.ComponentModel.Description("Releases all resources used by the HtmlParameterDictionary.KeyCollection.Enumerator.")]
				public void Dispose() {
					_enumerator.Dispose();
				}

				[System.ComponentModel.Category("Settings")]
				[System.ComponentModel.Description("Gets the element at the current position of the enumerator.")]
				public string Current {
					get {
						return _enumerator.Current;
					}
				}

				[System.ComponentModel.Category("Settings")]
				[System.ComponentModel.Description("Advances the enumerator to the next element of the HtmlParameterDictionary.KeyCollection.")]
				public bool MoveNext() {
					return _enumerator.MoveNext();
				}

				object IEnumerator.Current {
					get {
						return _enumerator.Current;
					}
				}

				void IEnumerator.Reset() {
					_enumerator.Reset();
				}
			}

		}

		/// <summary>
		/// Live read-only view over values, built like KeyCollection. Contains goes through the
		/// parent's ContainsValue, which checks the entries one by one.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The collection of parameter values in a HtmlParameterDictionary.")]
		public sealed class ValueCollection : ICollection<HtmlParameter>, ICollection {

			private const string _modifying = "Mutating a value collection derived from a dictionary is not allowed.";
			private HtmlParameterDictionary _dict;

			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Initializes a new instance that reflects the values in the specified HtmlParameterDictionary.")]
			public ValueCollection(HtmlParameterDictionary dictionary) {
				_dict = dictionary;
			}

			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Gets the number of elements contained.")]
			public int Count {
				get {
					return _dict.Count;
				}
			}

			bool ICollection<HtmlParameter>.IsReadOnly {
				get { return true; }
			}

			bool ICollection.IsSynchronized {
				get { return false; }
			}

			object ICollection.SyncRoot {
				get { return ((ICollection)_dict).SyncRoot; }
			}

			bool ICollection<HtmlParameter>.Contains(HtmlParameter item) {
				return _dict.ContainsValue(item);
			}

			void ICollection<HtmlParameter>.Clear() {
				throw new NotSupportedException(_modifying);
			}

			void ICollection<HtmlParameter>.Add(HtmlParameter item) {
				throw new NotSupportedException(_modifying);
			}

			bool ICollection<HtmlParameter>.Remove(HtmlParameter item) {
				throw new NotSupportedException(_modifying);
			}

			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Copies the HtmlParameterDictionary.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
			public void CopyTo(HtmlParameter[] array, int arrayIndex) {
				if (array == null)
					throw new ArgumentNullException("array");
				if (arrayIndex < 0 || arrayIndex > array.Length)
					throw new ArgumentOutOfRangeException("arrayIndex");
				if (arrayIndex + _dict.Count > array.Length)
					throw new ArgumentException("Destination array is not long enough to copy all the items in the collection. Check array index and length.");
				if (_dict.Count <= 0)
					return;
				// Values are written in map order, which matches the key order KeyCollection gives
				// while the map is not changed.
				foreach (var item in _dict._dict.Values) {
					if (item.State != ParameterState.Removed) {
						array[arrayIndex] = item.Value;
						arrayIndex++;
					}
				}
			}

			void ICollection.CopyTo(Array array, int index) {
				if (array == null)
					throw new ArgumentNullException("array");
				if (index < 0 || index > array.Length)
					throw new ArgumentOutOfRangeException("index");
				if (index + _dict.Count > array.Length)
					throw new ArgumentException("Destination array is not long enough to copy all the items in the collection. Check array index and length.");
				if (_dict.Count <= 0)
					return;
				foreach (var item in _dict._dict.Values) {
					if (item.State != ParameterState.Removed) {
						array.SetValue(item.Value, index);
						index++;
					}
				}
			}

			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Returns an enumerator that iterates through the HtmlParameterDictionary.ValueCollection.")]
			public Enumerator GetEnumerator() {
				return new Enumerator(GetEnumerator(_dict._dict));
			}

			private static IEnumerator<HtmlParameter> GetEnumerator(Dictionary<string, StateParameter> dict) {
				foreach (StateParameter item in dict.Values) {
					if (item.State != ParameterState.Removed)
						yield return item.Value;
				}
			}

			IEnumerator<HtmlParameter> IEnumerable<HtmlParameter>.GetEnumerator() {
				return GetEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator() {
				return GetEnumerator();
			}

			/// <summary>
			/// Thin wrapper over the value iterator, with the same Reset behaviour as the key
			/// enumerator.
			/// </summary>
			[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Enumerates the elements of a HtmlParameterDictionary.ValueCollection.")]
			public struct Enumerator : IEnumerator<HtmlParameter> {

				private IEnumerator<HtmlParameter> _enumerator;

				internal Enumerator(IEnumerator<HtmlParameter> enumerator) {
					_enumerator = enumerator;
				}

				[System.ComponentModel.Category("Settings")]
				[System.ComponentModel.Description("Releases all resources used by the HtmlParameterDictionary.ValueCollection.Enumerator.")]
				public void Dispose() {
					_enumerator.Dispose();
				}

				[System.ComponentModel.Category("Settings")]
				[System.ComponentModel.Description("Gets the element at the current position of the enumerator.")]
				public HtmlParameter Current {
					get {
						return _enumerator.Current;
					}
				}

				[System.ComponentModel.Category("Settings")]
				[System.ComponentModel.Description("Advances the enumerator to the next element of the HtmlParameterDictionary.ValueCollection.")]
				public bool MoveNext() {
					return _enumerator.MoveNext();
				}

				object IEnumerator.Current {
					get {
						return _enumerator.Current;
					}
				}

				void IEnumerator.Reset() {
					_enumerator.Reset();
				}
			}
		}

		/// <summary>
		/// The typed Current returns the KeyValuePair. The non-generic Current and Entry both build
		/// a DictionaryEntry, which is what non-generic IDictionary callers expect when they
		/// enumerate.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Enumerates the elements of a HtmlParameterDictionary.")]
		public struct Enumerator : IEnumerator<KeyValuePair<string, HtmlParameter>>, IDictionaryEnumerator {

			private IEnumerator<KeyValuePair<string, HtmlParameter>> _enumerator;

			internal Enumerator(IEnumerator<KeyValuePair<string, HtmlParameter>> enumerator) {
				_enumerator = enumerator;
			}

			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Releases all resources used by the HtmlParameterDictionary.Enumerator.")]
			public void Dispose() {
				_enumerator.Dispose();
			}

			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Gets the element at the current position of the enumerator.")]
			public KeyValuePair<string, HtmlParameter> Current {
				get {
					return _enumerator.Current;
				}
			}

			[System.ComponentModel.Category("Settings")]
			[System.ComponentModel.Description("Advances the enumerator to the next element of the HtmlParameterDictionary.")]
			public bool MoveNext() {
				return _enumerator.MoveNext();
			}

			object IEnumerator.Current {
				get {
					KeyValuePair<string, HtmlParameter> current = _enumerator.Current;
					return new DictionaryEntry(current.Key, current.Value);
				}
			}

			DictionaryEntry IDictionaryEnumerator.Entry {
				get {
					KeyValuePair<string, HtmlParameter> current = _enumerator.Current;
					return new DictionaryEntry(current.Key, current.Value);
				}
			}

			void IEnumerator.Reset() {
				_enumerator.Reset();
			}

			/// <summary>
			/// Key and Value read straight from the current pair without building a
			/// DictionaryEntry.
			/// </summary>
			object IDictionaryEnumerator.Key {
				get {
					return _enumerator.Current.Key;
				}
			}

			object IDictionaryEnumerator.Value {
				get {
					return _enumerator.Current.Value;
				}
			}
		}
	}
}
