using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.ComponentModel;
using WebAlvetor.IG.Atoms;

/****************/
/* DICT - ATOM */
/****************/
[Category("Component")]
internal sealed partial class DictAtom : Atom, IDictionary<string,Atom>, IDictionary, IEquatable<DictAtom>, IComparable<DictAtom> {
	/// <summary>
	/// Built on first use of KeyList and reused, so every call to KeyList returns the same view
	/// object, which always reads the live dictionary.
	/// </summary>
	[DebuggerBrowsable (DebuggerBrowsableState.Never)] private KeyCollection keyCollection; /* cache value of Keys property */
	/// <summary>
	/// Same lazy caching as keyCollection, for ValueList; the view holds no copy of the values.
	/// </summary>
	[DebuggerBrowsable (DebuggerBrowsableState.Never)] private ValueCollection2 valueCollection;
	internal DictAtom (AtomHandle a):base (a) {}
	/// <summary>DictAtom constructor.</summary>
	[Category("Settings")]
	[Description("DictAtom constructor.")]
	public DictAtom() {Handle=AtomHandle.Create(AtomFlags.Dict);}
	/// <summary>
	/// Takes a snapshot by enumerating pairs into a new list, so later changes to the dictionary
	/// are not seen by the returned collection.
	/// </summary>
	internal ReadOnlyCollection<KeyValuePair<string,Atom>> GetReadOnlyPairs() {return new ReadOnlyCollection<KeyValuePair<string,Atom>> (new List<KeyValuePair<string,Atom>>(this));}

	/// <summary>Copies the items in the dictionary into an array of managed Atoms.</summary>
	[Category("Settings")] public void CopyValuesTo(Atom[] a,int b) {for (int c=Count,d=0;d<c;d++) {a.SetValue(GetAtomAt(d),b); b++;}}
	/// <summary>Copies the names and Atoms into an array.</summary>
	[Category("Settings")]
	[Description("Copies the names and Atoms into an array.")]
	public void CopyTo(KeyValuePair<string,Atom>[] a,int b) {for (int c=Count,d=0;d<c;d++) {a[b]=new KeyValuePair<string,Atom>(GetKeyAt(d),GetAtomAt(d)); b++;}}

	/// <summary>Get or set the Atom with the specified key.</summary>
	[Category("Settings")]
	[Description("Get or set the Atom with the specified key.")]
	public Atom this[string a] {
		// An unresolved handle means the key is absent, and that maps to null instead of an
		// exception; HasKey and TryGetValue depend on this null.
		get {AtomHandle b=Handle.GetNamedAtom(LookupKeys.LookupKey17,a); System.GC.KeepAlive(this); return (b.IsSatisfied() ? null : Wrap(b));}
		set {
			if (a==null) throw new ArgumentNullException (ManifestStrings.ResolveString(-42061506));
			// The value is swapped for the result of EnsureOwned before its handle is stored, so
			// the handle that gets stored is the one EnsureOwned returns.
			value=EnsureOwned(value);
			Handle.SetNamedAtom(LookupKeys.LookupKey17,a,value.Handle);
			// Both objects are kept alive until the native call has returned, so neither can be
			// collected while its handle is still in use.
			System.GC.KeepAlive(this);
			System.GC.KeepAlive(value);
		}
	}

