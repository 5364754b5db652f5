[System.Flags]
internal enum CssMediaType
{
    Document = 1 << 0,
    Same = 1 << 1,
    BuiltIn = 1 << 2,
}
