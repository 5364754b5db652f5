internal enum LoadStatus
{
    Failed = 0,
    Ok = 1,
    OutOfMemory = 2,
}