	/// <summary>Get or set the integer with the specified key.</summary>
	[Category("Settings")]
	[Description("Get or set the integer with the specified key.")]
	public int this[string a,int b] {
		// int.MinValue is the "not found" result, so a stored int.MinValue reads back as the
		// default b and cannot be told apart from a missing key.
		get {int c=Handle.GetNamedInt32(LookupKeys.LookupKey18,a); System.GC.KeepAlive(this); return (c!=int.MinValue ? c : b);}
		set {if (a==null) throw new ArgumentNullException (ManifestStrings.ResolveString(-42061515)); Handle.SetNamedInt32(LookupKeys.LookupKey18,a,value); System.GC.KeepAlive(this);}
	}
	/// <summary>Get or set the double with the specified key.</summary>
	[Category("Settings")]
	[Description("Get or set the double with the specified key.")]
	public double this[string a,double b] {
		// double.MaxValue is the "not found" result; a stored double.MaxValue reads back as the
		// default b.
		get {double c=Handle.GetNamedDouble(LookupKeys.LookupKey19,a); System.GC.KeepAlive(this); return (c!=double.MaxValue ? c : b);}
		set {if (a==null) throw new ArgumentNullException (ManifestStrings.ResolveString(-42061568)); Handle.SetNamedDouble(LookupKeys.LookupKey19,a,value); System.GC.KeepAlive(this);}
	}
	/// <summary>Get or set the string with the specified key.</summary>
	[Category("Settings")]
	[Description("Get or set the string with the specified key.")]
	public string this[string a,string b] {
		// A missing key is detected by comparing against a sentinel string, so a stored value
		// equal to that sentinel returns b instead.
		get {string c=Handle.GetNamedString(LookupKeys.LookupKey20,a); System.GC.KeepAlive(this); return (c!=ManifestStrings.ResolveString(-42061162) ? c : b);}
		set {if (a==null) throw new ArgumentNullException (ManifestStrings.ResolveString(-42061537)); Handle.SetNamedString(LookupKeys.LookupKey20,a,value); System.GC.KeepAlive(this);}
	}
	/// <summary>Get or set the name with the specified key.</summary>
	[Category("Settings")]
	[Description("Get or set the name with the specified key.")]
	public string this[string a,Enum b] {
		// Same sentinel test as the string indexer, using the name slot; the enum default is only
		// turned into text when b is not null, otherwise null is returned.
		get {string c=Handle.GetNamedString(LookupKeys.LookupKey21,a); System.GC.KeepAlive(this); return (c!=ManifestStrings.ResolveString(-42061162) ? c : b!=null ? b.ToString() : null);}
		set {if (a==null) throw new ArgumentNullException (ManifestStrings.ResolveString(-42061462)); Handle.SetNamedString(LookupKeys.LookupKey21,a,value); System.GC.KeepAlive(this);}
	}

	/// <summary>Add an Atom to the dictionary.</summary>
	[Category("Settings")]
	[Description("Add an Atom to the dictionary.")]
	public void Add (string a,Atom b) {if (a==null) throw new ArgumentNullException (ManifestStrings.ResolveString(-42061471)); if (HasKey(a)) throw new ArgumentException (ManifestStrings.ResolveString(-42061444)); this[a]=b;}
	/// <summary>Add an <see cref="T:WebAlvetor.Atoms.IntAtom"/> with the specified key.</summary>
	[Category("Settings")]
	public void AddInt (string a,int b) {if (a==null) throw new ArgumentNullException (ManifestStrings.ResolveString(-42061494)); if (HasKey(a)) throw new ArgumentException (ManifestStrings.ResolveString(-42061444)); this[a,int.MaxValue]=b;}
	/// <summary>Add a <see cref="T:WebAlvetor.Atoms.DoubleAtom"/> with the specified key.</summary>
	[Category("Settings")]
	public void AddDouble (string a,double b) {if (a==null) throw new ArgumentNullException (ManifestStrings.ResolveString(-42061503)); if (HasKey(a)) throw new ArgumentException (ManifestStrings.ResolveString(-42061444)); this[a,double.MaxValue]=b;}
	/// <summary>Add a <see cref="T:WebAlvetor.Atoms.NameAtom"/> with the specified key.</summary>
	[Category("Settings")]
	public void AddString (string a,string b) {if (a==null) throw new ArgumentNullException (ManifestStrings.ResolveString(-42061476)); if (HasKey(a)) throw new ArgumentException (ManifestStrings.ResolveString(-42061444)); this[a,string.Empty]=b;}

	/// <summary>Removes all elements from the dictionary.</summary>
	[Category("Settings")]
	[Description("Removes all elements from the dictionary.")]
	public void Clear() {Handle.GetInt32Prop(LookupKeys.LookupKey32,0); System.GC.KeepAlive(this);}

	/// <summary>Test whether the specified key pair exists.</summary>
	[Category("Settings")]
	public bool HasKey (string a) {return (this[a]!=null);}

	/// <summary>
	/// Linear scan by index. A null a matches a null slot, and a non-null a is compared with Equals
	/// on the stored Atom. Cost grows with Count.
	/// </summary>
	private bool ContainsValue (Atom a) {
		// Count is read once before the loop, so changes made during the scan are not seen by the
		// bound.
		for (int b=Count,c=0;c<b;c++) {
			Atom d=GetAtomAt(c);
			if (d==null) {if (a==null) return true;}
			else {
				if (d.Equals(a)) return true;
			}
		}
		return false;
	}

