// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum ColorSpaceCode
{
    CalGray = 0,
    CalRGB = 1,
    DeviceCMYK = 2,
    DeviceGray = 3,
    DeviceN = 4,
    DeviceRGB = 5,
    ICCBased = 6,
    Indexed = 7,
    Lab = 8,
    Pattern = 9,
    Separation = 10,
    DeviceCMYK1 = 11,
    DeviceRGB1 = 12,
    DeviceRGB_ = 13,
    ICCBased1 = 14,
    ICCBased2 = 15,
    ICCBased3 = 16,
    ICCBased4 = 17,
    ICCBased_ = 18,
}
