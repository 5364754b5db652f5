internal enum CapStyle
{
    Flat = 0,
}
