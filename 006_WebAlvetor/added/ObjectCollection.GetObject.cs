using System;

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
