[System.Flags]
internal enum AnchorFlags
{
    None = 0,
    Bottom = 1 << 0,
    Left = 1 << 1,
    Right = 1 << 2,
    Top = 1 << 3,
    BottomLeft = 1 << 4,
    BottomRight = 1 << 5,
    TopLeft = 1 << 6,
    TopRight = 1 << 7,
    HorizontalMask = 1 << 8,
    VerticalMask = 1 << 9,
}
