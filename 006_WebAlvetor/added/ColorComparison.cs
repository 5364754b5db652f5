[System.Flags]
internal enum ColorComparison
{
    Contained = 1 << 0,
    Contains = 1 << 1,
    Disjoint = 1 << 2,
    None = 0,
}
