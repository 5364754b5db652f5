[System.Flags]
internal enum TextAlign
{
    Left = 1 << 0,
    Right = 1 << 1,
    None = 0,
    Center = 1 << 2,
    Justify = 1 << 3,
}
