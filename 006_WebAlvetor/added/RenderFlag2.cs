// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
[System.Flags]
internal enum RenderFlag2
{
    KeepCmyk = 1 << 0,
    KeepPalette = 1 << 1,
}
