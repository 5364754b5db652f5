/// <summary>
/// Wraps a ChildProcCallback, passes it to NumberParser.ged to get a string, and lets callers keep
/// it reachable through GC.KeepAlive.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
internal struct StringHandle
{
    private ChildProcCallback callback;
    public StringHandle(ChildProcCallback callback)
    {
        this.callback = callback;
    }
    public string GetString()
    {
        return NumberParser.ged(this.callback);
    }
    public void KeepAlive()
    {
        System.GC.KeepAlive(this.callback);
    }
}
