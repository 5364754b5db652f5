// Restored for the build: ObjectCollection's HandleBinding releases the reference ReadEntry returned
// (NSoup_GetXREFFromPos) with `nativeDocument.ReleaseRef(handle)` and then zeroes it; nothing declares it. The older
// copy's declarations (030 NSoupHandle) give that entry point's result the type tMixedObj, the same type NSoup_get_Item
// returns, which this struct wraps as a NativeThingHandle and the code releases with its Commit (NThing_Delete).
// **Judgement**: the same release; ReadEntry registered no holder reference, so the pointer is wrapped with the
// referencing constructor and committed once (AddReference and ReleaseReference pair). No other release of a mixed
// object is declared (NSoup_Delete deletes the store itself).
internal partial struct DocumentHandle
{
    public void ReleaseRef(NativeRef reference)
    {
        if (reference.Pointer != System.IntPtr.Zero)
            new NativeThingHandle(reference.Pointer).Commit();
    }
}
