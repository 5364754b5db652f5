// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum FillRule2
{
    Alternate = 0,
    Winding = 1,
    EvenOdd = 2,
    Nonzero = 3,
}
