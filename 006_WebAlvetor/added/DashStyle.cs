internal enum DashStyle
{
    DefaultColorSpace = 0,
    DefaultSourceSpace = 1,
    Solid = 2,
}
