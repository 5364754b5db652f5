[System.Flags]
internal enum OptionFlags
{
    Invert = 1 << 0,
    Mask = 1 << 1,
    Outline = 1 << 2,
}
