internal enum DisplayMode
{
    Default = 0,
    Unknown = 1,
}
