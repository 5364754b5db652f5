// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum LookupKind
{
    XObject = 0,
    ExtGState = 1,
    ColorSpace = 2,
    Font = 3,
    Pattern = 4,
    XFont = 5,
}
