using WebAlvetor.IG.Atoms;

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
