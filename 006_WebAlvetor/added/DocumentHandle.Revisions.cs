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
