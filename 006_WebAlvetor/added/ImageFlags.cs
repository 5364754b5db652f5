[System.Flags]
internal enum ImageFlags
{
    Indexed = 1 << 0,
    Cmyk = 1 << 1,
    Gray = 1 << 2,
}
