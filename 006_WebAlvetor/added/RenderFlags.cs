[System.Flags]
internal enum RenderFlags
{
    Embed = 1 << 0,
    FullBounds = 1 << 1,
    Native = 1 << 2,
    Outline = 1 << 3,
    Contents = 1 << 4,
    Flush = 1 << 5,
    None = 0,
    Optimize = 1 << 6,
    SkipFinalize = 1 << 7,
    Standard = 1 << 8,
    Transparent = 1 << 9,
}
