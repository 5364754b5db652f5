using System; using WebAlvetor.ABCpdf8.Internal; using WebAlvetor.ABCpdf6;
using System.Collections;

namespace WebAlvetor.ABCpdf6.Atoms { // start of the Atoms namespace

// An Array Atom class

///<summary>
///An Atom containing an array of other Atoms.
///</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
[System.ComponentModel.Category("Component"), System.ComponentModel.Description("An Atom containing an array of other Atoms.")]
#endif
internal sealed class ArrayAtom : Atom, System.Collections.IList {
	internal ArrayAtom(NAtom inAtom) : base(inAtom) {}
	///<summary>ArrayAtom constructor.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("ArrayAtom constructor."), System.ComponentModel.Category("Settings")]
#endif
	public ArrayAtom() { mAtom = NAtom.NewFromType(AtomType.Array); }
	///<summary>The number of Atoms in the array.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("The number of Atoms in the array."), System.ComponentModel.Category("Settings")]
#endif
	public int Count { get { int result = mAtom.get_PropInt32(AtomMethod.ArrayCount, 0); GC.KeepAlive(this); return result; } }
	///<summary>Copies the Atoms into an array.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Copies the Atoms into an array."), System.ComponentModel.Category("Settings")]
#endif
	public void CopyTo(Atom[] array, int index)	{
		int items = Count;
		for (int i = 0; i < items; i++) {
			array.SetValue(this[i], index);
			index++; 
		}
	}

	///<summary>Gets or sets the Atom at the specified index.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Gets or sets the Atom at the specified index."), System.ComponentModel.Category("Settings")]
#endif
	public Atom this[int index] 
	{ 
		get { NAtom wrapped = mAtom.get_PropAtom(AtomMethod.Item, index); GC.KeepAlive(this); if (wrapped.IsNull) throw (new ArgumentOutOfRangeException("index")); return CreateFromIntPtr(wrapped); }
		set { if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw (new ArgumentOutOfRangeException("index")); value = GetInsertable(value); mAtom.set_PropAtom(AtomMethod.Item, index, value.mAtom); GC.KeepAlive(this); GC.KeepAlive(value); }
	}

	///<summary>Gets or sets the integer at the specified index.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Gets or sets the integer at the specified index."), System.ComponentModel.Category("Settings")]
#endif
	public int this[int index, int def] {
		get { int result = mAtom.get_PropInt32(AtomMethod.Integers, index); GC.KeepAlive(this); return (result == Int32.MinValue ? def : result); }
		set { if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw (new ArgumentOutOfRangeException("index")); mAtom.set_PropInt32(AtomMethod.Integers, index, value); GC.KeepAlive(this); }
	}
        
	///<summary>Gets or sets the double at the specified index.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Gets or sets the double at the specified index.")]
#endif
	public double this[int index, double def] {
		get { double result = mAtom.get_PropDouble(AtomMethod.Doubles, index); GC.KeepAlive(this); return (result == Double.MaxValue ? def : result); }
		set { if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw (new ArgumentOutOfRangeException("index")); mAtom.set_PropDouble(AtomMethod.Doubles, index, value); GC.KeepAlive(this); }
	}

	///<summary>Gets or sets the string at the specified index.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Gets or sets the string at the specified index."), System.ComponentModel.Category("Settings")]
#endif
	public String this[int index, String def] {
		get { String result = mAtom.get_PropString(AtomMethod.Strings, index); GC.KeepAlive(this); return (result == "abcpdf_undefined" ? def : result); }
		set { if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw (new ArgumentOutOfRangeException("index")); mAtom.set_PropString(AtomMethod.Strings, index, value); GC.KeepAlive(this); }
	}

