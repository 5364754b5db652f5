// Restored for the build: ImageUrlLoader.Load hands the native loader `new ArrayOpKind(alsq)` for URL and path loads
// (not in the worker, which loads into a file); the method is missing from every copy. Beside it are the worker host
// (RequestWorker.Fetch loads in a separate process into an output file) and CachedFile (a fetched file's bytes,
// written to disk and streamed back to the native block), which only such a callback would use; the native block
// it receives (its layout) is not shown anywhere, so the callback fails plainly.
internal sealed partial class ImageUrlLoader
{
    private void alsq(NativeHandle4 handle, nint data)
    {
        throw new System.NotSupportedException("The native loader's array callback is not available in this build: its body is missing.");
    }
}
