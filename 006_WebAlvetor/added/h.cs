[System.Flags]
internal enum h
{
    PixelFormat = 1,
}
