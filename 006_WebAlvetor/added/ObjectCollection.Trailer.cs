using System;

// Restored for the build: GetCrossReference(callback) (ActionResolver reads the cross-reference stream of a PDF 1.5+
// file through it), written after the older copy's GetTrailer(validator) (030_WebAlvetor/.../ABCpdf8/Objects/
// ObjectSoup.cs: "Index -1 addresses the trailer or XRef stream, which sits outside the numbered objects"; null for
// a free or missing slot, else the factory's wrapper as a StreamObject), over the same DocumentHandle.GetItem that
// GetObject uses.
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
