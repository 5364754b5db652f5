using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

using WebAlvetor.IG;
using WebAlvetor.IG.Atoms;

// Dictionary

namespace WebAlvetor.IG.Elements {
	/// <summary>
	/// An IDictionary of type T
	/// </summary>
	[Serializable]
	[DebuggerDisplay("{DebugValue,nq}")]
	internal sealed partial class DictElement<T> : Element, IDictionary<string, T>, IDictionary where T:Element, new() {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private KeyCollection _keys;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ValueCollection2 _values;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<Atom,T> _cache = new Dictionary<Atom,T>();

		private Element.ElementFactory _storageMode;
		private bool _sorted;

		/// <summary>
		/// Initializes a new instance of the <see cref="DictElement&lt;T&gt;"/> class.
		/// </summary>
		public DictElement() {
			// Every instance is marked fixed as soon as it is constructed, before any other
			// constructor body runs.
			SetFixed(true);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DictElement&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="type">The type.</param>
		/// <exception cref="System.ArgumentException">Argument must specify a Dictionary Element</exception>
		public DictElement(Atom key, IndirectObject type) : this() {
			if(!Initialize(key, type)) throw new ArgumentException(ManifestStrings.ResolveString(-42071591)); //"Argument must specify a Dictionary Element"
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DictElement&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="type">The type.</param>
		public DictElement(IndirectObject type) : this() {
			if(!Initialize(type)) throw new ArgumentException(ManifestStrings.ResolveString(-42070523)); //"Argument must specify a Dictionary Element"
		}

		/// <summary>
		/// Wraps the specified element.
		/// </summary>
		/// <param name="e">The element.</param>
		/// <param name="mode">The creation mode.</param>
		public DictElement(Element e, CreateMode mode = CreateMode.DEFAULT) : this() {
			// EXCLUDE and INCLUDE set atom ownership explicitly; DEFAULT leaves it as the base
			// class sets it.
			if(mode == CreateMode.EXCLUDE) SetOwnsAtom(true);
			if(mode == CreateMode.INCLUDE) SetOwnsAtom(false);
			// The new dictionary joins the document of the given element so that values it creates
			// resolve against the same document.
			AttachDocument(e.GetDocument());
		}
		public override bool Initialize(Atom key, IndirectObject type) {
			if(!base.Initialize(key, type)) return false;
			// Reading succeeds only when the resolved atom is a dictionary; anything else is
			// rejected so the constructors can throw ArgumentException.
			if(!(GetAtom() is DictAtom)) return false;
			return true;
		}
		//
		// Core properties
		//

		internal Element.ElementFactory GetStorageMode() {
			return _storageMode;
		}

		/// <summary>
		/// The storage mode is only kept here; this class never reads it back except through
		/// GetStorageMode.
		/// </summary>
		internal void SetStorageMode(Element.ElementFactory a) {
			_storageMode = a;
		}

		/// <summary>
		/// Gets the <see cref="System.Type"/> of the contained <see cref="WebAlvetor.IG.Elements.Element"/>
		/// </summary>
		/// <value>The type.</value>
		public Type GetValueType() {
			return typeof(T);
		}

		/// <summary>
		/// The sorted flag is stored but does not change the enumeration order in this class, which
		/// follows the key list of the underlying atom.
		/// </summary>
		public bool IsSorted() {
			return _sorted;
		}

		public void SetSorted(bool a) {
			_sorted = a;
		}

		/// <summary>
		/// Internal use only.
		/// </summary>
		/// <param name="iterator">The iterator.</param>
		public override void Accept(ContentVisitor iterator) {
			try {
				// When BeginElement returns false the finally block still runs, so EndElement is
				// called even for a visit that never started and the visitor context is reset.
				if(iterator.BeginElement(this) ==false) return;

				// The base visit runs before the visitor is set as context, so only the child
				// values see this dictionary as the active visitor.
				base.Accept(iterator);

				// set context
				SetVisitor(iterator);

				// iterate values
				using(DictionaryEnumerator e=GetDictEnumerator()) while(e.MoveNext()) {
					// Null values are skipped so the visitor walks only entries that resolved to
					// an element; each value is re-wrapped by the indexer on every step.
					if(e.Current.Value!=null) e.Current.Value.Accept(iterator);
				}

			} catch(Exception ex) {
				// this guy must never throw
				iterator.ReportError(this,ex);
				return;

			} finally {
				// removes context
				SetVisitor(null);

				// notifies end
				iterator.EndElement(this);

			}
		}

		/// <summary>
		/// Builds a description of this dictionary from its value type and count.
		/// </summary>
		/// <returns>The description</returns>
		private string GetDescription() {
			string s=GetValueType().ToString();
			int i=s.LastIndexOf('.');
			// Example: "WebAlvetor.IG.Elements.Foo" is reduced to "Foo". For a nested or generic
			// type name the cut follows the last dot in the full text.
			if(i>=0) s=s.Substring(i+1);
			return ManifestStrings.ResolveString(-42070700) + s + ManifestStrings.ResolveString(-42061193) + Count.ToString() + ManifestStrings.ResolveString(-42070612);
		}

		/// <summary>
		/// The key view is created on first use and then reused. It reads the dictionary live, so
		/// it always reflects the current entries.
		/// </summary>
		public KeyCollection GetKeys() {
			if(_keys==null) {
				_keys = new KeyCollection(this);
				return _keys;
			} else {
				return _keys;
			}
		}

		/// <summary>
		/// The value view is created once and reused; its count and contents follow the dictionary
		/// live.
		/// </summary>
		public ValueCollection2 GetValues() {
			if(_values==null) {
				_values = new ValueCollection2(this);
				return _values;
			} else {
				return _values;
			}
		}

		public bool ContainsValue(T a) {
			using (ValueCollection2.ValueEnumerator e = GetValues().GetValueEnumerator()) {
				while (e.MoveNext()) {
					T value = e.Current;
					// Comparison calls Equals on the argument, so a null argument throws rather
					// than returning false.
					if(a.Equals(value)) return true;
				}
			}
			return false;
		}

		#region Explicit IDictionary Implementation

		ICollection<string> IDictionary<string, T>.Keys {
			get {
				return GetKeys();
			}
		}

		ICollection<T> IDictionary<string, T>.Values {
			get {
				return GetValues();
			}
		}

		public T this[string key] {
			get {
				T value;
				if(!TryGetValue(key,out value)) {
					throw new KeyNotFoundException(ManifestStrings.ResolveString(-42061408)); // Cannot use a key that does not exist.
				}
				return value;
			}
			set {
				// A null value is not checked and fails when GetAtomOrReference is called on it.
				if(key==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42012165)); //"Cannot use a null key."
				// The value is stored as its atom or a reference to it, so the dictionary keeps
				// the underlying object and not the element wrapper passed in.
				GetDictionary()[key]=value.GetAtomOrReference();
			}
		}

		public bool ContainsKey(string key) {
			if(key==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42012170)); //"Cannot use a null key."
			return GetDictionary().HasKey(key);
		}
    
