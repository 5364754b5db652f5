internal enum PathDirection
{
    Forward = 0,
    Left = 1,
    Backward = 2,
    Right = 3,
}
