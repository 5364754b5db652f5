internal enum SegmentComparison
{
    Ordinal = 0,
    OrdinalIgnoreCase = 1,
}
