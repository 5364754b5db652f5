internal enum Source
{
    None,
    Increasing,
    Decreasing,
    NotIncreasing,
    NotDecreasing,
}
