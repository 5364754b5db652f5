internal enum FillRule2
{
    Alternate = 0,
    Winding = 1,
    EvenOdd = 2,
    Nonzero = 3,
}
