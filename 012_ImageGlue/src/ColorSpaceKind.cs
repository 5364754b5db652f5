/// <summary>
/// Names color space families by integer code; None is 0, and code 2 is not used.
/// </summary>
internal enum ColorSpaceKind : int
{
    None = 0,
    DeviceGray = 1,
    DeviceRGB = 3,
    DeviceCMYK = 4,
    CalGray = 5,
    CalRGB = 6,
    ICCBased = 7,
    Lab = 8,
    Indexed = 9,
    Pattern = 10,
    Separation = 11,
    DeviceN = 12
}
