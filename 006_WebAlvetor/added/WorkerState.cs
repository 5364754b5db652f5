// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum WorkerState
{
    Initializing = 0,
    Started = 1,
    Created = 2,
    Closed = 3,
}
