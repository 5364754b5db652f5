internal enum DashCapKind
{
    Flat = 0,
    Round = 2,
}
