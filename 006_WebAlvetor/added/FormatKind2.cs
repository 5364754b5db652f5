internal enum FormatKind2
{
    Primary = 0,
    Secondary = 1,
    Tertiary = 2,
    Gray8 = 3,
    Rgb24 = 4,
    Rgba32 = 5,
}
