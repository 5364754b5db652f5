// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum ValueKind3
{
    Gray = 0,
    CMYK = 1,
    Lab = 2,
}
