// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum FlushKind
{
    Full = 0,
    Close = 1,
    Flush = 2,
    InPlace = 3,
    Partial = 4,
}
