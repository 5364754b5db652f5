internal enum LookupKind
{
    XObject = 0,
    ExtGState = 1,
    ColorSpace = 2,
    Font = 3,
    Pattern = 4,
    XFont = 5,
}
