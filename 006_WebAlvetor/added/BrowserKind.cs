internal enum BrowserKind
{
    RuntimeNotFound = 1,
    Crashed = 2,
    InitFailed = 3,
    NavigationTimeout = 4,
    OutOfMemory = 5,
    RenderFailed = 6,
    Timeout = 7,
}
