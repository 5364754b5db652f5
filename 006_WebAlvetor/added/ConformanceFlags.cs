[System.Flags]
internal enum ConformanceFlags
{
    CurrentLimits = 1 << 0,
    Limits = 1 << 1,
    LegacyLimits = 1 << 2,
    RemoveOrFlattenTransparency = 1 << 3,
    RemoveUnsupportedImageEncodings = 1 << 4,
    Syntax = 1 << 5,
    CurrentSyntax = 1 << 6,
    LegacyMetadata = 1 << 7,
    LegacyStructure = 1 << 8,
    LegacySyntax = 1 << 9,
    Metadata = 1 << 10,
    Structure = 1 << 11,
}
