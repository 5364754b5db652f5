[System.Flags]
internal enum SearchFlags
{
    UseCache = 1 << 0,
    AnyComponent = 1 << 1,
    Core = 1 << 2,
}
