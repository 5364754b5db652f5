// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
[System.Flags]
internal enum AtomFlag
{
    None = 0,
    Discrete = 1 << 0,
    Missing = 1 << 1,
    Error = 1 << 2,
    Indirect = 1 << 3,
    Inherit = 1 << 4,
    Normalized = 1 << 5,
    Publish = 1 << 6,
    Fatal = 1 << 7,
    AND_R = 1 << 8,
    RejectReference = 1 << 9,
    Required = 1 << 10,
    RequiresReference = 1 << 11,
    Shared = 1 << 12,
    Bitmask = 1 << 13,
    Embodies = 1 << 14,
    ForbidsReference = 1 << 15,
    LocalScope = 1 << 16,
    Optional = 1 << 17,
    Prefers = 1 << 18,
    Reference = 1 << 19,
    Secondary = 1 << 20,
    Transformed = 1 << 21,
}
