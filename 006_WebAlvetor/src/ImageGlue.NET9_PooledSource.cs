/*
 * Document2 built with a default NativeHandle5 and later bound to a real handle and options by
 * Initialize, which Create runs for callers. Dispose resets the handle before base disposal.
 */
using System.Diagnostics.CodeAnalysis;

internal sealed class PooledSource : Document2
{
    public PooledSource()
        : base(default(NativeHandle5))
    {
    }

    public static PooledSource Create(NativeHandle5 handle, ConnectionOptions options)
    {
        PooledSource tRetValue = new PooledSource();
        tRetValue.Initialize(handle, options);
        return tRetValue;
    }

    public void Initialize(NativeHandle5 handle, ConnectionOptions options)
    {
        nativeDocument = handle;
        Initialize(options);
    }

    protected override void Dispose(bool disposing)
    {
        nativeDocument = default(NativeHandle5);

        base.Dispose(disposing);
    }
}