	/// <summary>Removes an element by key.</summary>
	[Category("Settings")]
	public void RemoveKey (string a) {Handle.SetStringProp(LookupKeys.LookupKey33,0,a); System.GC.KeepAlive(this);}

	/// <summary>Copies the key values to a new array.</summary>
	[Category("Settings")]
	public string[] KeysToArray() {int a=Count; string[] b=new string[a]; for (int c=0;c<a;c++) {b[c]=GetKeyAt(c);} return b;}
	/// <summary>Copies the value Atoms to a new array.</summary>
	[Category("Settings")]
	public Atom[] ValuesToArray() {int a=Count; Atom[] b=new Atom[a]; for (int c=0;c<a;c++) {b[c]=GetAtomAt(c);} return b;}
	/// <summary>The keys in the dictionary.</summary>
	[Category("Settings")]
	[Description("The keys in the dictionary.")]
	public KeyCollection KeyList {get {if (keyCollection==null) {keyCollection=new KeyCollection(this);} return keyCollection;}}
	/// <summary>The Atoms in the dictionary.</summary>
	[Category("Settings")]
	[Description("The Atoms in the dictionary.")]
	public ValueCollection2 ValueList {get {if (valueCollection==null) {valueCollection=new ValueCollection2(this);} return valueCollection;}}

	//Enumerators
	/// <summary>Returns an object implementing <see cref="T:System.Collections.IEnumerator"/> that provides the elements of the dictionary in sequential order as KeyValuePairs.</summary>
	[Category("Settings")]
	public PairEnumerator GetPairEnumerator() {return new PairEnumerator(this);}

	/// <summary>
	/// Out-of-range or empty slots come back as an unresolved handle, which is turned into null.
	/// PairEnumerator uses that null to detect the end.
	/// </summary>
	internal Atom GetAtomAt (int a) {AtomHandle b=Handle.GetIndexedAtom(LookupKeys.LookupKey34,a); System.GC.KeepAlive(this); return (b.IsSatisfied() ? null : Wrap(b));}

	Atom IDictionary<string,Atom>.this[string a] {
		// The generic interface contract requires an exception for a missing key, whereas the
		// public indexer returns null.
		get {Atom b=this[a]; if (b==null) {throw new KeyNotFoundException (ManifestStrings.ResolveString(-42061408));} return b;}
		set {this[a]=value;}
	}
	bool IDictionary<string,Atom>.ContainsKey (string a) {return HasKey(a);}
	/// <summary>
	/// Success is worked out by comparing Count before and after, since RemoveKey does not report
	/// whether anything was removed. On an empty dictionary it returns false early.
	/// </summary>
	bool IDictionary<string,Atom>.Remove (string a) {int b=Count; if (b<=0) {return false;} RemoveKey(a); return (Count<b);}
	/// <summary>
	/// The out value is null whenever the method returns false.
	/// </summary>
	bool IDictionary<string,Atom>.TryGetValue (string a,out Atom b) {b=this[a]; return (b!=null);}
	ICollection<string> IDictionary<string,Atom>.Keys {get {return KeyList;}}
	ICollection<Atom> IDictionary<string,Atom>.Values {get {return ValueList;}}

	/// <summary>
	/// The pair views are writable; only KeyList and ValueList refuse changes.
	/// </summary>
	bool ICollection<KeyValuePair<string,Atom>>.IsReadOnly {get {return false;}}
	/// <summary>
	/// A pair matches only when the key exists and the stored Atom Equals the given value; a null
	/// value never matches.
	/// </summary>
	bool ICollection<KeyValuePair<string,Atom>>.Contains (KeyValuePair<string,Atom> a) {Atom b=this[a.Key]; return (b!=null && b.Equals(a.Value));}
	void ICollection<KeyValuePair<string,Atom>>.Add (KeyValuePair<string,Atom> a) {this.Add(a.Key,a.Value);}
	/// <summary>
	/// The value is checked before removal, so a key holding a different Atom is left alone and
	/// false is returned.
	/// </summary>
	bool ICollection<KeyValuePair<string,Atom>>.Remove (KeyValuePair<string,Atom> a) {int b=Count; if (b<=0) {return false;} Atom c=this[a.Key]; if (c==null || !c.Equals(a.Value)) {return false;} RemoveKey(a.Key); return (Count<b);}
	IEnumerator<KeyValuePair<string,Atom>> IEnumerable<KeyValuePair<string,Atom>>.GetEnumerator() {return GetPairEnumerator();}

