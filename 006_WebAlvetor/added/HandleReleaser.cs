// The default handle releaser ToolkitHelper.CreateDefault returns.
internal sealed class HandleReleaser : IHandleReleaser
{
    public void ReleaseHandle(nint handle)
    {
        NativeInterop.FreeHGlobalMemory(handle);
    }

    public void Dispose()
    {
    }
}