		public bool TryGetValue(string key, out T value) {
			value = null;
			if(key==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42012211)); //"Cannot use a null key."
			if(GetDictionary().HasKey(key)) {
				// Each lookup creates or fetches an element of type T for the stored atom, passing
				// the key along with it.
				value = GetElement(GetDictionary()[key],key);
				return true;
			}
			return false;
		}
    
		public void Add(string key, T value) {
			// Add refuses duplicates, while the indexer setter overwrites silently; both end in
			// the same store.
			if(ContainsKey(key)) throw new ArgumentException(ManifestStrings.ResolveString(-42012200) ,"key"); //"A duplicate key was given."
			this[key]=value;
		}

		public bool Remove(string key) {
			bool found=ContainsKey(key);
			if(found) GetDictionary().RemoveKey(key);
			return found;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public int Count {
			get {
				return GetDictionary().Count;
			}
		}

		bool ICollection<KeyValuePair<string,T>>.IsReadOnly {
			get {
				return false;
			}
		}
    
		bool ICollection<KeyValuePair<string,T>>.Contains(KeyValuePair<string,T> pair) {
			T value=null;
			// Pairs match by reference, not by Equals, because TryGetValue builds the element
			// through GetElement and may return a different wrapper than the one stored.
			return TryGetValue(pair.Key,out value) && value == pair.Value;
		}
    
		void ICollection<KeyValuePair<string,T>>.Add(KeyValuePair<string,T> pair) {
			Add(pair.Key,pair.Value);
		}
    
		/// <summary>
		/// Clears this dictionary
		/// </summary>
		public void Clear() {
			GetDictionary().Clear();
		}
    
		bool ICollection<KeyValuePair<string,T>>.Remove(KeyValuePair<string,T> pair) {
			bool found=false;
			T value=null;
			// The same reference test as Contains applies here, so a pair holding an equal but
			// distinct element is not removed.
			if(TryGetValue(pair.Key,out value)) found = (value == pair.Value);
			if(found) Remove(pair.Key); 
			return found;
		}

		void ICollection<KeyValuePair<string,T>>.CopyTo(KeyValuePair<string,T>[] array, int arrayIndex) {
			if(array==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42011105)); //"Array is null."
			// arrayIndex may equal array.Length, which is valid only when the dictionary is empty;
			// the next check rejects any other case.
			if(arrayIndex<0 || arrayIndex>array.Length) throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42011030)); //"Array index must be positive and within the bounds of the array."
			// Example: with length 5, index 3 and 3 entries, 3+3 > 5 throws before anything is
			// written, so the array is never half filled.
			if(arrayIndex+Count>array.Length) throw new ArgumentException(ManifestStrings.ResolveString(-42061762)); //"Array is too small."
			using (KeyCollection.KeyEnumerator e = GetKeys().GetKeyEnumerator()) {
				while(e.MoveNext()) {
					string s = e.Current;
					array[arrayIndex++]=new KeyValuePair<string,T>(s,this[s]);
				}
			}
		}
		
		/// <summary>
		/// Entries can be added and removed, so the dictionary is not fixed size from the
		/// IDictionary point of view, even though SetFixed is called in the constructor.
		/// </summary>
		bool IDictionary.IsFixedSize {
			get {
				return false;
			}
		}

		bool IDictionary.IsReadOnly {
			get {
				return false;
			}
		}

		ICollection IDictionary.Keys {
			get {
				return GetKeys();
			}
		}

		ICollection IDictionary.Values {
			get {
				return GetValues();
			}
		}

		object IDictionary.this[object key] {
			get {
				if(key==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42011039)); //"Cannot use a null key."
				// A key that is not a string gives null here, just as a missing key does, in line
				// with the non-generic dictionary contract.
				if(key is string) {
					T ret=null;
					TryGetValue((string)key, out ret);
					return ret;
				}
				return null;
			}
			set {
				if(key==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42011012)); //"Cannot use a null key."
				// The non-generic setter checks types up front so a wrong key or value gives an
				// ArgumentException and not an InvalidCastException.
				if(!(key is string)) throw new ArgumentException(string.Format(ManifestStrings.ResolveString(-42011061) /*{0} was the wrong type, it is not a {1}.*/, key, typeof(string), typeof(DictElement<T>)),"key");
				if(!(value is T)) throw new ArgumentException(string.Format(ManifestStrings.ResolveString(-42011061) /*{0} was the wrong type, it is not a {1}.*/, value, typeof(T), typeof(DictElement<T>)),"value");
				this[(string)key]=(T)value;
			}
		}

		bool IDictionary.Contains(object key) {
			if(key==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42010987)); //"Cannot use a null key."
			// A non-string key can never be present, so this returns false rather than throwing.
			if(!(key is string)) return false;
			return ContainsKey((string)key);
		}

		void IDictionary.Add(object key, object value) {
			if(key==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42010912)); //"Cannot use a null key."
			if(!(key is string)) throw new ArgumentException(string.Format(ManifestStrings.ResolveString(-42011061) /*{0} was the wrong type, it is not a {1}.*/, key, typeof(string), typeof(DictElement<T>)),"key");
			if(!(value is T)) throw new ArgumentException(string.Format(ManifestStrings.ResolveString(-42011061) /*{0} was the wrong type, it is not a {1}.*/, value, typeof(T), typeof(DictElement<T>)),"value");
			Add((string)key, (T)value);
		}

		void IDictionary.Remove(object key) {
			if(key==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42010943)); //"Cannot use a null key."
			// A non-string key is ignored without error, matching Contains.
			if(key is string) Remove((string)key);
		}

		bool ICollection.IsSynchronized {
			get {
				return false;
			}
		}

		object ICollection.SyncRoot {
			get {
				return this;
			}
		}

		void ICollection.CopyTo(Array array, int arrayIndex) {
			if(array==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42010916)); //"Array is null."
			if(arrayIndex<0 || arrayIndex>array.Length) throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42010837)); //"Array index must be positive and within the bounds of the array."
			if(arrayIndex+Count>array.Length) throw new ArgumentException(ManifestStrings.ResolveString(-42061762)); //"Array is too small."
			using (KeyCollection.KeyEnumerator e = GetKeys().GetKeyEnumerator()) {
				while(e.MoveNext()) {
					string s = e.Current;
					array.SetValue(new DictionaryEntry(s,this[s]),arrayIndex++);
				}
			}
		}
		#endregion

		#region IEnumerable Members
		/// <summary>
		/// Gets a key/value enumerator for this dictionary
		/// </summary>
		public DictionaryEnumerator GetDictEnumerator() {
			// The struct wraps an iterator over the keys, so enumeration runs over the live
			// dictionary and not over a snapshot.
			return new DictionaryEnumerator(EnumerateEntries());
		}

		IEnumerator<KeyValuePair<string, T>> IEnumerable<KeyValuePair<string, T>>.GetEnumerator() {
			return GetDictEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetDictEnumerator();
		}

		IDictionaryEnumerator IDictionary.GetEnumerator() {
			return GetDictEnumerator();
		}

		[StructLayout(LayoutKind.Auto)]
		internal struct DictionaryEnumerator : IEnumerator<KeyValuePair<string,T>>, IDictionaryEnumerator {
			private IEnumerator<KeyValuePair<string, T>> _inner;

			internal DictionaryEnumerator(IEnumerator<KeyValuePair<string,T>> enumerator) {
				_inner = enumerator;
			}

			public void Dispose() {
				_inner.Dispose();
			}

			public KeyValuePair<string,T> Current {
				get {
					return _inner.Current;
				}
			}

			public bool MoveNext() {
				return _inner.MoveNext();
			}

			object IEnumerator.Current {
				get {
					KeyValuePair<string,T> pair = _inner.Current;
					return new DictionaryEntry(pair.Key,pair.Value);
				}
			}

			DictionaryEntry IDictionaryEnumerator.Entry {
				get {
					KeyValuePair<string, T> pair = _inner.Current;
					return new DictionaryEntry(pair.Key,pair.Value);
				}
			}

			/// <summary>
			/// Reset is passed on to the compiler-generated iterator, which does not support it and
			/// throws NotSupportedException.
			/// </summary>
			void IEnumerator.Reset() {
				_inner.Reset();
			}

			object IDictionaryEnumerator.Key {
				get {
					return _inner.Current.Key;
				}
			}

			object IDictionaryEnumerator.Value {
				get {
					return _inner.Current.Value;
				}
			}
		}
		#endregion

		private IEnumerator<KeyValuePair<string, T>> EnumerateEntries() {
			// Keys are read once each and then resolved through the indexer, so a key removed
			// while enumeration is running throws KeyNotFoundException.
			foreach(string s in GetKeys()) yield return new KeyValuePair<string,T>(s,this[s]);
		}

		#region Wrapper classes for keys and values
		/// <summary>
		/// A wrapper for values.
		/// </summary>
		internal sealed class ValueCollection2 : ICollection<T>, ICollection {
			private DictElement<T> _dictionary;

			public ValueCollection2(DictElement<T> dictionary) {
				_dictionary = dictionary;
			}

			public int Count {
				get {
					return _dictionary.Count;
				}
			}

			/// <summary>
			/// The views are read-only, so all changes have to go through the dictionary itself.
			/// </summary>
			bool ICollection<T>.IsReadOnly {
				get {
					return true;
				}
			}

			bool ICollection.IsSynchronized {
				get {
					return false;
				}
			}

			object ICollection.SyncRoot {
				get {
					return ((ICollection)_dictionary).SyncRoot;
				}
			}

			bool ICollection<T>.Contains(T value) {
				return _dictionary.ContainsValue(value);
			}
    
			void ICollection<T>.Clear() {
				throw new NotSupportedException(ManifestStrings.ResolveString(-42061642)); //"This dictionary is read only."
			}

			void ICollection<T>.Add(T value) {
				throw new NotSupportedException(ManifestStrings.ResolveString(-42061642)); //"This dictionary is read only."
			}

			bool ICollection<T>.Remove(T value) {
				throw new NotSupportedException(ManifestStrings.ResolveString(-42061642)); //"This dictionary is read only."
			}

			public void CopyTo(T[] array, int arrayIndex) {
				if(array==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42012273)); //"Array is null."
				if(arrayIndex<0 || arrayIndex>array.Length) throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42012262)); //"Array index must be positive and within the bounds of the array."
				if(arrayIndex+_dictionary.Count>array.Length) throw new ArgumentException(ManifestStrings.ResolveString(-42061762)); //"Array is too small."
				// Returning early on an empty dictionary avoids creating an enumerator over the
				// underlying pairs.
				if(_dictionary.Count<=0) return;
				using (ValueEnumerator e = GetValueEnumerator()) {
					while(e.MoveNext()) {
						T value = e.Current;
						array[arrayIndex++]=value;
					}
				}
			}

			void ICollection.CopyTo(Array array, int arrayIndex) {
				if(array==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42012271)); //"Array is null."
				if(arrayIndex<0 || arrayIndex>array.Length) throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42012180)); //"Array index must be positive and within the bounds of the array."
				if(arrayIndex+_dictionary.Count>array.Length) throw new ArgumentException(ManifestStrings.ResolveString(-42061762)); //"Array is too small."
				if(_dictionary.Count<=0) return;
				using (ValueEnumerator e = GetValueEnumerator()) {
					while(e.MoveNext()) {
						T value = e.Current;
						array.SetValue(value, arrayIndex++);
					}
				}
			}

			/// <summary>
			/// Gets an enumerator that enumerates this collection
			/// </summary>
			public ValueEnumerator GetValueEnumerator() {
				return new ValueEnumerator(EnumerateValues());
			}

			IEnumerator<T> IEnumerable<T>.GetEnumerator() {
				return GetValueEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator() {
				return GetValueEnumerator();
			}

			[StructLayout(LayoutKind.Auto)]
			internal struct ValueEnumerator : IEnumerator<T> {
				private IEnumerator<T> _inner;

				internal ValueEnumerator(IEnumerator<T> enumerator) {
					_inner = enumerator;
				}

				public void Dispose() {
					_inner.Dispose();
				}

				public T Current {
					get {
						return _inner.Current;
					}
				}

				public bool MoveNext() {
					return _inner.MoveNext();
				}

				object IEnumerator.Current {
					get {
						return _inner.Current;
					}
				}

				void IEnumerator.Reset() {
					_inner.Reset();
				}

			}

			private IEnumerator<T> EnumerateValues() {
				using (DictAtom.PairEnumerator e = _dictionary.GetDictionary().GetPairEnumerator()) {
					while (e.MoveNext()) {
						KeyValuePair<string, Atom> pair = e.Current;
						// Values come straight from the pair list of the underlying dictionary
						// atom, which avoids a second lookup by key for each entry.
						yield return _dictionary.GetElement(pair.Value, pair.Key);
					}
				}
			}
		}
	
		/// <summary>
		/// A wrapper for keys.
		/// </summary>
		internal sealed class KeyCollection : ICollection<string>, ICollection {
			private DictElement<T> _dictionary;

			public KeyCollection(DictElement<T> dictionary) {
				_dictionary = dictionary;
			}

			public int Count {
				get {
					return _dictionary.Count;
				}
			}

			bool ICollection<string>.IsReadOnly {
				get {
					return true;
				}
			}

			bool ICollection.IsSynchronized {
				get {
					return false;
				}
			}

			object ICollection.SyncRoot {
				get {
					// The key view shares the dictionary's SyncRoot, so a lock on either view
					// covers the same object.
					return ((ICollection)_dictionary).SyncRoot;
				}
			}

			bool ICollection<string>.Contains(string key) {
				return _dictionary.ContainsKey(key);
			}
    
			void ICollection<string>.Clear() {
				throw new NotSupportedException(ManifestStrings.ResolveString(-42060898)); //"This dictionary is read only."
			}

			void ICollection<string>.Add(string key) {
				throw new NotSupportedException(ManifestStrings.ResolveString(-42060898)); //"This dictionary is read only."
			}

			bool ICollection<string>.Remove(string key) {
				throw new NotSupportedException(ManifestStrings.ResolveString(-42060898)); //"This dictionary is read only."
			}

			public void CopyTo(string[] array, int arrayIndex) {
				if(array==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42012333)); //"Array is null."
				if(arrayIndex<0 || arrayIndex>array.Length) throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42012242)); //"Array index must be positive and within the bounds of the array."
				if(arrayIndex+_dictionary.Count>array.Length) throw new ArgumentException(ManifestStrings.ResolveString(-42061762)); //"Array is too small."
				using (KeyEnumerator e = GetKeyEnumerator()) {
					while(e.MoveNext()) {
						string key = e.Current;
						array[arrayIndex++]=key;
					}
				}
			}

			void ICollection.CopyTo(Array array, int arrayIndex) {
				if(array==null) throw new ArgumentNullException(ManifestStrings.ResolveString(-42012251)); //"Array is null."
				if(arrayIndex<0 || arrayIndex>array.Length) throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42012240)); //"Array index must be positive and within the bounds of the array."
				if(arrayIndex+_dictionary.Count>array.Length) throw new ArgumentException(ManifestStrings.ResolveString(-42061762)); //"Array is too small."
				if(_dictionary.Count<=0) return;
				using (KeyEnumerator e = GetKeyEnumerator()) {
					while(e.MoveNext()) {
						string key = e.Current;
						array.SetValue(key, arrayIndex++);
					}
				}
			}

			/// <summary>
			/// Gets an enumerator for this collection
			/// </summary>
			public KeyEnumerator GetKeyEnumerator() {
				return new KeyEnumerator(EnumerateKeys());
			}

			IEnumerator<string> IEnumerable<string>.GetEnumerator() {
				return GetKeyEnumerator();
			}

			IEnumerator IEnumerable.GetEnumerator() {
				return GetKeyEnumerator();
			}

			[StructLayout(LayoutKind.Auto)]
			internal struct KeyEnumerator : IEnumerator<string> {
				private IEnumerator<string> _inner;

				internal KeyEnumerator(IEnumerator<string> enumerator) {
					_inner = enumerator;
				}

				public void Dispose() {
					_inner.Dispose();
				}

				public string Current {
					get {
						return _inner.Current;
					}
				}

				public bool MoveNext() {
					return _inner.MoveNext();
				}

				object IEnumerator.Current {
					get {
						return _inner.Current;
					}
				}

				void IEnumerator.Reset() {
					_inner.Reset();
				}
			}

			private IEnumerator<string> EnumerateKeys() {
				// Disposing the key enumerator, whether early or at the end, also disposes this
				// using block and the key enumerator of the underlying atom.
				using (DictAtom.KeyCollection.KeyEnumerator e = _dictionary.GetDictionary().KeyList.GetKeyEnumerator()) {
					while (e.MoveNext()) yield return e.Current;
				}
			}
		}
		#endregion // Wrapper classes
	}
}
