internal enum ExifDataKind
{
    All = 0,
    Gps = 1,
    Thumb = 2,
}
