[System.Flags]
internal enum ConvertFlags
{
    AlignBottom = 1 << 0,
    AlignLeft = 1 << 1,
    AlignRight = 1 << 2,
    AlignTop = 1 << 3,
    HorizontalMask = 1 << 4,
    VerticalMask = 1 << 5,
}
