[System.Flags]
internal enum RunFlags
{
    Bold = 1 << 0,
    Italic = 1 << 1,
}
