// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum DashStyle
{
    DefaultColorSpace = 0,
    DefaultSourceSpace = 1,
    Solid = 2,
}
