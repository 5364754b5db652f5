/*
 * Enumerates two wait modes: one that stops at a timeout and one with no limit.
 */
namespace Renraro.ApplicationServer
{
    public enum WorkerWaitKind
    {
        WaitOnlyUntilTimeout,
        WaitForever
    }
}
