// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum ImageFormat2
{
    Default = 0,
    None = 1,
    Png = 2,
    Read = 3,
}
