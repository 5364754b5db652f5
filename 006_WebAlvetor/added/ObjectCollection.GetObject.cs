using System;

// Restored for the build: the getter of ObjectCollection's indexer (its own file keeps only the setter; IList
// and 104 readers need it), written after the getter of the same collection in the older copies
// (030_WebAlvetor/.../ABCpdf8/Objects/ObjectSoup.cs: GetObject(index, null)): the native store's item, null for
// a free slot, out of range past the end (the invalid handle, as GetRawObject treats it), otherwise the wrapper
// ObjectFactory makes for it in this collection. The index check is the setter's, with its message id.
internal sealed partial class ObjectCollection
{
	internal IndirectObject GetObject(int index)
	{
		if (index < 0)
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42376652));
		NativeThingHandle handle = nativeDocument.GetItem(index, null);
		GC.KeepAlive(this);
		if (handle.IsSatisfied())
			return null;
		if (handle.IsInvalid())
			throw new ArgumentOutOfRangeException(ManifestStrings.ResolveString(-42376652));
		return ObjectFactory.CreateObject(handle, this);
	}
}
