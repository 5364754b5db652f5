[System.Flags]
internal enum ColorFlags
{
    Format24bppRgb = 1 << 0,
    Format16bppRgb555 = 1 << 1,
    Format32bppPArgb = 1 << 2,
    Format8bppIndexed = 1 << 3,
    Undefined = 1 << 4,
}
