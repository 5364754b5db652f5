/// <summary>
/// Returns a converter lease on Dispose or finalization. Under the pool's sync lock it decrements
/// the converter's pendingCount, first stamping startTicks with the current timestamp when the
/// count is 1 or less. It then drops the lease, so later calls do nothing.
/// </summary>
internal sealed class LeaseHandle : System.IDisposable {
    private CodecSessionPool pool;
    private HtmlToPdfConverter lease;
    public LeaseHandle(CodecSessionPool pool, HtmlToPdfConverter lease) {
        this.pool = pool;
        SetLease(lease);
    }
    public HtmlToPdfConverter GetLease() {
        return lease;
    }
    private void SetLease(HtmlToPdfConverter value) {
        lease = value;
    }
    ~LeaseHandle() {
        Release(false);
    }
    public void Dispose() {
        Release(true);
        System.GC.SuppressFinalize(this);
    }
    private void Release(bool disposing) {
        if (GetLease() != null) {
            lock (pool.GetSyncRoot()) {
                if (GetLease().pendingCount <= 1) {
                    GetLease().startTicks = System.Diagnostics.Stopwatch.GetTimestamp();
                }
                GetLease().pendingCount--;
            }
            SetLease(null);
        }
    }
}
