// Restored for the build: the default handle releaser ToolkitHelper.CreateDefault returns (in no copy; nothing calls
// CreateDefault). It keeps no state: ReleaseHandle frees a block of unmanaged memory allocated through the platform
// shim (NativeInterop.AllocHGlobalBytes: "every call needs a matching FreeHGlobalMemory"); Dispose has nothing of its own to release.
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
