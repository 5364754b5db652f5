internal enum PatternType
{
    Symbolic = 0,
}
