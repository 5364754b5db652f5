internal enum PlatformSupport
{
    Event = 0,
    File = 1,
    Supported = 2,
    Unsupported = 3,
}
