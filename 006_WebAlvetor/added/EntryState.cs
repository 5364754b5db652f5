[System.Flags]
internal enum EntryState
{
    Removed = 1 << 0,
    Added = 1 << 1,
    Modified = 1 << 2,
    Unchanged = 1 << 3,
}
