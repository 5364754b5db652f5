[System.Flags]
internal enum NativeGraphicsUnit
{
    Point = 1 << 0,
    Pixel = 1 << 1,
    World = 1 << 2,
    Display = 1 << 3,
    Document = 1 << 4,
    Inch = 1 << 5,
    Millimeter = 1 << 6,
}
