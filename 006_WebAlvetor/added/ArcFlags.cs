// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
[System.Flags]
internal enum ArcFlags
{
    Sweep = 1 << 0,
    LargeArc = 1 << 1,
}
