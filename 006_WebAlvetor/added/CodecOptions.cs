[System.Flags]
internal enum CodecOptions
{
    Lossless = 1 << 0,
    FirstFlag = 1 << 1,
    MaxQuality = 1 << 2,
    None = 0,
    Invert = 1 << 3,
    Mask = 1 << 4,
    SecondFlag = 1 << 5,
}
