// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum NodeKind
{
    Numbered = 0,
    Composite = 1,
    Compared = 2,
    Family = 3,
    HideBoard = 4,
    LargerValueReplicatesSmaller = 5,
    Mode = 6,
    Ranged = 7,
}
