[System.Flags]
internal enum ProcessFlag
{
    Path = 1 << 0,
    Text = 1 << 1,
    MarkedContent = 1 << 2,
    InlineImage = 1 << 3,
    InlineImageDict = 1 << 4,
    Compatibility = 1 << 5,
    Form = 1 << 6,
    Image = 1 << 7,
    All = 1 << 8,
    Fonts = 1 << 9,
}
