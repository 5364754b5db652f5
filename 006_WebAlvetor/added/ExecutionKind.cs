// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum ExecutionKind
{
    Clear = 0,
    Dispose = 1,
    Finalizer = 2,
    Garbage = 3,
    ProcessExit = 4,
    Whole = 5,
}
