internal enum UsageLevel
{
    None = 0,
    Dynamic = 1,
}
