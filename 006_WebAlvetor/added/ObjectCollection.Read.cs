using System;

// Restored for the build: obp(index, flag, callback) (ActionResolver reads each action block by object number with the
// resolver's callback and stops at null) = the older ObjectSoup.GetObject(index, validator) (030 ABCpdf8 Objects/
// ObjectSoup.cs): negative index refused, null for a free slot, the past-the-end marker refused, else the factory's
// wrapper; over DocumentHandle.GetItem as GetCrossReference (ObjectCollection.Trailer.cs) reads it. The flag, false at
// the one call and absent in the older copy, is accepted and not used.
internal sealed partial class ObjectCollection
{
	internal IndirectObject obp(int index, bool flag, NativeCallDispatcher.DispatchCallback callback)
	{
		if (index < 0) throw new ArgumentOutOfRangeException(nameof(index));
		NativeThingHandle thing = nativeDocument.GetItem(index, callback);
		GC.KeepAlive(this);
		if (thing.IsSatisfied()) return null;
		if (thing.IsInvalid()) throw new ArgumentOutOfRangeException(nameof(index));
		return ObjectFactory.CreateObject(thing, this);
	}
}
