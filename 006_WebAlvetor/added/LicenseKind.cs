// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
[System.Flags]
internal enum LicenseKind
{
    Professional = 1 << 0,
    Standard = 1 << 1,
}
