// Restored for the build: wrappers of the object-store entry points this struct declares and nothing wrapped, under
// the names their callers use (each entry point's parameter list is the callers'): GetRevisionRange(ref, ref, ref)
// = NSoup_get_Revisions (this struct's GetRevisionRange(ref a) calls it with two more zeros; ObjectCollection's attach
// expects -2 from it), ResolveOffset(position, out error) = NSoup_GetXREFPosFromEOF, ReadEntry(source, mode, offset,
// out found, 5 x ref long, out error) = NSoup_GetXREFFromPos (the native source and the returned reference wrapped
// as NativeRef, the found cross-reference object as an owning NativeThingHandle, as GetObject builds its handles).
// As GetCount's note says, the 32-bit name of each pair is the one whose DllImport names the 32-bit library.
internal partial struct DocumentHandle
{
    public int GetRevisionRange(ref long first, ref long second, ref long third)
    {
        return WebAlvetor.IG.Internal.Product.Uses32Bit
            ? NativeMethods.NSoup_get_Revisions2(m_handle, ref first, ref second, ref third)
            : NativeMethods.NSoup_get_Revisions(m_handle, ref first, ref second, ref third);
    }

    public long ResolveOffset(long position, out string error)
    {
        return WebAlvetor.IG.Internal.Product.Uses32Bit
            ? NativeMethods.NSoup_GetXREFPosFromEOF2(m_handle, position, out error)
            : NativeMethods.NSoup_GetXREFPosFromEOF(m_handle, position, out error);
    }

    public NativeRef ReadEntry(NativeRef source, int flags, long position, out NativeThingHandle found, ref long value1, ref long value2, ref long value3, ref long value4, ref long value5, out string error)
    {
        nint xref = System.IntPtr.Zero;
        nint result = WebAlvetor.IG.Internal.Product.Uses32Bit
            ? NativeMethods.NSoup_GetXREFFromPos2(m_handle, source.Pointer, flags, position, ref xref, ref value1, ref value2, ref value3, ref value4, ref value5, out error)
            : NativeMethods.NSoup_GetXREFFromPos(m_handle, source.Pointer, flags, position, ref xref, ref value1, ref value2, ref value3, ref value4, ref value5, out error);
        found = new NativeThingHandle(xref);
        return new NativeRef(result);
    }
}
