// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
[System.Flags]
internal enum EntryState
{
    Removed = 1 << 0,
    Added = 1 << 1,
    Modified = 1 << 2,
    Unchanged = 1 << 3,
}
