internal enum ExifDataPart
{
    all = 0,
    gps = 1,
    thumbnail = 2,
}
