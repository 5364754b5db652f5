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
