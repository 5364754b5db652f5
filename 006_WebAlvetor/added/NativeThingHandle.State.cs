using System;

// Restored for the build: NativeThingHandle members called under names no copy declares (igfinal2, phase 2).
// - IsLoaded() (ActionResolver: a stream not yet loaded gets OnBeginContent): judgement, IsAlive() != 0 (NThing_get_Alive,
//   the one argument-less state getter, wrapped and called by nothing else); no other status getter fits.
// - amki(key, index) (ie.IsFormField, result discarded): GetPropInt32(key, index), the code's own form for a property
//   read kept only for its effect (unl.Reset / ClearState: `handle.GetPropInt32(key, 0)`).
// - TrySetFlag(value, key) (unl.TrySetFlag): its neighbours SetFirstFlag/SetSecondFlag/SetThirdFlag are
//   `HasProp(<key>, value ? 1 : 0)` with a fixed key; this one takes the key as its argument.
// - ValidateInterface() (ImageHandle.CheckedCast: fails when the result is of another type than the source): judgement,
//   a referenced handle on the unwrapped object (NThing_get_UnwrappedObject, which AreEqual compares), committed by
//   the caller; alternative a second reference to the same object (the cast could then never fail).
// - DeleteProp(key, index) (Annotation.Delete: "the two native properties are deleted"): judgement, the property's data
//   set empty (set_PropData with no data and length 0), the one property writer that takes no value; alternative
//   SetPropString(key, index, null).
// - GetData(raw) / GetBuffer(raw) -> NativeBuffer: the older maker (StreamObject's, over OwnedHandle) is in no copy and
//   which native read gives the decoded bytes (and which atom the buffer frees) is not shown: they refuse plainly.
internal partial struct NativeThingHandle
{
    public bool IsLoaded() { return IsAlive() != 0; }

    public int amki(int key, int index) { return GetPropInt32(key, index); }

    public bool TrySetFlag(bool value, int key) { return HasProp(key, value ? 1 : 0); }

    public NativeThingHandle ValidateInterface() { return new NativeThingHandle(GetUnwrappedObject()); }

    public void DeleteProp(int key, int index) { SetPropData(key, index, IntPtr.Zero, 0); }

    public NativeBuffer GetData(bool raw) { throw new NotSupportedException("NativeThingHandle.GetData(raw): the native read that makes the stream buffer is shown in no copy of the library."); }

    public NativeBuffer GetBuffer(bool raw) { throw new NotSupportedException("NativeThingHandle.GetBuffer(raw): the native read that makes the stream buffer is shown in no copy of the library."); }
}
