// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
[System.Flags]
internal enum StringFormatOptions
{
    FitBlackBox = 1 << 0,
    LineLimit = 1 << 1,
    NoClip = 1 << 2,
}
