using System;

internal sealed partial class ObjectCollection
{
	internal IndirectObject ReadObject(int index, bool flag, NativeCallDispatcher.DispatchCallback callback)
	{
		if (index < 0) throw new ArgumentOutOfRangeException(nameof(index));
		NativeThingHandle thing = nativeDocument.GetItem(index, callback);
		GC.KeepAlive(this);
		if (thing.IsSatisfied()) return null;
		if (thing.IsInvalid()) throw new ArgumentOutOfRangeException(nameof(index));
		return ObjectFactory.CreateObject(thing, this);
	}
}
