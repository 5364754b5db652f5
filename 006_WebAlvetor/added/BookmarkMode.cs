[System.Flags]
internal enum BookmarkMode
{
    Default = 1 << 0,
    Outline = 1 << 1,
}