	bool IDictionary.IsFixedSize {get {return false;}}
	bool IDictionary.IsReadOnly {get {return false;}}
	object IDictionary.this[object a] {
		// A key that is not a string gives null instead of an exception. A null key is passed on
		// to the string indexer.
		get {return (a==null || a is string ? this[(string)a] : null);}
		// Wrong key or value types throw InvalidCastException from the casts.
		set {this[(string)a]=(Atom)value;}
	}
	ICollection IDictionary.Keys {get {return KeyList;}}
	ICollection IDictionary.Values {get {return ValueList;}}
	void IDictionary.Add (object a,object b) {this.Add ((string)a,(Atom)b);}
	/// <summary>
	/// A non-null key that is not a string gives false; null and string keys go to HasKey.
	/// </summary>
	bool IDictionary.Contains (object a) {return (a!=null && !(a is string) ? false : HasKey((string)a));}
	IDictionaryEnumerator IDictionary.GetEnumerator() {return GetPairEnumerator();}
	/// <summary>
	/// Keys of any other type are ignored silently.
	/// </summary>
	void IDictionary.Remove (object a) {if (a==null || a is string) {RemoveKey((string)a);}}

	bool ICollection.IsSynchronized {get {return false;}}
	/// <summary>
	/// The dictionary itself is the sync root, and both views return this same object.
	/// </summary>
	object ICollection.SyncRoot {get {return this;}}
	void ICollection.CopyTo (Array a,int b) { // for a dictionary this doesn't make practical sense via this interface... interpret like something we can use
		// Nothing is written for an empty dictionary, even if the array or index is invalid.
		int c=Count; if (c<=0) return; // copy nothing
		Type d=a.GetType().GetElementType();
		// KeyValuePair is tried first for untyped arrays, object[] and any element type that
		// cannot hold a DictionaryEntry.
		if (d==null || d.IsAssignableFrom (typeof(KeyValuePair<string,Atom>)) || !d.IsAssignableFrom (typeof(DictionaryEntry))) {
			try {
				for (int e=0;e<c;e++) {a.SetValue (new KeyValuePair<string,Atom>(GetKeyAt(e),GetAtomAt(e)),b); b++;}
				return;
			} catch (InvalidCastException) {}
		}
		for (int f=0;f<c;f++) {a.SetValue (new DictionaryEntry (GetKeyAt(f),GetAtomAt(f)),b); b++;}
	}
	IEnumerator IEnumerable.GetEnumerator() {return GetPairEnumerator();}

	/// <summary>Test whether the two DictAtoms are the same.</summary>
	[Category("Settings")]
	[Description("Test whether the two DictAtoms are the same.")]
	public bool Equals (DictAtom a) {return (base.Equals (a));}
	public int CompareTo (DictAtom o) {return base.CompareTo (o);}

	/// <summary>Enumerates the elements of a <see cref="T:WebAlvetor.Atoms.DictAtom"/>.</summary>
	[StructLayout(LayoutKind.Auto)]
	[Category("Settings")]
	internal struct PairEnumerator : IEnumerator<KeyValuePair<string,Atom>>, IDictionaryEnumerator {
		private DictAtom dict;
		private int index;
		private string currentKey;
		private Atom currentValue;
		/// <summary>
		/// index starts at -1 so the first MoveNext reads slot 0.
		/// </summary>
		internal PairEnumerator (DictAtom a) {dict=a; index=-1; currentKey=null; currentValue=null;}

		/// <summary>Gets the element at the current position of the enumerator.</summary>
		[Category("Settings")]
		[Description("Gets the element at the current position of the enumerator.")]
		public KeyValuePair<string,Atom> Current {get {if (currentValue==null) {throw new InvalidOperationException (ManifestStrings.ResolveString(-42060883));} return new KeyValuePair<string,Atom> (currentKey,currentValue);}}

