[System.Flags]
internal enum ConformanceFlag
{
    All = 1 << 0,
    FlattenTransparency = 1 << 1,
    RemoveImageEncodings = 1 << 2,
    ConvertMonochromeImages = 1 << 3,
    PrimaryCheckA = 1 << 4,
    PrimaryCheckB = 1 << 5,
    SecondaryCheckA = 1 << 6,
    SecondaryCheckB = 1 << 7,
}
