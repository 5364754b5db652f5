// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
[System.Flags]
internal enum SearchFlags
{
    UseCache = 1 << 0,
    AnyComponent = 1 << 1,
    Core = 1 << 2,
}
