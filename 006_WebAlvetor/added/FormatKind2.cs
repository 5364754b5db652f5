// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum FormatKind2
{
    Primary = 0,
    Secondary = 1,
    Tertiary = 2,
    Gray8 = 3,
    Rgb24 = 4,
    Rgba32 = 5,
}
