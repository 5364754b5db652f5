// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
[System.Flags]
internal enum OptionFlags
{
    Invert = 1 << 0,
    Mask = 1 << 1,
    Outline = 1 << 2,
}
