using System; using WebAlvetor.ABCpdf8.Internal; using WebAlvetor.ABCpdf6;
using System.Collections;

namespace WebAlvetor.ABCpdf6.Atoms { // start of the Atoms namespace

// A Dictionary Atom class

///<summary>
///An Atom containing a dictionary of other Atoms indexed by name.
///</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
[System.ComponentModel.Category("Component"), System.ComponentModel.Description("An Atom containing a dictionary of other Atoms indexed by name.")]
#endif
internal sealed class DictAtom : Atom, System.Collections.IDictionary {
	internal DictAtom(NAtom inAtom) : base(inAtom) {}
	///<summary>DictAtom constructor.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("DictAtom constructor.")]
#endif
	public DictAtom() { mAtom = NAtom.NewFromType(AtomType.Dict); }
	///<summary>Get the number of elements in the dictionary.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Get the number of elements in the dictionary.")]
#endif
	public int Count { get { int result = mAtom.get_PropInt32(AtomMethod.DictCount, 0); GC.KeepAlive(this); return result; } }
	///<summary>Copies the Atoms into an array.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Copies the Atoms into an array."), System.ComponentModel.Category("Settings")]
#endif
	public void CopyTo(Atom[] array, int index)	{
		int items = Count;
		for (int i = 0; i < items; i++) {
			array.SetValue(EntryAt(i), index);
			index++; 
		}
	}

	///<summary>Get or set the Atom with the specified key.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Get or set the Atom with the specified key."), System.ComponentModel.Category("Settings")]
#endif
	public Atom this[String key] {
		get { NAtom wrapped = mAtom.get_NamedAtom(AtomMethod.Item, key); GC.KeepAlive(this); return (wrapped.IsNull ? null : CreateFromIntPtr(wrapped)); }
		set { if (key == null) throw (new ArgumentNullException("key")); value = GetInsertable(value); mAtom.set_NamedAtom(AtomMethod.Item, key, value.mAtom); GC.KeepAlive(this); GC.KeepAlive(value); } 
	}

	///<summary>Get or set the integer with the specified key.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Get or set the integer with the specified key."), System.ComponentModel.Category("Settings")]
#endif
	public int this[String key, int def] {
		get { int result = mAtom.get_NamedInt32(AtomMethod.Integers, key); GC.KeepAlive(this); return (result == Int32.MinValue ? def : result); }
		set { if (key == null) throw (new ArgumentNullException("key")); mAtom.set_NamedInt32(AtomMethod.Integers, key, value); GC.KeepAlive(this); }
	}
	
	///<summary>Get or set the double with the specified key.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Get or set the double with the specified key.")]
#endif
	public double this[String key, double def] {
		get { double result = mAtom.get_NamedDouble(AtomMethod.Doubles, key); GC.KeepAlive(this); return (result == Double.MaxValue ? def : result); }
		set { if (key == null) throw (new ArgumentNullException("key")); mAtom.set_NamedDouble(AtomMethod.Doubles, key, value); GC.KeepAlive(this); }
	}

	///<summary>Get or set the string with the specified key.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Get or set the string with the specified key.")]
#endif
	public String this[String key, String def] {
		get { String result = mAtom.get_NamedString(AtomMethod.Strings, key); GC.KeepAlive(this); return (result == "abcpdf_undefined" ? def : result); }
		set { if (key == null) throw (new ArgumentNullException("key")); mAtom.set_NamedString(AtomMethod.Strings, key, value); GC.KeepAlive(this); }
	}

	///<summary>Add an Atom to the dictionary.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Add an Atom to the dictionary."), System.ComponentModel.Category("Settings")]
#endif
	public void Add(String key, Atom value) { if (key == null) throw (new ArgumentNullException("key")); if (Contains(key)) throw (new ArgumentException("key")); this[key] = value; }
	///<summary>Add an integer to the dictionary.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Add an integer to the dictionary.")]
#endif
	public void Add(String key, int value) { if (key == null) throw (new ArgumentNullException("key")); if (Contains(key)) throw (new ArgumentException("key")); this[key, Int32.MaxValue] = value; }
	///<summary>Add a double to the dictionary.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Add a double to the dictionary."), System.ComponentModel.Category("Settings")]
#endif
	public void Add(String key, double value) { if (key == null) throw (new ArgumentNullException("key")); if (Contains(key)) throw (new ArgumentException("key")); this[key, Double.MaxValue] = value; }
	///<summary>Add a string to the dictionary.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Add a string to the dictionary."), System.ComponentModel.Category("Settings")]
#endif
	public void Add(String key, String value) { if (key == null) throw (new ArgumentNullException("key")); if (Contains(key)) throw (new ArgumentException("key")); this[key, String.Empty] = value;	}

