// Restored for the build: missing from every copy. The code uses its members as constants (switch patterns on
// ValueNode.source), so it is an enum; its members are the names the code uses.
internal enum Source
{
    None,
    Increasing,
    Decreasing,
    NotIncreasing,
    NotDecreasing,
}
