/*
 * Two wait modes with fixed values: wait only until timeout, or wait forever.
 */
namespace ZendeNia
{
    public enum WorkerWaitKind
    {
        WaitOnlyUntilTimeout = 0,
        WaitForever = 1,
    }
}
