// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum EncodedFormat
{
    HdPhoto = 0,
    Jpeg = 1,
    Png = 2,
    Tiff = 3,
}
