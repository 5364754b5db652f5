// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
[System.Flags]
internal enum ColorComparison
{
    Contained = 1 << 0,
    Contains = 1 << 1,
    Disjoint = 1 << 2,
    None = 0,
}
