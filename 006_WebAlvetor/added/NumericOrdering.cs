internal enum NumericOrdering
{
    None = 0,
    ExclusiveMaximum = 1,
    Whole = 2,
    ExclusiveMinimum = 3,
    Integral = 4,
    BitMask = 5,
}
