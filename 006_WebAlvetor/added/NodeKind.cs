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
