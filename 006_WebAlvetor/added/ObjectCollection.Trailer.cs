using System;

internal sealed partial class ObjectCollection
{
	internal StreamObject GetCrossReference(NativeCallDispatcher.DispatchCallback callback)
	{
		NativeThingHandle trailer = nativeDocument.GetItem(-1, callback);
		GC.KeepAlive(this);
		if (trailer.IsSatisfied() || trailer.IsInvalid())
			return null;
		return ObjectFactory.CreateObject(trailer, this) as StreamObject;
	}
}
