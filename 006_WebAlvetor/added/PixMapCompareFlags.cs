[System.Flags]
internal enum PixMapCompareFlags
{
    PixelFormat = 1,
}
