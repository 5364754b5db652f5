[System.Flags]
internal enum ArcFlags
{
    Sweep = 1 << 0,
    LargeArc = 1 << 1,
}