	///<summary>Removes all elements from the dictionary.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Removes all elements from the dictionary."), System.ComponentModel.Category("Settings")]
#endif
	public void Clear() { mAtom.get_PropInt32(AtomMethod.DictClear, 0); GC.KeepAlive(this); }
	///<summary>Determines whether the dictionary contains an element with a specific name.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Determines whether the dictionary contains an element with a specific name."), System.ComponentModel.Category("Settings")]
#endif
	public bool Contains(String key) { return (this[key] != null); }
	///<summary>Remove an element from the dictionary.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Remove an element from the dictionary."), System.ComponentModel.Category("Settings")]
#endif
	public void Remove(String key)	{ mAtom.set_PropString(AtomMethod.Delete, 0, key); GC.KeepAlive(this); }
	///<summary>Get an array of all the names in the dictionary.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Get an array of all the names in the dictionary."), System.ComponentModel.Category("Settings")]
#endif
	public String[] GetKeys() { int items = Count; String[] result = new String[items]; for (int i = 0; i < items; i++) { result[i] = KeyAt(i); } return result; }
	///<summary>Get an array of all the Atoms in the dictionary.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Get an array of all the Atoms in the dictionary."), System.ComponentModel.Category("Settings")]
#endif
	public Atom[] GetValues() { int items = Count; Atom[] result = new Atom[items]; for (int i = 0; i < items; i++) { result[i] = EntryAt(i); } return result; }
	
	///<summary>The keys in the dictionary.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("The keys in the dictionary.")]
#endif
	public ICollection Keys { get { return GetKeys(); } }
	///<summary>The Atoms in the dictionary.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("The Atoms in the dictionary."), System.ComponentModel.Category("Settings")]
#endif
	public ICollection Values { get { return GetValues(); } }

	///<summary>Get an enumerator for the Dictionary.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Get an enumerator for the Dictionary.")]
#endif
	public IDictionaryEnumerator GetEnumerator()	{ return (new DictAtomEnumerator(this)); }

	internal Atom EntryAt(int index) { NAtom wrapped = mAtom.get_PropAtom(AtomMethod.Value, index); GC.KeepAlive(this); return (wrapped.IsNull ? null : CreateFromIntPtr(wrapped)); }
	internal String KeyAt(int index) { String result = mAtom.get_PropString(AtomMethod.Key, index); GC.KeepAlive(this); return result; }

	bool IDictionary.IsFixedSize { get { return false; } }
	bool IDictionary.IsReadOnly { get { return false; } }
	object IDictionary.this[object key] { 
		get { return (key == null || key is String ? this[(String)key] : null); }
		set { this[(String)key] = (Atom)value; }
	}
	ICollection IDictionary.Keys { get { return GetKeys(); } }
	ICollection IDictionary.Values { get { return GetValues(); } }
	void IDictionary.Add(object key, object value) { Add((String)key, (Atom)value); }
	void IDictionary.Clear() { Clear(); }
	bool IDictionary.Contains(object key) { return (key == null || key is String ? Contains((String)key) : false); }
	IDictionaryEnumerator IDictionary.GetEnumerator() { return GetEnumerator(); }
	void IDictionary.Remove(object key) { if (key == null || key is String) Remove((String)key); }

	int ICollection.Count { get { return Count; } }
	bool ICollection.IsSynchronized { get { return false; } }
	object ICollection.SyncRoot { get { return this; } }
	void ICollection.CopyTo(Array array, int index)	{
		int items = Count;
		for (int i = 0; i < items; i++) {
			array.SetValue(new DictionaryEntry(KeyAt(i), EntryAt(i)), index);
			index++; 
		}
	}
	IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
} // eo DictAtom
} // eon Atoms namespace
