internal enum JoinKind
{
    Miter = 0,
    Round = 1,
    Bevel = 2,
}
