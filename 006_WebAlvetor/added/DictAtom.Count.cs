using WebAlvetor.IG.Atoms;

// Restored for the build: the dictionary's entry count and key-by-position read, after the older copy's DictAtom (030
// ABCpdf8 Atoms/DictAtom.cs: Count = get_PropInt32(AtomMethod.DictCount, 0), GetKey(index) = get_PropString(AtomMethod.Key,
// index)). LookupKeys is the older AtomMethod list with ten more keys before the dictionary ones: its last seven
// 31-37 are the older DictCount, DictClear, Delete, Value, Key, RefID, RefGen (32 = Clear, 33 = RemoveKey's string
// write, 34 = GetAtomAt's indexed read, 36/37 = ReferenceAtom2's object number and generation, as in the older
// DictAtom/RefAtom), so the two keys declared and used nowhere, 31 and 35, are DictCount and Key.
// GetHandle() = the atom's raw native handle (ChartAxisMapper keys its per-dictionary cache by nint).
internal sealed partial class DictAtom
{
	public int Count {
		get {
			int count = Handle.GetInt32Prop(LookupKeys.LookupKey31, 0);
			System.GC.KeepAlive(this);
			return count;
		}
	}

	internal string GetKeyAt(int index) {
		string key = Handle.GetStringProp(LookupKeys.LookupKey35, index);
		System.GC.KeepAlive(this);
		return key;
	}

	internal nint GetHandle() { return Handle.GetHandle(); }
}
