[System.Flags]
internal enum FormatFlags
{
    FitBlackBox = 1 << 0,
    LineLimit = 1 << 1,
    NoClip = 1 << 2,
}
