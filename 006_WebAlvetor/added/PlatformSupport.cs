// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum PlatformSupport
{
    Event = 0,
    File = 1,
    Supported = 2,
    Unsupported = 3,
}
