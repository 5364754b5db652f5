// Restored for the build: wrappers of the object-store entry points this struct declares and nothing wrapped,
// under the names their callers use: GetObject/GetItem(index, callback) = NSoup_get_Item (ImageGlueHelpers.
// FetchEntry, ObjectCollection.GetRawObject), SetItem(index, thing) = NSoup_put_Item (the ObjectCollection
// indexer), RemoveItem(index) = NSoup_Remove, GetFilteredObject(index, recursive, kinds, count) =
// NSoup_GetOfType (FetchFilteredEntry), FillRevisionOffsets(revision, offsets, count) = NSoup_GetRevisionEOFs.
// The 32-bit and 64-bit names of each pair differ from entry to entry: each call below takes the name whose
// DllImport names the library of its branch (see GetCount's note). Handles returned are owning (Commit
// releases them), as NativeHandle5 builds the handles it fetches.
using System;

internal partial struct DocumentHandle
{
    public NativeThingHandle GetObject(int index, NativeCallDispatcher.DispatchCallback callback)
    {
        IntPtr thing = WebAlvetor.IG.Internal.Product.Uses32Bit
            ? NativeMethods.NSoup_get_Item2(m_handle, index, callback)
            : NativeMethods.NSoup_get_Item(m_handle, index, callback);
        return new NativeThingHandle(thing);
    }

    public NativeThingHandle GetItem(int index, NativeCallDispatcher.DispatchCallback callback)
    {
        return GetObject(index, callback);
    }

    public int SetItem(int index, NativeThingHandle thing)
    {
        return WebAlvetor.IG.Internal.Product.Uses32Bit
            ? NativeMethods.NSoup_put_Item(m_handle, index, thing.GetRawPointer())
            : NativeMethods.NSoup_put_Item2(m_handle, index, thing.GetRawPointer());
    }

    public int RemoveItem(int index)
    {
        return WebAlvetor.IG.Internal.Product.Uses32Bit
            ? NativeMethods.NSoup_Remove(m_handle, index)
            : NativeMethods.NSoup_Remove2(m_handle, index);
    }

    public NativeThingHandle GetFilteredObject(int index, bool recursive, ObjectKind2[] kinds, int count)
    {
        IntPtr thing = WebAlvetor.IG.Internal.Product.Uses32Bit
            ? NativeMethods.NSoup_GetOfType2(m_handle, index, recursive, kinds, count)
            : NativeMethods.NSoup_GetOfType(m_handle, index, recursive, kinds, count);
        return new NativeThingHandle(thing);
    }

    public int FillRevisionOffsets(int revision, long[] offsets, int count)
    {
        return WebAlvetor.IG.Internal.Product.Uses32Bit
            ? NativeMethods.NSoup_GetRevisionEOFs(m_handle, revision, offsets, count)
            : NativeMethods.NSoup_GetRevisionEOFs2(m_handle, revision, offsets, count);
    }
}
