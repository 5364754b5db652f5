[System.Flags]
internal enum FontFlags
{
    None = 0,
    Alpha = 1 << 0,
    Content = 1 << 1,
    Luminosity = 1 << 2,
    Serif = 1 << 3,
}