	///<summary>Add an Atom to the end of the array.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Add an Atom to the end of the array."), System.ComponentModel.Category("Settings")]
#endif
	public int Add(Atom value) { value = GetInsertable(value); mAtom.set_PropAtom(AtomMethod.Append, 0, value.mAtom); GC.KeepAlive(this); GC.KeepAlive(value); return Count - 1; }
	///<summary>Add an integer to the end of the array.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Add an integer to the end of the array."), System.ComponentModel.Category("Settings")]
#endif
	public int Add(int value) { mAtom.set_PropInt32(AtomMethod.Integers, Int32.MaxValue, value); GC.KeepAlive(this); return Count - 1;	}
	///<summary>Add a double to the end of the array.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Add a double to the end of the array."), System.ComponentModel.Category("Settings")]
#endif
	public int Add(double value) { mAtom.set_PropDouble(AtomMethod.Doubles, Int32.MaxValue, value); GC.KeepAlive(this); return Count - 1; }
	///<summary>Add a string to the end of the array.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Add a string to the end of the array."), System.ComponentModel.Category("Settings")]
#endif
	public int Add(String value) { mAtom.set_PropString(AtomMethod.Strings, Int32.MaxValue, value); GC.KeepAlive(this); return Count - 1; }

	///<summary>Removes all Atoms from the array.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Removes all Atoms from the array."), System.ComponentModel.Category("Settings")]
#endif
	public void Clear() { mAtom.get_PropInt32(AtomMethod.ArrayClear, 0); GC.KeepAlive(this); }
	///<summary>Determines whether the array contains a specific Atom.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Determines whether the array contains a specific Atom."), System.ComponentModel.Category("Settings")]
#endif
	public bool Contains(Atom value) { return (IndexOf(value) >= 0); }
	///<summary>Determines the index of a specific Atom.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Determines the index of a specific Atom."), System.ComponentModel.Category("Settings")]
#endif
	public int IndexOf(Atom value) { if (value != null) { int items = Count; for (int i = 0; i < items; i++) { if (this[i].Equals(value)) return i; } } return -1; }
	///<summary>Inserts an Atom into the array at the specified position.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Inserts an Atom into the array at the specified position."), System.ComponentModel.Category("Settings")]
#endif
	public void Insert(int index, Atom value) { if (index < 0 || index > (mAtom.get_PropInt32(AtomMethod.ArrayCount, 0))) throw (new ArgumentOutOfRangeException("index")); value = GetInsertable(value); mAtom.set_PropAtom(AtomMethod.Insert, index, value.mAtom); GC.KeepAlive(this); GC.KeepAlive(value); }
	///<summary>Removes an Atom from the array.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Removes an Atom from the array."), System.ComponentModel.Category("Settings")]
#endif
	public void Remove(Atom value) { int index = IndexOf(value); if (index >= 0) RemoveAt(index); }
	///<summary>Removes an Atom at a specified position from the array.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Removes an Atom at a specified position from the array.")]
#endif
	public void RemoveAt(int index)	{ int result = mAtom.get_PropInt32(AtomMethod.RemoveAt, index); GC.KeepAlive(this); if (result == 0) throw (new ArgumentOutOfRangeException("index")); }
	///<summary>Gets an enumerator for the Collection.</summary>
#if !MAC_STORE && !IOS_STORE && !ANDROID_STORE
	[System.ComponentModel.Description("Gets an enumerator for the Collection."), System.ComponentModel.Category("Settings")]
#endif
	public IEnumerator GetEnumerator() { return (new ArrayAtomEnumerator(this)); }

	bool IList.IsFixedSize { get { return false; } }
	bool IList.IsReadOnly { get { return false; } }
	object IList.this[int index] { get { return this[index]; } set { this[index] = (Atom)value; } }
	int IList.Add(object value) { return Add((Atom)value); }
	void IList.Clear() { Clear(); }
	bool IList.Contains(object value) { return (value == null || value is Atom ? Contains((Atom)value) : false); }
	int IList.IndexOf(object value) { return (value == null || value is Atom ? IndexOf((Atom)value) : -1); }
	void IList.Insert(int index, object value) { Insert(index, (Atom)value); }
	void IList.Remove(object value) { if (value == null || value is Atom) Remove((Atom)value); }
	void IList.RemoveAt(int index) { RemoveAt(index); }

	int ICollection.Count { get { return Count; } }
	bool ICollection.IsSynchronized { get { return false; } }
	object ICollection.SyncRoot { get { return this; } }
	void ICollection.CopyTo(Array array, int index)	{
		int items = Count;
		for (int i = 0; i < items; i++) {
			array.SetValue(this[i], index);
			index++; 
		}
	}
	IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
} // eo ArrayAtom
} // eon Atoms namespace
