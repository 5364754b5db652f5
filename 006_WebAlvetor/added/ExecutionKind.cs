internal enum ExecutionKind
{
    Clear = 0,
    Dispose = 1,
    Finalizer = 2,
    Garbage = 3,
    ProcessExit = 4,
    Whole = 5,
}
