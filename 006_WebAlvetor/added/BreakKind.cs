// Restored for the build: the enum is missing from every copy; its members are the names the code uses.
internal enum BreakKind
{
    None = 0,
    LineBreak = 1,
    Delimiter = 2,
    Space = 3,
}
