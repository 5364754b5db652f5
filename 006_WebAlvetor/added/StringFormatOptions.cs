[System.Flags]
internal enum StringFormatOptions
{
    FitBlackBox = 1 << 0,
    LineLimit = 1 << 1,
    NoClip = 1 << 2,
}
