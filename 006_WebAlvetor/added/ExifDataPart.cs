// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum ExifDataPart
{
    all = 0,
    gps = 1,
    thumbnail = 2,
}
