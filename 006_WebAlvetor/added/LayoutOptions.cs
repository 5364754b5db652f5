internal enum LayoutOptions
{
    All = 1 << 0,
    Flattened = 1 << 1,
    Outline = 1 << 2,
}
