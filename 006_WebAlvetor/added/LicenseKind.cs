[System.Flags]
internal enum LicenseKind
{
    Professional = 1 << 0,
    Standard = 1 << 1,
}
