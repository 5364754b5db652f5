internal enum JobFileOptions
{
    LoadFile = 0,
    LoadFrom = 1,
}
