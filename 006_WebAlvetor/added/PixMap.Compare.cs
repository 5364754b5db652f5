// Three PixMap queries DocumentOptimizer uses.
internal sealed partial class PixMap
{
    internal int GetHash(int limit)
    {
        int hash = this.NativeHandle.GetHash();
        GC.KeepAlive(this);
        return hash;
    }

    internal bool IsBelow(double tolerance)
    {
        bool result = this.CreateImageHandle().IsBelow(tolerance);
        GC.KeepAlive(this);
        return result;
    }
}
