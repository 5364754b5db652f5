internal enum FlushKind
{
    Full = 0,
    Close = 1,
    Flush = 2,
    InPlace = 3,
    Partial = 4,
}