		/// <summary>Releases all resources used by the <see cref="!:DictAtom.Enumerator"/>.</summary>
		[Category("Settings")]
		[Description("Releases all resources used by the DictAtom.Enumerator.")]
		public void Dispose() {}
		/// <summary>Advances the enumerator to the next element of the <see cref="T:WebAlvetor.Atoms.DictAtom"/>.</summary>
		[Category("Settings")]
		[Description("Advances the enumerator to the next element of the DictAtom.")]
		public bool MoveNext() {
			// Once the end has been reached, index stays at int.MinValue, so repeated MoveNext
			// calls keep returning false and never wrap back to slot 0.
			if (index==int.MinValue) {return false;} // previously pulled the plug on us
			// The end is found when the slot reads back as null, not by checking Count, so a null
			// slot in the middle also ends the enumeration.
			currentValue=dict.GetAtomAt(++index); if (currentValue==null) {currentKey=null; index=int.MinValue; return false;} // indicate move is over with this termination signal
			// The key is read only after the value has been confirmed non-null.
			currentKey=dict.GetKeyAt(index); return true;
		}
		/// <summary>
		/// The non-generic Current returns a DictionaryEntry, not a KeyValuePair, which suits
		/// IDictionary consumers.
		/// </summary>
		object IEnumerator.Current {get {return ((IDictionaryEnumerator)this).Entry;}}
		/// <summary>
		/// These non-generic accessors check currentKey, while the generic Current checks
		/// currentValue. Both are cleared together, so the two checks agree.
		/// </summary>
		DictionaryEntry IDictionaryEnumerator.Entry {get {if (currentKey==null) {throw new InvalidOperationException (ManifestStrings.ResolveString(-42060883));} return new DictionaryEntry (currentKey,currentValue);}}
		/// <summary>
		/// Reset also undoes the int.MinValue end marker, so enumeration can start again.
		/// </summary>
		void IEnumerator.Reset() {index=-1; currentKey=null; currentValue=null;}
		object IDictionaryEnumerator.Key {get {if (currentKey==null) {throw new InvalidOperationException (ManifestStrings.ResolveString(-42060883));} return currentKey;}}
		object IDictionaryEnumerator.Value {get {if (currentKey==null) {throw new InvalidOperationException (ManifestStrings.ResolveString(-42060883));} return currentValue;}}
	}

	/// <summary>Executes an enumerator for <see cref="T:WebAlvetor.Atoms.DictAtom"/>.</summary>
	[Category("Settings")]
	internal sealed class ValueCollection2 : ICollection<Atom>, ICollection {
		[DebuggerBrowsable (DebuggerBrowsableState.Never)] private DictAtom dict;

		/// <summary>Initializes a new instance that reflects the values in the specified <see cref="T:WebAlvetor.Atoms.DictAtom"/>.</summary>
		[Category("Settings")]
		[Description("Initializes a new instance that reflects the values in the specified DictAtom.")]
		public ValueCollection2 (DictAtom a) {dict=a;}

		/// <summary>Gets the number of elements contained.</summary>
		[Category("Settings")]
		[Description("Gets the number of elements contained.")]
		public int Count {get {return dict.Count;}}
		/// <summary>
		/// This is a read-only live view; all mutators throw NotSupportedException.
		/// </summary>
		bool ICollection<Atom>.IsReadOnly {get {return true;}}
		bool ICollection.IsSynchronized {get {return false;}}
		object ICollection.SyncRoot {get {return ((ICollection)dict).SyncRoot;}}
		internal ReadOnlyCollection<Atom> ToReadOnlyValues() {var va=new Atom[Count]; CopyTo (va,0); return new ReadOnlyCollection<Atom> (va);}
		bool ICollection<Atom>.Contains (Atom a) {return dict.ContainsValue(a);}
		void ICollection<Atom>.Clear() {throw new System.NotSupportedException (ManifestStrings.ResolveString(-42061642));}
		void ICollection<Atom>.Add (Atom a) {throw new System.NotSupportedException (ManifestStrings.ResolveString(-42061642));}
		bool ICollection<Atom>.Remove (Atom a) {throw new System.NotSupportedException (ManifestStrings.ResolveString(-42061642));}

