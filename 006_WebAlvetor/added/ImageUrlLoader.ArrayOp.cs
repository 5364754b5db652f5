internal sealed partial class ImageUrlLoader
{
    private void alsq(NativeHandle4 handle, nint data)
    {
        throw new System.NotSupportedException("The native loader's array callback is not available in this build: its body is missing.");
    }
}
