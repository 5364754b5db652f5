internal sealed class BufferPool : System.IDisposable {
    private readonly System.Threading.ManualResetEvent signalEvent;
    private readonly object signalLock = new object();
    private int signalCount;
    private System.Collections.Concurrent.ConcurrentBag<byte[]> buffers;
    public BufferPool() {
        signalEvent = new System.Threading.ManualResetEvent(false);
        buffers = new System.Collections.Concurrent.ConcurrentBag<byte[]>();
    }
    public void Dispose() {
        if (signalEvent != null) {
            signalEvent.Dispose();
        }
    }
    /// <summary>
    /// The event is manual-reset, so it stays set until a waiter resets it.
    /// </summary>
    public bool Signal() {
        lock (signalLock) {
            signalCount++;
            return signalEvent.Set();
        }
    }
    /// <summary>
    /// Blocks until signalled, then resets the event so the next wait blocks again. A signal
    /// releases every waiter blocked at that time; a signal that arrives after the one that
    /// released this waiter keeps the event set.
    /// </summary>
    public bool WaitForSignal() {
        int seen;
        lock (signalLock) {
            // An event already set counts as the signal this wait consumes.
            seen = signalEvent.WaitOne(0) ? signalCount - 1 : signalCount;
        }
        if (!signalEvent.WaitOne()) {
            return false;
        }
        lock (signalLock) {
            if (signalCount - seen <= 1) {
                signalEvent.Reset();
            }
        }
        return true;
    }
    /// <summary>
    /// A pooled buffer is returned regardless of the requested size, so it may differ from size.
    /// Only an empty pool allocates exactly size bytes.
    /// </summary>
    public byte[] Rent(int size) {
        byte[] buffer;
        if (buffers.TryTake(out buffer)) {
            return buffer;
        }
        return new byte[size];
    }
    public void Return(byte[] buffer, int size) {
        // Only buffers of the stated size are kept, and the pool is capped at 1024 entries.
        if ((buffer.Length == size && buffers.Count < 1024)) {
            buffers.Add(buffer);
        }
    }
}
