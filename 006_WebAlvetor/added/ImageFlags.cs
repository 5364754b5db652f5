// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
[System.Flags]
internal enum ImageFlags
{
    Indexed = 1 << 0,
    Cmyk = 1 << 1,
    Gray = 1 << 2,
}
