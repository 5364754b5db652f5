internal enum EncodedFormat
{
    HdPhoto = 0,
    Jpeg = 1,
    Png = 2,
    Tiff = 3,
}
