// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
[System.Flags]
internal enum RunFlags
{
    Bold = 1 << 0,
    Italic = 1 << 1,
}
