[System.Flags]
internal enum StyleApplyFlags
{
    Fill = 1 << 0,
    Stroke = 1 << 1,
    None = 0,
}
