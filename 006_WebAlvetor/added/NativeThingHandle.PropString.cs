using WebAlvetor.IG.Internal;

// Restored for the build: the (key, index) -> string property read its callers use (Annotation.GetOptionValues,
// Bookmark.LoadChildren, TextLayer, unl), as the older copy's get_PropString(type, index)
// (030 ABCpdf8 Internal/NIndirectObject.cs). This generation's entry point streams the text through a callback
// into GetPropString(key, index, options, capacity); the options are 0 as in GetPropData, and capacity 0 keeps
// the accumulator's own starting size (TextAccumulator takes at least 32768). amkm(key, index) is the same read:
// ie.ReadOptions `amkm(LookupKeys3.LookupKey022, 0)` is Annotation.GetOptionValues' `GetPropString(LookupKey022, 0)`.
partial struct NativeThingHandle
{
  public string GetPropString(int key, int index) { return GetPropString(key, index, 0, 0).ToString(); }
  public string amkm(int key, int index) { return GetPropString(key, index); }
}

// Apply / RunOperation(key, index, flags, text) = InvokeMethod: RecolorOperation's `page.Processor.Apply(LookupKeys2.
// LookupKey005, objectId, flags, parameters)` is the older Page.Recolor's `mIndirectObject.InvokeMethod(ObjectMethod.
// Recolor, newSpace.ID, flags, null)`, VectorizeTextOperation's `page.Engine.RunOperation(LookupKeys2.VectorizeText, 0, 1,
// filter)` the older Page.VectorizeText's `mIndirectObject.InvokeMethod(ObjectMethod.VectorizeText, 0, 1, null)` (030
// ABCpdf8 Objects/Page.cs); Processor / Engine are the page's handle (added/PageRef.Handles.cs).
partial struct NativeThingHandle
{
  public string Apply(int key, int index, int flags, string parameters) { return InvokeMethod(key, index, flags, parameters); }
  public string RunOperation(int key, int index, int flags, string parameters) { return InvokeMethod(key, index, flags, parameters); }
}

// GetString(key, index, flags, text) = InvokeMethod, the one (int, int, int, string) -> string member (see
// added/IndirectObject.Pointers.cs).
partial struct NativeThingHandle
{
  public string GetString(int key, int index, int flags, string parameters) { return InvokeMethod(key, index, flags, parameters); }
}

// CloneDetached() = NThing_Clone: ObjectFactory.CreateDetached builds `CreateObject(handle.CloneDetached(), null)`, the older
// IndirectObjectFactory.Copy's `Create(inIndirectObject.Clone(), null)` over NIndirectObject.Clone = NThing_Clone (030 ABCpdf8).
// Duplicate() (ObjectFactory.TryCreate wraps it in an object of the collection, null when empty or invalid): judgement, a
// second counted reference to the same native object (the struct's referencing constructor, whose reference the owner's
// Commit releases), because TryCreate wraps the object it was handed rather than a copy; alternative NThing_Clone.
partial struct NativeThingHandle
{
  public NativeThingHandle CloneDetached() {
    ErrorThrower.Default();
    return new NativeThingHandle(Product.Uses32Bit ? NativeMethods.Clone(handle) : NativeMethods.Clone64(handle));
  }
  public NativeThingHandle Duplicate() { return new NativeThingHandle(handle); }
}
