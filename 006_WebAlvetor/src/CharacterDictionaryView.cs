/*
 * Presents a dictionary whose values are of type T2 as a read-only dictionary of chars, converting
 * each stored value through an ICharacterRangeMap. Entries whose value the map cannot convert are
 * left out of enumeration, copying and the count, while keys still come straight from the source.
 * Every mutating member throws NotSupportedException, and lookups, membership tests and copies
 * walk the source and convert on the fly. The nested value collection and enumerator adapter read
 * the same source and map fields, so they stay in step with the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
#nullable disable

	/// <summary>
	/// The T0 constraint requires both the generic and the non-generic dictionary interfaces, which
	/// lets the non-generic Keys and SyncRoot members cast the stored source.
	/// </summary>
	internal sealed class CharacterDictionaryView<T0, T1, T2> : IDictionary<T1, char>, ICollection<KeyValuePair<T1, char>>, IEnumerable<KeyValuePair<T1, char>>, IEnumerable, IDictionary, ICollection where T0 : class, IDictionary<T1, T2>, IDictionary
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly IDictionary<T1, T2> dictionary;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly ICharacterRangeMap<T2> characterMap;

		/// <summary>
		/// Cached number of source entries the map does not know; -1 means it has not been computed
		/// yet.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int unmappedCount;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private CharValueCollection values;

		public CharacterDictionaryView(T0 source, ICharacterRangeMap<T2> map)
		{
			dictionary = source;
			unmappedCount = -1;
			characterMap = map;
		}

		public bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		public int Count
		{
			get
			{
				// The unmapped tally is computed on the first Count read and then kept, so later
				// reads reuse it. Example: 10 entries with 3 unknown to the map gives Count 7.
				if (unmappedCount < 0)
				{
					int count = 0;
					foreach (KeyValuePair<T1, T2> entry in dictionary)
					{
						if (!characterMap.IsKnown(entry.Value))
						{
							count++;
						}
					}
					unmappedCount = count;
				}
				return dictionary.Count - unmappedCount;
			}
		}

		public char this[T1 key]
		{
			get
			{
				// The key is looked up in the source first; a stored value with no char mapping
				// then throws KeyNotFoundException with the key in its message.
				T2 value = dictionary[key];
				char result;
				if (!characterMap.TryGetChar(value, out result))
				{
					string prefix = ManifestStrings.ResolveString(-42301946);
					T1 missing = key;
					throw new KeyNotFoundException(prefix + ((missing != null) ? missing.ToString() : null) + ManifestStrings.ResolveString(-42301848));
				}
				return result;
			}
			set
			{
				throw new NotSupportedException(ManifestStrings.ResolveString(-42303162));
			}
		}

		public ICollection<T1> Keys
		{
			get
			{
				// These are the source's own keys, so a key whose value has no char mapping still
				// appears here even though its pair is never enumerated.
				return dictionary.Keys;
			}
		}

		public ICollection<char> Values
		{
			get
			{
				return values ?? (values = new CharValueCollection(this));
			}
		}

		public void Clear()
		{
			throw new NotSupportedException(ManifestStrings.ResolveString(-42303162));
		}

		public bool Contains(KeyValuePair<T1, char> pair)
		{
			// Surrogate halves are rejected before the char is mapped back to a T2 with MapIndex;
			// the pair is then checked against the source in its stored form.
			return !char.IsSurrogate(pair.Value) && dictionary.Contains(new KeyValuePair<T1, T2>(pair.Key, characterMap.MapIndex(pair.Value)));
		}

		public bool ContainsKey(T1 key)
		{
			// Scans every entry instead of asking the source, so cost grows with its size; a null
			// key matches only an entry whose key is null, and other keys use the default equality
			// comparer.
			if (key == null)
			{
				foreach (KeyValuePair<T1, T2> entry in dictionary)
				{
					if (entry.Key == null)
					{
						return true;
					}
				}
			}
			else if (typeof(T1).IsValueType)
			{
				foreach (KeyValuePair<T1, T2> entry in dictionary)
				{
					if (EqualityComparer<T1>.Default.Equals(entry.Key, key))
					{
						return true;
					}
				}
			}
			else
			{
				EqualityComparer<T1> comparer = EqualityComparer<T1>.Default;
				foreach (KeyValuePair<T1, T2> entry in dictionary)
				{
					if (comparer.Equals(entry.Key, key))
					{
						return true;
					}
				}
			}
			return false;
		}

		public bool ContainsCharValue(char value)
		{
			// Surrogate chars never match. Otherwise the char is mapped back to T2 and every
			// stored value is compared with it, null against null and others with the default
			// comparer.
			if (char.IsSurrogate(value))
			{
				return false;
			}
			T2 mapped = characterMap.MapIndex(value);
			if (mapped == null)
			{
				foreach (KeyValuePair<T1, T2> entry in dictionary)
				{
					if (entry.Value == null)
					{
						return true;
					}
				}
			}
			else if (typeof(T2).IsValueType)
			{
				foreach (KeyValuePair<T1, T2> entry in dictionary)
				{
					if (EqualityComparer<T2>.Default.Equals(entry.Value, mapped))
					{
						return true;
					}
				}
			}
			else
			{
				EqualityComparer<T2> comparer = EqualityComparer<T2>.Default;
				foreach (KeyValuePair<T1, T2> entry in dictionary)
				{
					if (comparer.Equals(entry.Value, mapped))
					{
						return true;
					}
				}
			}
			return false;
		}

		public bool TryGetValue(T1 key, out char value)
		{
			T2 stored;
			// An absent key gives '\0' and false; a present key whose value cannot be mapped also
			// returns false, with the out value set by TryGetChar.
			if (!dictionary.TryGetValue(key, out stored))
			{
				value = '\0';
				return false;
			}
			return characterMap.TryGetChar(stored, out value);
		}

		public void Add(T1 key, char value)
		{
			throw new NotSupportedException(ManifestStrings.ResolveString(-42303162));
		}

		public void Add(KeyValuePair<T1, char> pair)
		{
			throw new NotSupportedException(ManifestStrings.ResolveString(-42303162));
		}

		public bool Remove(T1 key)
		{
			throw new NotSupportedException(ManifestStrings.ResolveString(-42303162));
		}

		public bool Remove(KeyValuePair<T1, char> pair)
		{
			throw new NotSupportedException(ManifestStrings.ResolveString(-42303162));
		}

		public void CopyTo(KeyValuePair<T1, char>[] array, int index)
		{
			if (array == null)
			{
				throw new ArgumentNullException(ManifestStrings.ResolveString(-42301711));
			}
			// Room is checked against the mapped Count, not the source size: an array of length 5
			// with index 2 accepts up to 3 mapped entries.
			if (index < 0 || array.Length - index < Count)
			{
				throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42301748), index, ManifestStrings.ResolveString(-42046519));
			}
			int position = index;
			// Unmapped entries are skipped, so the written pairs stay contiguous from index.
			foreach (KeyValuePair<T1, T2> item in dictionary)
			{
				if (characterMap.TryGetChar(item.Value, out var mapped))
				{
					array[position++] = new KeyValuePair<T1, char>(item.Key, mapped);
				}
			}
		}

		public IEnumerator<KeyValuePair<T1, char>> GetEnumerator()
		{
			foreach (KeyValuePair<T1, T2> item in dictionary)
			{
				if (characterMap.TryGetChar(item.Value, out var mapped))
				{
					yield return new KeyValuePair<T1, char>(item.Key, mapped);
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		bool IDictionary.IsFixedSize
		{
			get
			{
				return true;
			}
		}

		ICollection IDictionary.Keys
		{
			get
			{
				return ((IDictionary)dictionary).Keys;
			}
		}

		ICollection IDictionary.Values
		{
			get
			{
				return values ?? (values = new CharValueCollection(this));
			}
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				return false;
			}
		}

		object ICollection.SyncRoot
		{
			get
			{
				return ((ICollection)dictionary).SyncRoot;
			}
		}

		object IDictionary.this[object key]
		{
			get
			{
				// Through this non-generic indexer a missing key, an unmappable value or a key of
				// another type returns null instead of throwing; only a null key throws, because
				// null never passes the T1 type test.
				if (key is T1)
				{
					T1 typedKey = (T1)key;
					if (dictionary.TryGetValue(typedKey, out var value) && characterMap.TryGetChar(value, out var result))
					{
						return result;
					}
				}
				else if (key == null)
				{
					throw new ArgumentNullException(ManifestStrings.ResolveString(-42301733));
				}
				return null;
			}
			set
			{
				throw new NotSupportedException(ManifestStrings.ResolveString(-42303162));
			}
		}

		bool IDictionary.Contains(object key)
		{
			// Keys of the right type go to the typed linear scan; other non-null types just give
			// false.
			if (key is T1)
			{
				T1 typedKey = (T1)key;
				return ContainsKey(typedKey);
			}
			if (key == null)
			{
				throw new ArgumentNullException(ManifestStrings.ResolveString(-42301738));
			}
			return false;
		}

		void IDictionary.Add(object k, object v)
		{
			throw new NotSupportedException(ManifestStrings.ResolveString(-42303162));
		}

		void IDictionary.Remove(object k)
		{
			throw new NotSupportedException(ManifestStrings.ResolveString(-42303162));
		}

		void ICollection.CopyTo(Array array, int index)
		{
			if (array == null)
			{
				throw new ArgumentNullException(ManifestStrings.ResolveString(-42301651));
			}
			if (array.Rank != 1)
			{
				throw new ArgumentException(ManifestStrings.ResolveString(-42303078));
			}
			if (array.GetLowerBound(0) != 0)
			{
				throw new ArgumentException(ManifestStrings.ResolveString(-42302987));
			}
			if (index < 0 || array.Length - index < Count)
			{
				throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42301640), index, ManifestStrings.ResolveString(-42046519));
			}
			int num = index;
			// A DictionaryEntry array is filled directly; any other array gets boxed KeyValuePair
			// values, and an element type that cannot hold them turns ArrayTypeMismatchException
			// into ArgumentException.
			if (array is DictionaryEntry[] entries)
			{
				foreach (KeyValuePair<T1, T2> item in dictionary)
				{
					if (characterMap.TryGetChar(item.Value, out var v))
					{
						entries[num++] = new DictionaryEntry(item.Key, v);
					}
				}
				return;
			}
			try
			{
				foreach (KeyValuePair<T1, T2> item2 in dictionary)
				{
					if (characterMap.TryGetChar(item2.Value, out var mapped))
					{
						array.SetValue(new KeyValuePair<T1, char>(item2.Key, mapped), num++);
					}
				}
			}
			catch (ArrayTypeMismatchException)
			{
				throw new ArgumentException(ManifestStrings.ResolveString(-42301915));
			}
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			// Wraps a fresh typed enumerator, so the same mapped-only entries are produced.
			return new DictionaryEntryEnumerator(GetEnumerator());
		}

		/// <summary>
		/// Adapts the typed pair enumerator to IDictionaryEnumerator; Current gives the boxed
		/// DictionaryEntry.
		/// </summary>
		private sealed class DictionaryEntryEnumerator : IDictionaryEnumerator, IEnumerator
		{
			/// <summary>
			/// Typed enumerator that Key, Value and Entry all read through its Current.
			/// </summary>
			private IEnumerator<KeyValuePair<T1, char>> inner;

			public DictionaryEntryEnumerator(IEnumerator<KeyValuePair<T1, char>> enumerator)
			{
				inner = enumerator;
			}

			public object Current
			{
				get
				{
					return Entry;
				}
			}

			public object Key
			{
				get
				{
					return inner.Current.Key;
				}
			}

			public object Value
			{
				get
				{
					return inner.Current.Value;
				}
			}

			public DictionaryEntry Entry
			{
				get
				{
					KeyValuePair<T1, char> keyValuePair = inner.Current;
					return new DictionaryEntry(keyValuePair.Key, keyValuePair.Value);
				}
			}

			public bool MoveNext()
			{
				return inner.MoveNext();
			}

			public void Reset()
			{
				inner.Reset();
			}
		}

		/// <summary>
		/// Read-only collection of the mapped chars; it holds no data of its own and reads the
		/// owner's source and map each time.
		/// </summary>
		internal sealed class CharValueCollection : ICollection<char>, IEnumerable<char>, IEnumerable, ICollection
		{
			private CharacterDictionaryView<T0, T1, T2> owner;

			public CharValueCollection(CharacterDictionaryView<T0, T1, T2> view)
			{
				owner = view;
			}

			public bool IsReadOnly
			{
				get
				{
					return true;
				}
			}

			public int Count
			{
				get
				{
					return owner.Count;
				}
			}

			public void Clear()
			{
				throw new NotSupportedException(ManifestStrings.ResolveString(-42303162));
			}

			public bool Contains(char value)
			{
				// Delegates to the owner's value scan, so surrogates never match.
				return owner.ContainsCharValue(value);
			}

			public void Add(char k)
			{
				throw new NotSupportedException(ManifestStrings.ResolveString(-42303162));
			}

			public bool Remove(char k)
			{
				throw new NotSupportedException(ManifestStrings.ResolveString(-42303162));
			}

			public void CopyTo(char[] array, int index)
			{
				if (array == null)
				{
					throw new ArgumentNullException(ManifestStrings.ResolveString(-42301819));
				}
				if (index < 0 || array.Length - index < Count)
				{
					throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42301808), index, ManifestStrings.ResolveString(-42046519));
				}
				int position = index;
				// Reads the owner's private fields directly and writes mapped chars contiguously,
				// as the owner's CopyTo does.
				foreach (KeyValuePair<T1, T2> item in owner.dictionary)
				{
					if (owner.characterMap.TryGetChar(item.Value, out var mapped))
					{
						array[position++] = mapped;
					}
				}
			}

			public IEnumerator<char> GetEnumerator()
			{
				foreach (KeyValuePair<T1, T2> item in owner.dictionary)
				{
					if (owner.characterMap.TryGetChar(item.Value, out var mapped))
					{
						yield return mapped;
					}
				}
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			bool ICollection.IsSynchronized
			{
				get
				{
					return false;
				}
			}

			object ICollection.SyncRoot
			{
				get
				{
					return ((ICollection)owner.dictionary).SyncRoot;
				}
			}

			void ICollection.CopyTo(Array array, int index)
			{
				if (array is char[] chars)
				{
					CopyTo(chars, index);
				}
				if (array == null)
				{
					throw new ArgumentNullException(ManifestStrings.ResolveString(-42301713));
				}
				if (array.Rank != 1)
				{
					throw new ArgumentException(ManifestStrings.ResolveString(-42303078));
				}
				if (array.GetLowerBound(0) != 0)
				{
					throw new ArgumentException(ManifestStrings.ResolveString(-42302987));
				}
				if (index < 0 || array.Length - index < Count)
				{
					throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42301702), index, ManifestStrings.ResolveString(-42046519));
				}
				// Each char is boxed into the array through SetValue; an element type that cannot
				// hold it is reported as ArgumentException.
				int num = index;
				try
				{
					foreach (KeyValuePair<T1, T2> item in owner.dictionary)
					{
						if (owner.characterMap.TryGetChar(item.Value, out var value))
						{
							array.SetValue(value, num++);
						}
					}
				}
				catch (ArrayTypeMismatchException)
				{
					throw new ArgumentException(ManifestStrings.ResolveString(-42301915));
				}
			}
		}
	}
