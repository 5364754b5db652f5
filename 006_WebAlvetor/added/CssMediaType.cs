// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
[System.Flags]
internal enum CssMediaType
{
    Document = 1 << 0,
    Same = 1 << 1,
    BuiltIn = 1 << 2,
}
