/// <summary>
/// Counts references around a SharedHandle2. The handle is released when the last reference goes.
/// </summary>
internal sealed class SharedHandle : ClipRegion.IChangeListener
{
    public SharedHandle2 Handle;
    private int refCount;
    public SharedHandle(out ClipRegion.RegionSnapshot snapshot)
    {
        snapshot = default(ClipRegion.RegionSnapshot);
        // The snapshot starts out zeroed before Emit fills it in.
        Handle.Emit(ref snapshot);
        refCount = 1;
    }
    public SharedHandle(out ClipRegion.RegionSnapshot snapshot, RectangleD bounds)
    {
        snapshot = default(ClipRegion.RegionSnapshot);
        Handle.Emit(ref snapshot, bounds);
        refCount = 1;
    }
    public SharedHandle(out ClipRegion.RegionSnapshot snapshot, [System.Runtime.InteropServices.InAttribute] ref GeometryPath path)
    {
        snapshot = default(ClipRegion.RegionSnapshot);
        Handle.Emit(ref snapshot, ref path);
        refCount = 1;
    }
    public bool IsShared()
    {
        // Read without a barrier, so the result may already be stale when it is used concurrently.
        return refCount > 1;
    }
    public void AddRef()
    {
        System.Threading.Interlocked.Increment(ref refCount);
    }
    public void Release()
    {
        // Releases at zero or below, so releasing more times than AddRef was called still releases
        // the handle.
        if (System.Threading.Interlocked.Decrement(ref refCount) <= 0)
        {
            Handle.Release();
        }
    }
    public ClipRegion.IChangeListener TryGetShared()
    {
        // Hands out this listener only while the inner handle reports itself as shared.
        if (!Handle.IsShared())
        {
            return null;
        }
        return this;
    }
    void ClipRegion.IChangeListener.NotifyChanged()
    {
        // A change notification releases the handle directly and does not touch refCount.
        Handle.Release();
    }
}
