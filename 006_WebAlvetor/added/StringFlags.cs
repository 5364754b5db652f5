[System.Flags]
internal enum StringFlags
{
    Loaded = 1 << 0,
}
