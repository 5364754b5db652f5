internal enum ImageFormat2
{
    Default = 0,
    None = 1,
    Png = 2,
    Read = 3,
}
