// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum LoadStatus
{
    Failed = 0,
    Ok = 1,
    OutOfMemory = 2,
}
