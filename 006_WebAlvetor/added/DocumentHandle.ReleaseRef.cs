internal partial struct DocumentHandle
{
    public void ReleaseRef(NativeRef reference)
    {
        if (reference.Pointer != System.IntPtr.Zero)
            new NativeThingHandle(reference.Pointer).Commit();
    }
}
