internal enum ExecutionLevel
{
    All = 0,
    Dispose = 1,
    Finalizer = 2,
    Garbage = 3,
    Idle = 4,
    ProcessExit = 5,
    Retire = 6,
}
