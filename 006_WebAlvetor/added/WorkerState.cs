internal enum WorkerState
{
    Initializing = 0,
    Started = 1,
    Created = 2,
    Closed = 3,
}
