internal enum Orientation
{
    Reversed = 0,
    Normal = 1,
}