		/// <summary>Copies the <see cref="T:WebAlvetor.Atoms.DictAtom.ValueCollection"/> elements to an existing one-dimensional <see cref="T:System.Array"/>, starting at the specified array index.</summary>
		[Category("Settings")]
		[Description("Copies the DictAtom.ValueCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
		public void CopyTo (Atom[] a,int b) {
			if (a==null) {throw new ArgumentNullException (ManifestStrings.ResolveString(-42061630));}
			// An index equal to a.Length is allowed, so an empty dictionary can be copied at the
			// end of an array.
			if (b<0 || b>a.Length) {throw new ArgumentOutOfRangeException (ManifestStrings.ResolveString(-42061607));}
			// Example: Length 5, b 3, Count 3 gives 6 > 5, so it throws before anything is
			// written.
			int c=dict.Count; if (b+c>a.Length) {throw new ArgumentException (ManifestStrings.ResolveString(-42061762));}
			for (int d=0;d<c;d++) {a[b+d]=dict.GetAtomAt(d);}
		}
		void ICollection.CopyTo (Array a,int b) {
			if (a==null) {throw new ArgumentNullException (ManifestStrings.ResolveString(-42061612));}
			if (b<0 || b>a.Length) {throw new ArgumentOutOfRangeException (ManifestStrings.ResolveString(-42061533));}
			int c=dict.Count; if (b+c>a.Length) {throw new ArgumentException (ManifestStrings.ResolveString(-42061762));}
			for (int d=0;d<c;d++) {a.SetValue (dict.GetAtomAt(d),b+d);}
		}

		//Enumerators
		/// <summary>Returns an enumerator that iterates through the collection.</summary>
		[Category("Settings")]
		public ValueEnumerator GetValueEnumerator() {return new ValueEnumerator (dict.GetPairEnumerator());}
		IEnumerator<Atom> IEnumerable<Atom>.GetEnumerator() {return GetValueEnumerator();}
		IEnumerator IEnumerable.GetEnumerator() {return GetValueEnumerator();}

		/// <summary>Enumerates the elements of a <see cref="T:WebAlvetor.Atoms.DictAtom.ValueCollection"/>.</summary>
		[StructLayout(LayoutKind.Auto)]
		[Category("Settings")]
		internal struct ValueEnumerator : IEnumerator<Atom> {
			/// <summary>
			/// PairEnumerator is a struct held by value, so MoveNext changes this copy only.
			/// </summary>
			private PairEnumerator inner;
			internal ValueEnumerator (PairEnumerator a) {inner=a;}
			/// <summary>Releases all resources used by the <see cref="!:DictAtom.ValueCollection.Enumerator"/>.</summary>
			[Category("Settings")]
			[Description("Releases all resources used by the DictAtom.ValueCollection.Enumerator.")]
			public void Dispose() {inner.Dispose();}
			/// <summary>Gets the element at the current position of the enumerator.</summary>
			[Category("Settings")]
			[Description("Gets the element at the current position of the enumerator.")]
			public Atom Current {get {return inner.Current.Value;}}
			/// <summary>Advances the enumerator to the next element of the <see cref="T:WebAlvetor.Atoms.DictAtom.ValueCollection"/>.</summary>
			[Category("Settings")]
			[Description("Advances the enumerator to the next element of the DictAtom.ValueCollection.")]
			public bool MoveNext() {return inner.MoveNext();}
			object IEnumerator.Current {get {return this.Current;}}
			void IEnumerator.Reset() {((IEnumerator)inner).Reset();}
		}
	}

	/// <summary>Executes an enumerator for <see cref="T:WebAlvetor.Atoms.DictAtom"/>.</summary>
	[Category("Settings")]
	internal sealed class KeyCollection : ICollection<string>, ICollection {
		[DebuggerBrowsable (DebuggerBrowsableState.Never)] private DictAtom dict;

		/// <summary>Initializes a new instance that reflects the keys in the specified <see cref="T:WebAlvetor.Atoms.DictAtom"/>.</summary>
		[Category("Settings")]
		[Description("Initializes a new instance that reflects the keys in the specified DictAtom.")]
		public KeyCollection (DictAtom a) {dict=a;}

		/// <summary>Gets the number of elements contained.</summary>
		[Category("Settings")]
		[Description("Gets the number of elements contained.")]
		public int Count {get {return dict.Count;}}
		/// <summary>
		/// This is a read-only live view; all mutators throw NotSupportedException.
		/// </summary>
		bool ICollection<string>.IsReadOnly {get {return true;}}
		bool ICollection.IsSynchronized {get {return false;}}
		object ICollection.SyncRoot {get {return ((ICollection)dict).SyncRoot;}}
		internal ReadOnlyCollection<string> ToReadOnlyKeys() {var va=new string[Count]; CopyTo (va,0); return new ReadOnlyCollection<string> (va);}
		bool ICollection<string>.Contains (string a) {return dict.HasKey(a);}
		void ICollection<string>.Clear() {throw new System.NotSupportedException (ManifestStrings.ResolveString(-42060898));}
		void ICollection<string>.Add (string a) {throw new System.NotSupportedException (ManifestStrings.ResolveString(-42060898));}
		bool ICollection<string>.Remove (string a) {throw new System.NotSupportedException (ManifestStrings.ResolveString(-42060898));}

		/// <summary>Copies the <see cref="T:WebAlvetor.Atoms.DictAtom.KeyCollection"/> elements to an existing one-dimensional <see cref="T:System.Array"/>, starting at the specified array index.</summary>
		[Category("Settings")]
		[Description("Copies the DictAtom.KeyCollection elements to an existing one-dimensional Array, starting at the specified array index.")]
		public void CopyTo (string[] a,int b) {
			if (a==null) {throw new ArgumentNullException (ManifestStrings.ResolveString(-42060844));}
			// Same bounds rule as the value copy: b may equal a.Length when Count is 0.
			if (b<0 || b>a.Length) {throw new ArgumentOutOfRangeException (ManifestStrings.ResolveString(-42061789));}
			int c=dict.Count; if (b+c>a.Length) {throw new ArgumentException (ManifestStrings.ResolveString(-42061762));}
			for (int d=0;d<c;d++) {a[b+d]=dict.GetKeyAt(d);}
		}
		void ICollection.CopyTo (Array a,int b) {
			if (a==null) {throw new ArgumentNullException (ManifestStrings.ResolveString(-42061652));}
			if (b<0 || b>a.Length) {throw new ArgumentOutOfRangeException (ManifestStrings.ResolveString(-42061637));}
			int c=dict.Count; if (b+c>a.Length) {throw new ArgumentException (ManifestStrings.ResolveString(-42061762));}
			for (int d=0;d<c;d++) {a.SetValue (dict.GetKeyAt(d),b+d);}
		}

		//Enumerators
		/// <summary>Returns an enumerator that iterates through the <see cref="T:WebAlvetor.Atoms.DictAtom.KeyCollection"/>.</summary>
		[Category("Settings")]
		public KeyEnumerator GetKeyEnumerator() {return new KeyEnumerator (dict.GetPairEnumerator());}
		IEnumerator<string> IEnumerable<string>.GetEnumerator() {return GetKeyEnumerator();}
		IEnumerator IEnumerable.GetEnumerator() {return GetKeyEnumerator();}

		/// <summary>Enumerates the elements of a <see cref="T:WebAlvetor.Atoms.DictAtom.KeyCollection"/>.</summary>
		[StructLayout(LayoutKind.Auto)]
		[Category("Settings")]
		internal struct KeyEnumerator : IEnumerator<string> {
			/// <summary>
			/// This is a by-value copy of the pair enumerator; its key comes from the pair's Key.
			/// </summary>
			private PairEnumerator inner;
			internal KeyEnumerator (PairEnumerator a) {inner=a;}
			/// <summary>Releases all resources used by the <see cref="!:DictAtom.KeyCollection.Enumerator"/>.</summary>
			[Category("Settings")]
			[Description("Releases all resources used by the DictAtom.KeyCollection.Enumerator.")]
			public void Dispose() {inner.Dispose();}
			/// <summary>Gets the element at the current position of the enumerator.</summary>
			[Category("Settings")]
			[Description("Gets the element at the current position of the enumerator.")]
			public string Current {get {return inner.Current.Key;}}
			/// <summary>Advances the enumerator to the next element of the <see cref="T:WebAlvetor.Atoms.DictAtom.KeyCollection"/>.</summary>
			[Category("Settings")]
			[Description("Advances the enumerator to the next element of the DictAtom.KeyCollection.")]
			public bool MoveNext() {return inner.MoveNext();}
			object IEnumerator.Current {get {return this.Current;}}
			void IEnumerator.Reset() {((IEnumerator)inner).Reset();}
		}
	}
}
