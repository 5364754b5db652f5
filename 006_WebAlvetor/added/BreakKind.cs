internal enum BreakKind
{
    None = 0,
    LineBreak = 1,
    Delimiter = 2,
    Space = 3,
}
