// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum JoinStyle
{
    Miter = 0,
    Bevel = 1,
    Round = 2,
    MiterClipped = 3,
}
