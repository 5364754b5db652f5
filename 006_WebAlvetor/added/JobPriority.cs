// Restored for the build: the enum is missing from every copy; its members are the names the code uses. It says
// where the worker instance runs (GeckoRuntime: High runs without a separate process); the values are the 030 copy's
// RunIn (NewProcess = 0, CurrentProcess = 1): ImageUrlLoader sets (JobPriority)0 and makes the worker invoker file.
internal enum JobPriority
{
    Normal = 0,
    High = 1,
}
