/*
 * Names two wait modes: until a timeout only, or without limit.
 */
namespace Renraro.ActionsQueue
{
    public enum WorkerWaitKind { WaitOnlyUntilTimeout, WaitForever}
}
