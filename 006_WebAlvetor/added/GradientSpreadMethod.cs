// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum GradientSpreadMethod
{
    spreadPad = 0,
    spreadReflect = 1,
    spreadRepeat = 2,
}
